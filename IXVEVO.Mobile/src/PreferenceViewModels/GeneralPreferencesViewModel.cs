/*
 * Exposes one shared view model whose three checkbox view models each wrap a boolean preference
 * from the GeneralPreferences singleton, ready for binding on the preference page.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;


namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// Holds data displayed by PreferencePage.
    /// </summary>
    public class GeneralPreferencesViewModel
    {
        /// <summary>
        /// The instance is created on first use of the class, and the private constructor prevents
        /// any other instance, so all bindings share these same checkbox objects.
        /// </summary>
        public static readonly GeneralPreferencesViewModel Instance = new GeneralPreferencesViewModel();

        public PreferenceCheckBoxViewModel AutoStartCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowFullAppCheckBox { get; private set; }

        public PreferenceCheckBoxViewModel ShowTrayIconCheckBox { get; private set; }

        private GeneralPreferencesViewModel()
        {
            Initialize();
        }

        private void Initialize()
        {
            AutoStartCheckBox = new PreferenceCheckBoxViewModel(GeneralPreferences.Instance.AutoStart);
            ShowFullAppCheckBox = new PreferenceCheckBoxViewModel(GeneralPreferences.Instance.ShowFullApp);
            ShowTrayIconCheckBox = new PreferenceCheckBoxViewModel(GeneralPreferences.Instance.ShowTrayIcon);
        }
    }
}
