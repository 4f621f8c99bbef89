namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// The web browsers BrowserInfo recognises by name.
    /// </summary>
    public enum Browser
    {
        Unknown,
        InternetExplorer,
        Firefox,
        Safari,
        Opera,
        Chrome
    }
}
