/*
 * Reads the installed printers and the current default from WMI's Win32_Printer class, and changes
 * the default through winspool's SetDefaultPrinter. After a successful change it starts a
 * background thread that calls WindowsNotify.SettingsChange(1000). There is no cached state, so
 * every read, the DefaultPrinter property and IsValidPrinterName each run a fresh WMI query.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.Generic;

namespace IXVEVO.Mobile.Helper
{
    public static class PrinterHelper
    {
        #region Module Fields
        private const string _printerQuery = "Select * from Win32_Printer";
        private const string _nameProperty = "Name";
        private const string _defaultProperty = "Default";
        #endregion

        #region Class Properties
        /// <summary>
        /// The getter runs one WMI query per read. The setter first reads the current default, so
        /// assigning the name that is already the default skips the winspool call and the
        /// notification. The setter discards SetDefaultPrinter's result.
        /// </summary>
        public static string DefaultPrinter
        {
            get
            {
                return GetDefaultPrinter();
            }
            set
            {
                if (DefaultPrinter != value)
                {
                    SetDefaultPrinter(value);
                }
            }
        }
        #endregion

        #region Class Functions
        /// <summary>
        /// Returns the Name of each Win32_Printer instance in the order WMI enumerates them, or an
        /// empty list when the query yields none.
        /// </summary>
        public static List<string> GetInstalledPrinters()
        {
            List<string> installedPrinters = new List<string>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(_printerQuery);
            foreach (ManagementObject mo in searcher.Get())
            {
                installedPrinters.Add(mo[_nameProperty].ToString());
            }
            return installedPrinters;
        }

        /// <summary>
        /// Returns the name of the first printer whose Default property is true, or null when no
        /// instance is flagged as default.
        /// </summary>
        public static string GetDefaultPrinter()
        {
            string defaultPrinter = null;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(_printerQuery);
            foreach (ManagementObject mo in searcher.Get())
            {
                if ((bool)mo[_defaultProperty])
                {
                    defaultPrinter = mo[_nameProperty].ToString();
                    break;
                }
            }
            return defaultPrinter;
        }

        /// <summary>
        /// The notification is attempted only after winspool reports success, and the result is
        /// true only when both steps report success.
        /// </summary>
        public static bool SetDefaultPrinter(string printer)
        {
            bool success = Winspool.SetDefaultPrinter(printer);
            if (success)
            {
                success &= NotifySystem();
            }
            return success;
        }

        /// <summary>
        /// Null or empty names are rejected without a query. Otherwise List.Contains makes this an
        /// exact, case-sensitive match against the names from a fresh WMI query.
        /// </summary>
        public static bool IsValidPrinterName(string printerName)
        {
            return !string.IsNullOrEmpty(printerName) && GetInstalledPrinters().Contains(printerName);
        }
        #endregion

        #region Helper Functions
        private static bool NotifySystem()
        {
            // As a background thread it does not keep the process alive if the application exits
            // while the notification is still running.
            Thread notifyThread = new Thread(NotifySystemThreadProc);
            notifyThread.IsBackground = true;
            notifyThread.Start();
            return notifyThread.IsAlive;
        }

        private static void NotifySystemThreadProc()
        {
            WindowsNotify.SettingsChange(1000);
        }
        #endregion

        #region Winspool
        public static class Winspool
        {
            /// <summary>
            /// CharSet.Auto selects the Unicode entry point on NT-family Windows. SetLastError lets
            /// Marshal.GetLastWin32Error read the failure code after a false return.
            /// </summary>
            [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern bool SetDefaultPrinter(string printerName);
        }
        #endregion
    }
}
