/*
 * Reports facts about the running Windows session: whether the OS version is at least 6.1, whether
 * the current region code is the United States, and whether the current user belongs to the
 * built-in Guests group. The version check compares Environment.OSVersion against fixed Version
 * values. Both properties recompute on every read and log through Global.Log.
 */
using System;
using System.Globalization;
using System.Security.Principal;

namespace IXVEVO.Mobile.Helper
{
    public static class SystemHelper
    {
        #region Constants
        private const int WindowsXpMajorVersion = 5;
        private const int WindowsXpMinorVersion = 1;
        private const int WindowsVistaMajorVersion = 6;
        private const int WindowsVistaMinorVersion = 0;
        private const int Windows7MajorVersion = 6;
        private const int Windows7MinorVersion = 1;
        #endregion

        #region Class Properties
        /// <summary>
        /// Only major and minor are set, so build and revision are -1. That makes 6.1.7601 compare
        /// as greater than 6.1.
        /// </summary>
        public static readonly Version WindowsXpVersion = new Version(WindowsXpMajorVersion, WindowsXpMinorVersion);
        public static readonly Version WindowsVistaVersion = new Version(WindowsVistaMajorVersion, WindowsVistaMinorVersion);
        public static readonly Version Windows7Version = new Version(Windows7MajorVersion, Windows7MinorVersion);
        #endregion

        #region Class Functions
        /// <summary>
        /// Compares the version the runtime reports: 6.1.7601 and 10.0 pass, while 6.0.6002 does
        /// not.
        /// </summary>
        public static bool IsWin7OrLater()
        {
            return (Environment.OSVersion.Version >= Windows7Version);
        }

        /// <summary>
        /// Read on every access from RegionInfo.CurrentRegion, which follows regional settings
        /// rather than where the machine is. Any three-letter code other than "USA" gives false and
        /// logs the code seen.
        /// </summary>
        public static bool IsLocationUnitedStates
        {
            get
            {
                bool result = true;
                Global.Log.Verbose("Is location United States?");
                if (result && RegionInfo.CurrentRegion.ThreeLetterISORegionName != "USA")
                {
                    result = false;
                    Global.Log.Verbose("No according to RegionInfo: " + RegionInfo.CurrentRegion.ThreeLetterISORegionName);
                }

                return result;
            }
        }

        /// <summary>
        /// Starts at true and drops to false only when every step succeeds and IsInRole reports no
        /// Guests membership. A null identity, or a failure building the principal, the Guests SID
        /// or the role check, leaves the answer true and logs an error.
        /// </summary>
        public static bool IsGuestAccount
        {
            get
            {
                Global.Log.TraceIn();
                bool isGuestAccount = true;
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                if (wi == null)
                {
                    Global.Log.Error("Cannot get WindowsIdentity.");
                }
                else
                {
                    WindowsPrincipal wp = null;
                    try
                    {
                        wp = new WindowsPrincipal(wi);
                    }
                    catch (Exception ex)
                    {
                        Global.Log.Error("Failed to create an instance of WindowsPrincipal: " + ex.Message);
                    }
                    if (wp != null)
                    {
                        SecurityIdentifier sidGuest = null;
                        try
                        {
                            // BuiltinGuestsSid needs no domain SID, so null is passed for it.
                            sidGuest = new SecurityIdentifier(WellKnownSidType.BuiltinGuestsSid, null);
                        }
                        catch (Exception ex)
                        {
                            Global.Log.Error("Failed to create an instance of SecurityIdentifier:" + ex.Message);
                        }
                        if (sidGuest != null)
                        {
                            try
                            {
                                // IsInRole with a SID checks the token's group membership, so any
                                // user in the Guests group counts, not only the built-in Guest
                                // account.
                                isGuestAccount = wp.IsInRole(sidGuest);
                            }
                            catch (Exception ex)
                            {
                                Global.Log.Error(" wp.IsInRole: an exception has occurred: " + ex.Message);
                            }
                        }
                    }
                }
                Global.Log.Verbose("IsGuestAccount: " + isGuestAccount);
                Global.Log.TraceOut();

                return isGuestAccount;
            }
        }
        #endregion

    }
}
