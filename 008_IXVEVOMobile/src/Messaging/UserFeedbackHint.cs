namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// How an AddressBookException is shown: a message box, a warning text that stays on the
    /// address book screen, or only the log.
    /// </summary>
    public enum UserFeedbackHint
    {
        MessageBox,
        ModelessTextPersistent,
        Hide
    }
}
