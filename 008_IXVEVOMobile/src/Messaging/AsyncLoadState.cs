namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Progress of an address book's background load of its contacts.
    /// </summary>
    public enum AsyncLoadState
    {
        NotLoaded,
        Loading,
        Loaded,
        Error
    }
}
