using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Internet connection checks through the Windows Internet (WinINet) API.
    /// </summary>
    public static class WinInetHelper
    {
        private const int INTERNET_CONNECTION_MODEM = 0x01;
        private const int FLAG_ICC_FORCE_CONNECTION = 0x01;

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetConnectedState(out int flags, int reserved);

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetCheckConnection(string url, int flags, int reserved);

        /// <summary>
        /// True when the system reports an Internet connection of any kind.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            int flags;
            return InternetGetConnectedState(out flags, 0);
        }

        /// <summary>
        /// True when a connection to the given address's host can be made.
        /// </summary>
        public static bool IsInternetAvailable(string url)
        {
            return InternetCheckConnection(url, FLAG_ICC_FORCE_CONNECTION, 0);
        }

        /// <summary>
        /// True when the nearest server in the system's server list answers.
        /// </summary>
        public static bool CheckInternetAvailability()
        {
            return InternetCheckConnection(null, FLAG_ICC_FORCE_CONNECTION, 0);
        }

        /// <summary>
        /// True when the system's Internet connection goes through a modem.
        /// </summary>
        public static bool IsModemConnected()
        {
            int flags;
            return InternetGetConnectedState(out flags, 0) && (flags & INTERNET_CONNECTION_MODEM) != 0;
        }
    }
}
