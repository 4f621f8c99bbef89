using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Devices.ViewModel
{
    /// <summary>
    /// The provider's account usage service, reached by text message: the usage request goes to
    /// its number and the usage data comes back from it. These messages are kept out of the
    /// message lists.
    /// </summary>
    public class UsageAppViewModel : ViewModelBase
    {
        public static readonly UsageAppViewModel Instance = new UsageAppViewModel();

        /// <summary>
        /// The number the account usage dialog sends its request to.
        /// </summary>
        private const string AccountUsageNumber = "900080004008";

        private UsageAppViewModel()
        {
        }

        public bool IsAccountUsageMessage(SmsRecord smsRecord)
        {
            return smsRecord.address == AccountUsageNumber;
        }

        /// <summary>
        /// The usage service answers Verizon Wireless accounts, by text message.
        /// </summary>
        public bool IsSupported
        {
            get { return Wwan.Instance.ProviderName == WwanHelper.Verizon && Messaging.Sms.Instance.IsSupported; }
        }
    }
}
