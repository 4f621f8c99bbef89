namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Result of checking a phone number against a country's layouts.
    /// </summary>
    public enum ErrorCodes
    {
        ValidNumber = 0,
        InvalidNumber = 1
    }
}
