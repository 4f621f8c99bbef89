namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// Progress of an address book that loads in the background (the SIM phonebook).
    /// </summary>
    public enum AsyncLoadState
    {
        NotLoaded,
        Loading,
        Loaded,
        Error
    }
}
