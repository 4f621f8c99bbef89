/*
 * Finds the executable path of the Intel WiGig dock manager utility. It reads the machine-wide Run
 * registry entry first, then falls back to the fixed install path under Program Files, and returns
 * an empty string when neither points to an existing file.
 */
using System;
using System.Linq;
using System.Timers;
using IXVEVO.Mobile.Helper;
using Microsoft.Win32;
using System.IO;

namespace IXVEVO.Mobile.Helper
{
    public static class WiGigHelper
    {
        private static string _wiGigUtilityFilePath = @"C:\Program Files\Intel\WiGig\CU\IntelWirelessGigabitDockManager.exe";
        private static string _wiGigUtilityRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private static string _wiGigUtilityRegistryKey = "IntelDockManager";

        /// <summary>
        /// Returns an empty string, not null, when nothing is found, so callers should test with
        /// string.IsNullOrEmpty.
        /// </summary>
        public static string GetWiGigUtilityPath()
        {
            string wiGigUtilityPath = string.Empty;

            RegistryKey runKey = Registry.LocalMachine.OpenSubKey(_wiGigUtilityRegistryPath);
            if (null != runKey)
            {
                object value = runKey.GetValue(_wiGigUtilityRegistryKey);
                if (null != value)
                {
                    string exePath = value as string;
                    if (!string.IsNullOrEmpty(exePath))
                    {
                        // Run entries can carry command-line switches after the path, so
                        // everything from the first '/' on is dropped; for example "C:\X\Dock.exe
                        // /startup" becomes "C:\X\Dock.exe".
                        if (StringHelper.Contains(exePath, '/'))
                        {
                            int indexOf = exePath.IndexOf('/');
                            exePath = exePath.Substring(0, indexOf).Trim();
                        }

                        if (File.Exists(exePath))
                            wiGigUtilityPath = exePath;
                    }
                }
                runKey.Close();
            }

            // The hard-coded install path is used only when the registry gave no path to an
            // existing file.
            if (string.IsNullOrEmpty(wiGigUtilityPath) && File.Exists(_wiGigUtilityFilePath))
                wiGigUtilityPath = _wiGigUtilityFilePath;

            return wiGigUtilityPath;
        }

    }
}
