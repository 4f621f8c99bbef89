namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// The general preferences page: start with Windows, show the full application, show the tray
    /// icon.
    /// </summary>
    public sealed class GeneralPreferences
    {
        public static readonly GeneralPreferences Instance = new GeneralPreferences();

        public BoolPreference AutoStart { get; private set; }
        public BoolPreference ShowFullApp { get; private set; }
        public BoolPreference ShowTrayIcon { get; private set; }

        private GeneralPreferences()
        {
            AutoStart = new BoolPreference("AutoStart", true);
            ShowFullApp = new BoolPreference("ShowFullApp", false);
            ShowTrayIcon = new BoolPreference("ShowTrayIcon", true);
        }
    }
}
