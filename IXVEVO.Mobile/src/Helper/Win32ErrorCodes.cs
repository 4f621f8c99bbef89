namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Windows system error codes.
    /// </summary>
    internal static class Win32ErrorCodes
    {
        internal const int ERROR_SUCCESS = 0;
    }
}
