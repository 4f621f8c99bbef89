using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// The view the SMS window opens with, read from and written to the policy store on every
    /// access; a value an administrator sets in the machine scope fixes it.
    /// </summary>
    public sealed class Sms : ViewModelBase
    {
        public const string DefaultViewName = "DefaultView";

        /// <summary>
        /// The preferences page stores the message view as DefaultView, the SMS window reads it
        /// as MessageView: one value under both names.
        /// </summary>
        public enum DefaultViewType
        {
            ConversationView,
            MessageView,
            DefaultView = MessageView
        }

        public static readonly Sms Instance = new Sms();

        private Sms()
        {
        }

        /// <summary>
        /// The conversation view until another is stored.
        /// </summary>
        public DefaultViewType DefaultView
        {
            get
            {
                DefaultViewType defaultView = DefaultViewType.ConversationView;
                enPolicyType policyType = enPolicyType.e_PT_User;
                Global.obranoPolicies.GetProperty(DefaultViewName, ref defaultView, ref policyType);

                return defaultView;
            }
            set
            {
                if (DefaultView != value)
                {
                    Global.obranoPolicies.SetProperty(DefaultViewName, value, enPolicyType.e_PT_User);
                    OnPropertyChanged(DefaultViewName);
                }
            }
        }

        /// <summary>
        /// False when the default view comes from the machine scope, where the user cannot change it.
        /// </summary>
        public bool IsDefaultViewEnabled
        {
            get
            {
                DefaultViewType defaultView = DefaultViewType.ConversationView;
                enPolicyType policyType = enPolicyType.e_PT_User;
                Global.obranoPolicies.GetProperty(DefaultViewName, ref defaultView, ref policyType);

                return !policyType.Equals(enPolicyType.e_PT_Machine);
            }
        }

        /// <summary>
        /// The policy notice shown on the view choice while it is fixed, else null.
        /// </summary>
        public string DefaultViewToolTipText
        {
            get { return IsDefaultViewEnabled ? null : Strings.OBRANOPolicyMessage; }
        }
    }
}
