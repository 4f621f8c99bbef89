namespace IXVEVO.Mobile.Presentation
{
    /// <summary>
    /// The program's notifications: whether its main window has the focus (set by the main
    /// windows as they are activated and deactivated), and which pop-up the platform's
    /// notification service shows.
    /// </summary>
    public static partial class Notifications
    {
        public static bool IsMainWindowInFocus { get; set; }

        /// <summary>
        /// The pop-up's id at the notification service.
        /// </summary>
        public enum PopupID
        {
            DataPassAlert
        }
    }
}
