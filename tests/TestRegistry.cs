using Microsoft.Win32;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The program's keys in the (Mono-emulated) registry: a user's values and an administrator's
    /// policies.
    /// </summary>
    static class TestRegistry
    {
        public const string UserKey = @"Software\IXVEVO\IXVEVO Connection Manager";
        public const string MachineKey = @"Software\Policies\IXVEVO\IXVEVO Connection Manager";

        public static void DeleteUserValues(params string[] names)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UserKey))
            {
                foreach (string name in names)
                {
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
