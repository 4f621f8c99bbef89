using System.Runtime.InteropServices;
using System.ComponentModel;

namespace IXVEVO.Mobile.Helper
{
    internal static class Win32Api
    {
        [DllImport("Kernel32.dll")]
        internal static extern bool GetProductInfo(
            int osMajorVersion,
            int osMinorVersion,
            int spMajorVersion,
            int spMinorVersion,
            out int edition);

        /// <summary>
        /// Evaluates the HRESULT value returned by a system call and identifies whether or not the system call succeeded.
        /// </summary>
        /// <param name="hresult">HRESULT value returned by the system call.</param>
        /// <returns>True if the HResult value indicates success, otherwise false.</returns>
        public static bool HresultSucceeded(uint hresult)
        {
            // From http://msdn.microsoft.com/en-us/library/ms693512.aspx
            // "Success codes have a zero in the highest bit and therefore will always be smaller than the error codes which have a 1 in that bit."
            return (((hresult) & 0x80000000) == 0);
        }

        /// <summary>
        /// Gets a Win32Exception for the error in the passed success code if an error occured, if no error occured no exception is raised.
        /// </summary>
        /// <param name="win32Error">The win32 error stored in GetLastWin32Error, or Marshal.GetLastWin32Error().</param>
        public static void CheckForWin32ApiSuccess(int win32Error)
        {
            // Only ERROR_SUCCESS passes; every other code, even informational ones, becomes a
            // Win32Exception carrying the system message for that code.
            if (win32Error != Win32ErrorCodes.ERROR_SUCCESS)
                throw new Win32Exception(win32Error);
        }
    }
}
