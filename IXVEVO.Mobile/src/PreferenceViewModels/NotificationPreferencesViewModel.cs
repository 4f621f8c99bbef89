/*
 * Exposes one shared view model holding seven checkbox view models, one for each notification
 * toggle. Each checkbox wraps the matching boolean preference on the NotificationPreferences
 * singleton. Nothing here listens for changes; the checkboxes are created once, when the instance
 * is first used.
 */
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class NotificationPreferencesViewModel
    {
        /// <summary>
        /// This static readonly instance is built on first use of the class, and the private
        /// constructor means every binding reaches these same checkbox objects.
        /// </summary>
        public static readonly NotificationPreferencesViewModel Instance = new NotificationPreferencesViewModel();

        public PreferenceCheckBoxViewModel ShowInitialStatusNotificationCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowPowerNotificationCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowAccountNotificationCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowConnectivityNotificationCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowSMSNotificationCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowBearerClassNotificationCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowCaldeRixConnectServiceReminderNotificationCheckBox { get; private set; }


        private NotificationPreferencesViewModel()
        {
            Initialize();
        }

        /// <summary>
        /// Each checkbox is paired one-to-one by name with a NotificationPreferences value and
        /// receives it once, at construction. A new toggle therefore needs a property and an
        /// assignment here as well as the matching preference.
        /// </summary>
        private void Initialize()
        {
            ShowInitialStatusNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowInitialStatusNotification);
            ShowPowerNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowPowerNotification);
            ShowAccountNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowAccountNotification);
            ShowConnectivityNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowConnectivityNotification);
            ShowSMSNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowSMSNotification);
            ShowBearerClassNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowBearerClassNotification);
            ShowCaldeRixConnectServiceReminderNotificationCheckBox = new PreferenceCheckBoxViewModel(NotificationPreferences.Instance.ShowCaldeRixConnectServiceReminderNotification);
        }
    }
}
