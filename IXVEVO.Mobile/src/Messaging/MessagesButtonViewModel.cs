/*
 * Keeps the messages button's visibility, enabled state, caption and tooltip in step with three
 * inputs: whether messaging is supported, the unread count and whether SMS is allowed. Each Update
 * method stores one input and then recomputes every displayed property from all three, so callers
 * may supply the inputs in any order.
 */
using IXVEVO.Mobile.ControlViewModels;
using System.Windows;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Holds state for the messages button on the WWAN user control.
    /// </summary>
    public class MessagesButtonViewModel:ButtonViewModel
    {
       private bool _isSupported;
       private long _unreadCount;
       private bool _allowSms = true;

        public void UpdateIsSupported(bool isSupported)
        {
            _isSupported = isSupported;
            UpdateProperties();
        }

        public void UpdateUnreadCount(long unreadCount)
        {
            _unreadCount = unreadCount;
            UpdateProperties();
        }
        public void UpdateAllowSms(bool allowSms)
        {
            _allowSms = allowSms;
            UpdateProperties();
        }
        public MessagesButtonViewModel()
        {
            // With the field defaults (not supported, zero unread, SMS allowed) the button starts
            // hidden and enabled, with no text or tooltip.
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            bool isVisible = false;
            bool isEnabled = true;
            string text = null;
            string toolTip = null;

            // When messaging is unsupported, the button stays hidden with null text and tooltip,
            // whatever the count or policy is.
            if(_isSupported)
            {
                isVisible = true;
                text = Strings.ConnectionPageSMSButtonText;

                // A count of 3 gives the caption followed by " (3)". A zero or negative count
                // leaves the caption bare.
                if(_unreadCount > 0)
                {
                    text = text + " (" + _unreadCount + ")";
                }

                if(_unreadCount > 1)
                {
                    toolTip = _unreadCount + " " + Strings.ConnectionPageSMSButtonUnreadSMSToolTipText;
                }
                else if(_unreadCount == 1)
                {
                    toolTip = _unreadCount + "  " + Strings.ConnectionPageSMSButtoOneUnreadSMSToolTipText;
                }
                else
                {
                    toolTip = Strings.ConnectionPageSMSButtonNoUnreadSMSToolTipText;
                }
                // The policy check runs last, so its tooltip replaces the unread-count tooltip
                // while the caption still shows the count.
                if (!_allowSms)
                {
                    isEnabled = false;
                    toolTip = Strings.OBRANOPolicyMessage;
                }
            }
            IsVisible = isVisible;
            IsEnabled = isEnabled;
            Text = text;
            ToolTip = toolTip;
        }
    }
}
