namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Where a contact comes from. The name of the chosen book is stored as the default book
    /// preference; Unknown stands for a stored name that matches no book, None for no source.
    /// </summary>
    public enum AddressBookType
    {
        None,
        Unknown,
        Sim,
        Outlook
    }
}
