using IXVEVO.Mobile.Data;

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
    }
}
