using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Tells the top-level windows that a system setting changed.
    /// </summary>
    public static class WindowsNotify
    {
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
        private const uint WM_SETTINGCHANGE = 0x001A;
        private const uint SMTO_ABORTIFHUNG = 0x0002;

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, UIntPtr wParam, string lParam, uint flags, uint timeout, out UIntPtr result);

        /// <summary>
        /// Broadcasts WM_SETTINGCHANGE, waiting at most timeout milliseconds for each window.
        /// </summary>
        public static void SettingsChange(int timeout)
        {
            UIntPtr result;
            SendMessageTimeout(HWND_BROADCAST, WM_SETTINGCHANGE, UIntPtr.Zero, null, SMTO_ABORTIFHUNG, (uint)timeout, out result);
        }
    }
}
