/*
 * Shows the auto-connect preference as a checkbox and disables it, with a policy message as its
 * tooltip, while the policy flag passed to UpdateAllowMbbChangePreferences is false.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class AutoConnectCheckboxViewModel : PreferenceCheckBoxViewModel, IPolicyAllowMbbChangePreferences
    {
        /// <summary>
        /// Starts true, so the checkbox is enabled until a policy update says otherwise.
        /// </summary>
        private bool _allowMbbChangePreferences = true;

        public AutoConnectCheckboxViewModel()
            : base(MobileBroadbandPreferences.Instance.IsAutoConnectEnabled)
        {
            UpdateProperties();
        }

        protected override void UpdateProperties()
        {
            string tooltip = null;
            bool isEnabled = true;

            if (!_allowMbbChangePreferences)
            {
                isEnabled = false;
                tooltip = Strings.OBRANOPolicyMessage;
            }

            IsEnabled = isEnabled;
            ToolTip = tooltip;
        }

        /// <summary>
        /// Stores the flag and then recomputes IsEnabled and ToolTip from it.
        /// </summary>
        public void UpdateAllowMbbChangePreferences(bool allowMbbChangePreferences)
        {
            _allowMbbChangePreferences = allowMbbChangePreferences;
            UpdateProperties();
        }
    }
}
