using System;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// Preference values are read from and written to the policy store on every access; nothing is
    /// cached in this object.
    /// </summary>
    public sealed class MobileBroadband : ViewModelBase
    {
        public const string IsRoamingEnabledName = "IsRoamingEnabled";

        public const string LaunchUsageAppOnConnectName = "LaunchUsageAppOnConnect";

        /// <summary>
        /// Singleton instance of the <see cref="IXVEVO.Mobile.Preferences.MobileBroadband"/> class.
        /// </summary>
        public static readonly MobileBroadband Instance = new MobileBroadband();

        /// <summary>
        /// Initializes a new instance of the <see cref="MobileBroadband"/> class.
        /// </summary>
        private MobileBroadband()
        {

        }

        /// <summary>
        /// Gets or sets the IsRoamingEnabled property.
        /// </summary>
        public bool IsRoamingEnabled
        {
            get
            {
                bool isRoamingEnabled = false;
                // The policy type is passed by reference and is overwritten by GetProperty with
                // the scope the value actually came from.
                enPolicyType policyType = enPolicyType.e_PT_Machine;
                Global.obranoPolicies.GetProperty(IsRoamingEnabledName, ref isRoamingEnabled, ref policyType);

                return isRoamingEnabled;
            }
            set
            {
                //This is for roaming policy in HKCU.
                if (IsRoamingEnabled != value)
                {
                    // Writes always go to the per-user scope; a machine-scope value is never
                    // changed from here.
                    Global.obranoPolicies.SetProperty(IsRoamingEnabledName, value, enPolicyType.e_PT_User);
                    OnPropertyChanged(IsRoamingEnabledName);
                }
            }
        }

        /// <summary>
        /// Gets the AllowRoaming property. Returns false when the IsRoamingEnabled setting
        /// is enforced by machine policy (HKLM), otherwise true.
        /// Should work the same way as the IsRoamingEnabled, but it's get only..
        /// </summary>
        public bool AllowRoaming
        {
            get
            {
                bool isRoamingEnabled = false;
                enPolicyType policyType = enPolicyType.e_PT_Machine;
                Global.obranoPolicies.GetProperty(IsRoamingEnabledName, ref isRoamingEnabled, ref policyType);

                // This tests only where the value came from, not the value itself: any value from
                // machine scope returns false, and any value from another scope returns true.
                if (policyType.Equals(enPolicyType.e_PT_Machine))
                {
                    isRoamingEnabled = false;
                    Global.Log.Verbose("HKLM IsRoamingEnabled is false, IsRoamingEnabled dropdown text is Disabled");
                }
                else
                {
                    isRoamingEnabled = true;
                }

                return isRoamingEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether usage app should be lanuched on connect.
        /// </summary>
        public bool LaunchUsageAppOnConnect
        {
            get
            {
                bool LaunchUsageAppOnConnect = false;
                enPolicyType policyType = enPolicyType.e_PT_User;

                // When changing preferences is not allowed, or a profile is set, this returns
                // false without reading the stored value, so a user value saved earlier is hidden.
                if ((WwanPolicies.Instance.AllowMBBChangePreferences.Equals(false))||(!string.IsNullOrEmpty(WwanPolicies.Instance.MBBProfile)))
                {
                    LaunchUsageAppOnConnect = false;
                    Global.Log.Verbose("HKLM OverrideDefaultSMSNumber is false, OverrideDefaultSMSNumber checkbox is disabled");
                }
                else
                {
                    // A failed or missing read leaves the default of false.
                    Global.obranoPolicies.GetProperty(LaunchUsageAppOnConnectName, ref LaunchUsageAppOnConnect, ref policyType);
                }

                return LaunchUsageAppOnConnect;
            }
            set
            {
                // Because the getter can force false, setting true while locked always writes a
                // new per-user value and raises a notification, even though the getter keeps
                // returning false.
                if (LaunchUsageAppOnConnect != value)
                {
                    Global.obranoPolicies.SetProperty(LaunchUsageAppOnConnectName, value, enPolicyType.e_PT_User);
                    OnPropertyChanged(LaunchUsageAppOnConnectName);
                }
            }
        }
    }
}
