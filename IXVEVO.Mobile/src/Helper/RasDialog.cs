/*
 * Shows the Windows RAS dial dialog for the named entry in the default phone book. Returns 0
 * unless the dialog fails with a nonzero dwError, which is logged and returned.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Mobile.Helper
{
    public class RasDialog
    {

        public static int Connect(String phoneBookName)
        {
            int hr = 0;
            
            RasHelper.RASDIALDLG info = new RasHelper.RASDIALDLG();
            info.dwSize = Marshal.SizeOf(info);
            Boolean retVal = RasHelper.RasDialDlg(IntPtr.Zero, phoneBookName, IntPtr.Zero, ref info);
            // A false return with dwError 0, such as a cancelled dialog, still yields 0.
            if (retVal == false && info.dwError != 0)
            {
                Global.Log.Error("RasDialDlg returned error 0x{0:X8}", info.dwError);
                hr = info.dwError;
            }
            return hr;
        }       
    }
}
