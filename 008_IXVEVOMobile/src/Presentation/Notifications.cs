namespace IXVEVO.Mobile.Presentation
{
    /// <summary>
    /// The program's notifications.
    /// </summary>
    public static partial class Notifications
    {
        /// <summary>
        /// Which pop-up the platform's notification service shows (its id).
        /// </summary>
        public enum PopupID
        {
            DataPassAlert
        }
    }
}
