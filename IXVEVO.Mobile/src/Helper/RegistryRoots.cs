namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// The predefined registry root handles, as RegOpenKeyEx takes them.
    /// </summary>
    public enum RegistryRoots : uint
    {
        HKEY_CURRENT_USER = 0x80000001,
        HKEY_LOCAL_MACHINE = 0x80000002
    }
}
