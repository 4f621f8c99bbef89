using System;
using IXVEVO.Mobile.Helper;
using Microsoft.Win32;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// Which Windows the program runs on: the hosted network (hotspot) needs Windows 7 or later
    /// and not the Starter edition; XP needs the older Native Wifi client version.
    /// </summary>
    public static class OSInfo
    {
        public static bool IsWinXP()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major == 5;
        }

        public static bool IsWin7OrLater()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && SystemHelper.IsWin7OrLater();
        }

        public static bool IsStarterEdition()
        {
            bool starter = false;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    string edition = key == null ? null : key.GetValue("EditionID") as string;
                    starter = edition != null && edition.StartsWith("Starter", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
            }
            return starter;
        }
    }
}
