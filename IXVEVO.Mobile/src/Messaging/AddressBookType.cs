namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Where a contact comes from.
    /// </summary>
    public enum AddressBookType
    {
        None,
        Unknown,
        Sim,
        Outlook
    }
}
