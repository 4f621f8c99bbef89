namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Values of the LoggingType policy; callers compare them by name, ignoring case.
    /// </summary>
    public enum KnownLoggingType
    {
        File,
        EventLog
    }
}
