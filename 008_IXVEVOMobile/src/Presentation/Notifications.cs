namespace IXVEVO.Mobile.Presentation
{
    /// <summary>
    /// The program's notifications: whether its main window has the focus (set by the main
    /// windows as they are activated and deactivated).
    /// </summary>
    public static partial class Notifications
    {
        public static bool IsMainWindowInFocus { get; set; }
    }
}
