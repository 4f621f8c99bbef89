using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using IXVEVO.Mobile.Resource.Properties;
using Microsoft.Win32;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Thin interop layer over rasapi32/Rasdlg plus wrappers that enumerate, dial, hang up and
    /// watch RAS connections.
    /// </summary>
    public class RasHelper
    {
        #region Windows Dial APIs

        public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);

        /// <summary>
        /// Flag values passed to RasConnectionNotification; they combine with bitwise OR.
        /// </summary>
        public enum RASNOTIFICATION : uint
        {
            RASCN_Connection = 0x1,
            RASCN_Disconnection = 0x2,
            RASCN_BandwidthAdded = 0x4,
            RASCN_BandwidthRemoved = 0x8,
            RASCN_All = (RASCN_Connection | RASCN_Disconnection | RASCN_BandwidthAdded | RASCN_BandwidthRemoved),
        }

        /* RAS Connection States */
        // Will map to 'RASCONNSTATE' enum
        public enum RASCONNSTATE : int
        {
            RASCS_OpenPort = 0,
            RASCS_PortOpened,
            RASCS_ConnectDevice,
            RASCS_DeviceConnected,
            RASCS_AllDevicesConnected,
            RASCS_Authenticate,
            RASCS_AuthNotify,
            RASCS_AuthRetry,
            RASCS_AuthCallback,
            RASCS_AuthChangePassword,
            RASCS_AuthProject,
            RASCS_AuthLinkSpeed,
            RASCS_AuthAck,
            RASCS_ReAuthenticate,
            RASCS_Authenticated,
            RASCS_PrepareForCallback,
            RASCS_WaitForModemReset,
            RASCS_WaitForCallback,
            RASCS_Projected,
            RASCS_SubEntryConnected,
            RASCS_SubEntryDisconnected,

            /// <summary>
            /// The numbering jumps here, so these values must stay explicit to match the native
            /// state codes.
            /// </summary>
            RASCS_Interactive = 0x1000,
            RASCS_RetryAuthentication,
            RASCS_CallbackSetByCaller,
            RASCS_PasswordExpired,
            RASCS_InvokeEapUI,


            /// <summary>
            /// Connected and Disconnected are the only states RasEventCallback maps to a specific
            /// event; every other state is reported as Unknown.
            /// </summary>
            RASCS_Connected = 0x2000,
            RASCS_Disconnected
        };

        /// <summary>
        /// Some names here repeat the class constants below with different values (RAS_MaxEntryName
        /// 20 vs 256, RAS_MaxDeviceName 32 vs 128); the structs below use the class constants for
        /// those fields.
        /// </summary>
        public enum RasFieldSizeConstants : int 
        {
            RAS_MaxDeviceType = 16,
            RAS_MaxPhoneNumber = 128,
            RAS_MaxIpAddress = 15,
            RAS_MaxIpxAddress = 21,

            RAS_MaxEntryName = 20,
            RAS_MaxDeviceName = 32,
            RAS_MaxCallbackNumber = 48,

            RAS_MaxAreaCode = 10,
            RAS_MaxPadType = 32,
            RAS_MaxX25Address = 200,
            RAS_MaxFacilities = 200,
            RAS_MaxUserData = 200,

            RAS_MaxReplyMessage = 1024,
            RAS_MaxDnsSuffix = 256,

            UNLEN = 256,
            PWLEN = 256,
            DNLEN = 15,
        }

        /* Windows RAS Entry Information */
        // Will map to 'RASENTRYNAME' structure
        // This is variable size structure. Refer to MSDN on how to infer the correct size of structure.
        // ALways ensure dwSize is set correctly
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct RASENTRYNAME
        {
            public int dwSize;
            /// <summary>
            /// The extra character leaves room for the terminating null, so the field holds 257
            /// characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName + 1)]
            public String szEntryName;
            public int dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasHelper.MAX_PATH + 1)]
            public String szPhonebook;
        }

        /* Windows RAS Connection Information */
        // Will map to 'RASCONN' structure
        // This is variable size structure. Refer to MSDN on how to infer correct size of structure.
        // ALways ensure dwSize is set correctly
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct RASCONN
        {
            public int dwSize;
            public IntPtr hrasconn;
            /// <summary>
            /// Unlike RASENTRYNAME, this field has no +1; the array stride is derived from
            /// Marshal.SizeOf of this layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName)]
            public String szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceType)]
            public String szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceName)]
            public String szDeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RasHelper.MAX_PATH)]
            public String szPhonebook;
            public int dwSubEntry;
            public Guid guidEntry;
            public int dwFlags;
            public Guid luid;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct RASCONNSTATUS
        {
            public int dwSize;
            public RASCONNSTATE rasconnstate;
            public int dwError;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasHelper.RasFieldSizeConstants.RAS_MaxDeviceType + 1)]
            public String deviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasHelper.RasFieldSizeConstants.RAS_MaxPhoneNumber + 1)]
            public String deviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasHelper.RasFieldSizeConstants.RAS_MaxPhoneNumber + 1)]
            public String phoneNumber;
        }

        /// <summary>
        /// Raised from a thread-pool thread by RasEventCallback with a null sender; handlers must
        /// marshal to the UI themselves.
        /// </summary>
        public static event ConnectionEventHandler ConnectionEvent;

        /* Adding EAP Info Support */
        /* Will map to RASEAPINFO structure */
        public struct RASEAPINFO
        {
            public uint dwSizeofEapInfo;
            public Int32 pbEapInfo;
        }

        /* Dial Extensions, Will Map to RASDIALEXTENSIONS structure */
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct RASDIALEXTENSIONS
        {
            public int size;
            public IntPtr dwfOptions;
            public IntPtr hwndParent;
            public int reserved;
            public int reserved1;
            public RASEAPINFO RasEapInfo;
        }

        /* Dial Parameters, Will Map to RASDIALPARAMS structure */
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct RASDIALPARAMS
        {
            public int size;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName + 1)]
            public String szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxPhoneNumber + 1)]
            public String szPhoneNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.RAS_MaxPhoneNumber + 1)]
            public String szCallbackNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.UNLEN + 1)]
            public String szUserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.PWLEN + 1)]
            public String szPassword;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)RasFieldSizeConstants.DNLEN + 1)]
            public String szDomain;
            public int dwSubEntry;
            public IntPtr dwCallbackId;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct RASDIALDLG
        {
            public int dwSize;
            public IntPtr hwndOwner;
            public int dwFlags;
            public int xDlg;
            public int yDlg;
            public int dwSubEntry;
            public int dwError;
            public IntPtr reserved;
            public IntPtr reserved2;
        }

        /* Windows RAS Statistics Information */
        // Will map to 'RASCONNSTATUS' structure
        // This is variable size structure. Refer to MSDN on how to infer correct size of structure.
        // ALways ensure dwSize is set correctly

        /* Windows API Wrappers for RAS (these are from rasapi32.dll) */
        // Refer to http://msdn.microsoft.com/msdnmag/issues/0900/Basics/Basics0900.asp
        // and http://msdn.microsoft.com/library/default.asp?url=/library/en-us/rras/base/about_ras_functions.asp

        [DllImport("rasapi32.dll", EntryPoint = "RasConnectionNotification", CharSet = CharSet.Auto)]
        static public extern int RasConnectionNotification(IntPtr hrasconn, SafeHandle hEvent, RASNOTIFICATION dwFlags);

        /// <summary>
        /// Returns the RAS error code directly; zero means success.
        /// </summary>
        [DllImport("rasapi32.dll", SetLastError = true)]
        public static extern UInt32 RasHangUp(IntPtr hRasConn);

        [DllImport("Rasdlg.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern Boolean RasDialDlg(IntPtr phoneBook, String entryName, IntPtr phoneNumber, ref RASDIALDLG info);

        // Refer to http://msdn.microsoft.com/library/default.asp?url=/library/en-us/rras/base/rasdial.asp

        [DllImport("rasapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static public extern uint RasDial(IntPtr lpRasDialExtensions, String lpszPhonebook, IntPtr lprasdialparams, Int32 dwNotifierType, Delegate lpvNotifier, ref IntPtr lphRasConn);

        // Refer to http://msdn.microsoft.com/library/default.asp?url=/library/en-us/rras/rras/rasenumconnections.asp
        // http://www.codeproject.com/cs/internet/Ras.asp
        // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dnrascon/html/vsroconnect.asp

        [DllImport("rasapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static public extern int RasEnumConnections([In, Out] RASCONN[] rasconn, [In, Out] ref int cb, out int connections);

        [DllImport("rasapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        static public extern uint RasEnumEntries(IntPtr reserved, IntPtr lpszPhonebook, [In, Out] RASENTRYNAME[] lprasentryname, ref int lpcb, ref int lpcEntries);

        // Refer to http://msdn.microsoft.com/library/default.asp?url=/library/en-us/rras/rras/rasgetconnectstatus.asp

        [DllImport("rasapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static public extern uint RasGetConnectStatus(IntPtr hrasconn, IntPtr lprasconnstatus);

        /* Windows RAS USER ERROR string */

        //Refer to http://msdn.microsoft.com/library/default.asp?url=/library/en-us/rras/rras/rasgeterrorstring.asp
        [DllImport("rasapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static public extern uint RasGetErrorString(uint uErrorValue, StringBuilder lpszErrorString, [In]int cBufSize);

        // From WinDef.h
        public const int MAX_PATH = 260;

        // From WinError.h
        public const int ERROR_SUCCESS = 0;

        //ERROR_INVALID_HANDLE- The RASCONN structure pointed to by lprasconnstatus cannot be filled in because the hrasconn parameter is not valid.
        public const int ERROR_INVALID_HANDLE = 6;   

        //Not enough memory is available to complete the operation.
        public const int ERROR_NOT_ENOUGH_MEMORY = 8; 

        // From ras.h
        public const int RASBASE = 600;
        /// <summary>
        /// These constants size the marshalled string fields, so changing one changes
        /// Marshal.SizeOf and the dwSize that native code checks.
        /// </summary>
        public const int RAS_MaxEntryName = 256;
        public const int RAS_MaxDeviceType = 16;
        public const int RAS_MaxDeviceName = 128;
        public const int RAS_MaxPhoneNumber = 128;
        /// <summary>
        /// Returned by the enumeration calls when the buffer is short; the required size comes back
        /// in cb.
        /// </summary>
        public const int ERROR_BUFFER_TOO_SMALL = 603;

        //ERROR_INVALID_SIZE - The dwSize member variable of the RASCONNSTATUS structure is not set correctly.
        public const int ERROR_INVALID_SIZE = 632;  

        /* Object-Oriented Wrappers */
        public static void Connect(string name)
        {
            Global.Log.TraceIn();
            // A null or empty name only logs a warning; nothing is dialled.
            if (!string.IsNullOrEmpty(name))
            {
                // An entry that is already connected is reused instead of opening the dial dialog
                // again.
                if (!IsConnected(name))
                {
                    RasDialog.Connect(name);
                }
                else
                {
                    Global.Log.Verbose("Using existing connection to the {0} phone book.", name);
                }
            }
            else
            {
                Global.Log.Warning("Called with empty or null phone book name");
            }
            Global.Log.TraceOut();
        }

        public static void HandleAsyncConnectionEvents()
        {
            Global.Log.TraceIn();

            // eventHandle - corresponds to a reset event
            AutoResetEvent eventHandle = new AutoResetEvent(false);

            // IntPtr(-1) asks for notifications on any RAS connection, not one handle. The event
            // is held only by this local and the wait registration, which is never unregistered.
            int hr = RasHelper.RasConnectionNotification(new IntPtr(-1), eventHandle.SafeWaitHandle, RASNOTIFICATION.RASCN_Connection | RASNOTIFICATION.RASCN_Disconnection);

            // The wait is registered only when hookup succeeds; otherwise no ConnectionEvent will
            // ever be raised.
            if (hr == 0)
            {
                // Register wait for RAS Event, with an infinite wait
                // So our callback would be in thread pool thread. 

                // Dig is: RegisterWaitForSingleObject is NOT explicitly blocking. 
                // What it do is to register a function to be called when a handle becomes signaled. 

                // Also note that we are using AutoResetEvent. An auto-reset event has no state (i.e. it's never signaled) until something calls SetEvent. 
                // Then a single waiting process is released and the auto-reset event reverts to the non-signaled state. 
                // If no process is waiting, the event remains signaled until a process waits on it, at which point it reverts to non-signaled and the process continues. The main difference between SetEvent and PulseEvent is that PulseEvent will not "stick" in the signaled state if no threads are waiting
                ThreadPool.RegisterWaitForSingleObject(eventHandle, new WaitOrTimerCallback(RasEventCallback), null, -1, false);

            }
            else
            {
                Global.Log.Error("RasConnectionNotification general hookup failed");
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Runs on a thread-pool thread each time the event is signalled. It does not know which
        /// connection changed, so it re-enumerates every connection and raises an event for each
        /// one.
        /// </summary>
        static void RasEventCallback(Object obj, bool timedOut)
        {
            Global.Log.TraceIn();
            RASCONN[] conns = RasHelper.GetAllConnections();

            RasHelper.RASCONNSTATUS status = new RasHelper.RASCONNSTATUS();

            // size of this structure
            status.dwSize = Marshal.SizeOf(typeof(RasHelper.RASCONNSTATUS));

            // Allocate memory for status structure
            IntPtr statusMemIntPtr = IntPtr.Zero;
            // One unmanaged buffer is reused for every connection and freed after the loop. An
            // exception thrown from a handler skips the free.
            statusMemIntPtr = Marshal.AllocHGlobal(status.dwSize);
            Marshal.StructureToPtr(status, statusMemIntPtr, true);

            for (int i = 0; i < conns.Length; i++)
            {
                // The same buffer is reused without resetting; dwSize was written once by
                // StructureToPtr.
                uint hr = RasHelper.RasGetConnectStatus(conns[i].hrasconn, statusMemIntPtr);
                switch (hr)
                {
                    // On either known error the switch break then hits the loop break, so the
                    // remaining connections are not checked.
                    case ERROR_INVALID_HANDLE:
                        {
                            Global.Log.Error("RasGetConnectStatus failed with ERROR_INVALID_HANDLE");
                            break;
                        }
                    case ERROR_INVALID_SIZE:
                        {
                            Global.Log.Error("RasGetConnectStatus failed with ERROR_INVALID_SIZE");
                            break;
                        }
                    // Every other return code, including success, is treated as valid status data.
                    default:
                        {
                            status = (RasHelper.RASCONNSTATUS)Marshal.PtrToStructure(statusMemIntPtr, typeof(RasHelper.RASCONNSTATUS));
                            if (status.rasconnstate == RASCONNSTATE.RASCS_Connected)
                            {
                                if (ConnectionEvent != null)
                                {
                                    Global.Log.Verbose("RasEventCallback : Firing Connection event for VPN {0} with state Connected", conns[i].szEntryName);
                                    ConnectionEvent(null, new ConnectionEventArgs(conns[i].szEntryName, ConnectionEventArgs.ConnectionState.Connected));
                                }
                            }
                            else if (status.rasconnstate == RASCONNSTATE.RASCS_Disconnected)
                            {
                                if (ConnectionEvent != null)
                                {
                                    Global.Log.Verbose("RasEventCallback : Firing Connection event for VPN {0} with state Disconnected", conns[i].szEntryName);
                                    ConnectionEvent(null, new ConnectionEventArgs(conns[i].szEntryName, ConnectionEventArgs.ConnectionState.Disconnected));
                                }
                            }
                            else
                            {
                                if (ConnectionEvent != null)
                                {
                                    Global.Log.Verbose("RasEventCallback : Firing Connection event for VPN {0} with state Unknown", conns[i].szEntryName);
                                    ConnectionEvent(null, new ConnectionEventArgs(conns[i].szEntryName, ConnectionEventArgs.ConnectionState.Unknown));
                                }
                            }

                            // The continue skips the loop-ending break below, so only the success
                            // path moves to the next connection.
                            continue;
                        }
                }// End of Switch Case
                break;
            }
            Marshal.FreeHGlobal(statusMemIntPtr);

            //For Leagacy Win 98 code - 'RasGetConnectStatus' is not supported
            //Following if clause is workaound to fire Event
            if (conns.Length == 0)
            {
                // With no connections left, one Disconnected event with an empty name is raised so
                // listeners still learn of the drop.
                if (ConnectionEvent != null)
                {
                    Global.Log.Verbose("RasEventCallback : Firing Connection event for VPN \"\" with state Disconnected");
                    ConnectionEvent(null, new ConnectionEventArgs("", ConnectionEventArgs.ConnectionState.Disconnected));
                }
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Returns a list of all Windows RAS connections
        /// </summary>
        /// <returns></returns>
        public static RASCONN[] GetAllConnections()
        {
            Global.Log.TraceIn();
            // Starts with a single element sized by dwSize; the native call reports the real
            // required size in cb.
            RASCONN[] conns = new RASCONN[1];

            // WHY we use Marshal.Sizeof in C#
            // this is required to inform RasEnumConnections method of size of passed buffer. 
            // Note that 'cb' int will conatin required minimum size upon return from RAS call
            conns[0].dwSize = Marshal.SizeOf(typeof(RASCONN));

            int connections = 0; // Count of connections upon return
            //Retruns by reference, minimum buffer size required if the buffer passed was too small.
            int cb = Marshal.SizeOf(typeof(RASCONN));

            // Call once. We expect that the call would fail for a small structure buffer passed
            int retVal = RasHelper.RasEnumConnections(conns, ref cb, out connections);

            // Any code other than success or a short buffer returns the one-element probe array,
            // not an empty array.
            switch (retVal)
            {
                case ERROR_SUCCESS:
                case ERROR_BUFFER_TOO_SMALL:
                    break;
                default:
                    Global.Log.Error("RasEnumConnections (try 1) returned error: 0x{0:X8}", retVal);
                    Global.Log.TraceOut();
                    return conns;
            }

            // Since we are here, lets allocate required memory and call the API again
            if (retVal == RasHelper.ERROR_BUFFER_TOO_SMALL)
            {
                // Get number of RASCONN structures required for 'cb' bytes of information
                int requiredNumberOfStructures = cb / Marshal.SizeOf(typeof(RASCONN));

                // Allocate memory for the required structure buffer
                conns = new RASCONN[requiredNumberOfStructures];

                // Native code checks dwSize on each element, so every slot must be set, not just
                // the first.
                for (int i = 0; i < conns.Length; i++)
                {
                    conns[i].dwSize = Marshal.SizeOf(typeof(RASCONN));
                }
                retVal = RasHelper.RasEnumConnections(conns, ref cb, out connections);

                if (retVal != ERROR_SUCCESS)
                {
                    // On failure the caller gets an empty array, so loops over the result never
                    // see stale entries.
                    conns = null;
                    conns = new RASCONN[0];
                    Global.Log.Error("RasEnumConnections (try 2) returned error: 0x{0:X8}", retVal);
                }
                else
                {
                    Global.Log.Verbose("RasEnumConnections (try 2) Connection Count {0}", connections);
                }
            }
            // This could be a case of no connection
            else if (connections == 0)
            {
                conns = null;
                conns = new RASCONN[0];
                Global.Log.Verbose("RasEnumConnections : No connections found ");
            }
            else
            {
                Global.Log.Verbose("RasEnumConnections : One or more connections found ");
            }
            Global.Log.TraceOut();
            return conns;
        }

        /// <summary>
        /// Returns a list of all Windows RAS phone 
        /// </summary>
        /// <returns></returns>
        public static List<String> GetEntries()
        {
            Global.Log.TraceIn();

            List<String> entryNames = new List<string>();

            // This is required to inform RasEnumEnties method of size of passed buffer. 
            // Note that 'cb' int will conatin required minimum size upon return from RAS call
            int cb = Marshal.SizeOf(typeof(RASENTRYNAME));

            // Will contain number of entiries read
            int entries = 0;

            // Create array of structures
            RASENTRYNAME[] rasentryname = new RASENTRYNAME[1];

            // Set size of each structure element in the array. dwSize informs the OS about the size of RASENTRYNAME structure
            rasentryname[0].dwSize = Marshal.SizeOf(typeof(RASENTRYNAME));

            // Make a dummy call to get the 'cb' variable filled in - this is required since we dont know the size of 
            // serialized string lengths in this native structue
           
            uint retVal = RasHelper.RasEnumEntries(IntPtr.Zero, IntPtr.Zero, rasentryname, ref cb, ref entries);

            switch (retVal)
            {
                case ERROR_SUCCESS:
                case ERROR_BUFFER_TOO_SMALL:
                    break;
                default:
                    Global.Log.Error("GetEntries (try 1) returned error: 0x{0:X8}", retVal);
                    Global.Log.TraceOut();
                    return entryNames;
            }

            // Since we are here, lets allocate required memory and call the API again
            if (retVal == RasHelper.ERROR_BUFFER_TOO_SMALL)
            {
                // Get number of RASENTRYNAME structures required for 'cb' bytes of information
                int requiredNumberOfStructures = cb / Marshal.SizeOf(typeof(RASENTRYNAME));

                //Allocate memory for the required structure buffer
                rasentryname = new RASENTRYNAME[requiredNumberOfStructures];

                //Set size of each structure element in the array. dwSize informs the OS about the size of RASENTRYNAME structure
                for (int i = 0; i < entries; i++)
                {
                    rasentryname[i].dwSize = Marshal.SizeOf(typeof(RASENTRYNAME));
                }
                // cb and entries are updated again by this call, and only the first entries
                // elements are read below.
                retVal = RasHelper.RasEnumEntries(IntPtr.Zero, IntPtr.Zero, rasentryname, ref cb, ref entries);
            }
            if (retVal == ERROR_SUCCESS)
            {
                for (int i = 0; i < entries; i++)
                {
                    entryNames.Add(rasentryname[i].szEntryName);
                }
            }
            else
            {
                Global.Log.Error("GetEntries (try 2) returned error: 0x{0:X8}", retVal);
            }
            Global.Log.TraceOut();
            return entryNames;
        }

        /// <summary>
        /// Hangs up the first connection whose entry name matches exactly. It returns 0 when
        /// nothing matches or the name is empty, and otherwise the RasHangUp code.
        /// </summary>
        public static uint CloseConnection(string rasConnName)
        {
            uint disconnectStatus = 0;
            Global.Log.TraceIn();
            bool entryFound = false;
            if (!string.IsNullOrEmpty(rasConnName))
            {
                RASCONN[] conns = RasHelper.GetAllConnections();
                for (int i = 0; i < conns.Length; i++)
                {
                    // Matching is ordinal and case-sensitive.
                    if (conns[i].szEntryName == rasConnName)
                    {
                        // Note: if there connection is already closed when this methods is triggered, 
                        // the return value of the following method is 623,
                        // that can be treated as successful closed status
                        try
                        {
                            disconnectStatus = RasHelper.RasHangUp(conns[i].hrasconn);
                        }
                        catch (Exception e)
                        {
                            Global.Log.Error(e.Message);
                        }
                        // A failed RasHangUp still counts as found; only the log shows the
                        // exception.
                        entryFound = true;
                        break;
                    }
                }
            }
            else
            {
                Global.Log.Error("Called with empty name");
            }
            // This also logs "not found" after the empty-name error.
            if(!entryFound)
            {
                Global.Log.Error("Ras Name '{0}' not found", rasConnName);
            }
            Global.Log.TraceOut();
            return disconnectStatus;
        }
        
        /// <summary>
        /// True only if an active RAS connection has exactly this entry name; an empty name gives
        /// false.
        /// </summary>
        public static bool IsConnected(string rasConnName)
        {
            bool isConnected = false;
            Global.Log.TraceIn("rasConnName = {0}", rasConnName);
            
            if (!string.IsNullOrEmpty(rasConnName))
            {
                RASCONN[] conns = RasHelper.GetAllConnections();
                for (int i = 0; i < conns.Length; i++)
                {
                    if (conns[i].szEntryName == rasConnName)
                    {
                        isConnected = true;
                        break;
                    }
                }
            }
            else
            {
                Global.Log.Error("Called with empty name");
            }
            Global.Log.TraceOut("isConnected: " + isConnected );
            return isConnected;
        }

        public static bool IsModemConnected()
        {
            return WinInetHelper.IsModemConnected();
        }

        #endregion Windows Dial APIs
    }
}
