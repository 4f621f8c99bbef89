/*
 * Keeps one shared BoolPreference per notification kind. Each is created with a literal key equal
 * to its property name and a default of true. Because the instance is built once by the static
 * field, every caller reads and changes the same preference objects and sees the same change
 * events.
 */
namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// Which desktop notifications the user wants; all are shown until turned off.
    /// </summary>
    public sealed class NotificationPreferences
    {
        public static readonly NotificationPreferences Instance = new NotificationPreferences();

        public BoolPreference ShowAccountNotification { get; private set; }
        public BoolPreference ShowBearerClassNotification { get; private set; }
        public BoolPreference ShowCaldeRixConnectServiceReminderNotification { get; private set; }
        public BoolPreference ShowConnectivityNotification { get; private set; }
        public BoolPreference ShowInitialStatusNotification { get; private set; }
        public BoolPreference ShowPowerNotification { get; private set; }
        public BoolPreference ShowSMSNotification { get; private set; }

        private NotificationPreferences()
        {
            // Each key string matches its property name. Changing a key makes the preference read
            // a different stored entry, so choices saved under the old key would no longer apply.
            ShowAccountNotification = new BoolPreference("ShowAccountNotification", true);
            ShowBearerClassNotification = new BoolPreference("ShowBearerClassNotification", true);
            ShowCaldeRixConnectServiceReminderNotification = new BoolPreference("ShowCaldeRixConnectServiceReminderNotification", true);
            ShowConnectivityNotification = new BoolPreference("ShowConnectivityNotification", true);
            ShowInitialStatusNotification = new BoolPreference("ShowInitialStatusNotification", true);
            ShowPowerNotification = new BoolPreference("ShowPowerNotification", true);
            ShowSMSNotification = new BoolPreference("ShowSMSNotification", true);
        }
    }
}
