namespace hputilsLib
{
    /// <summary>
    /// Command object of the platform utility service (COM class
    /// 931CEBEA-D6CC-437B-A514-393DC314B9B5): Get returns the platform value of the given name.
    /// The service's type library is not part of these sources, so this declares only the call
    /// the code makes.
    /// </summary>
    public interface CaslCommand
    {
        void Get(string name, out object value);
    }

    /// <summary>
    /// Notification pop-up of the platform utility service (COM class
    /// 504AB827-DB5C-49C9-AFE2-3E97ECFC8C01).
    /// </summary>
    public interface hpCaslNotification
    {
        void PopUp(ref int id, string iconPath, string title, string text, string actionPath, string actionArgs);
    }
}
