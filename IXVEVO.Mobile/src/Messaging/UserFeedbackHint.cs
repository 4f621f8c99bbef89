namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// How the user interface should show an address book error.
    /// </summary>
    public enum UserFeedbackHint
    {
        Hide,
        MessageBox,
        ModelessTextPersistent
    }
}
