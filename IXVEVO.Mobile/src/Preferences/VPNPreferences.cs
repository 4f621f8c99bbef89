using System;
using System.Collections.Generic;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// VPN preferences: which VPN is used (none, a Windows VPN connection or a custom program),
    /// its settings, and whether it connects automatically.
    /// </summary>
    public sealed class VPNPreferences : ViewModelBase
    {
        public enum VpnTypes
        {
            None,
            MicrosoftVpn,
            CustomVpn
        }

        public static readonly VPNPreferences Instance = new VPNPreferences();

        public BoolPreference AutoConnect { get; private set; }
        public Preference<string> MicrosoftVpnEntry { get; private set; }
        public Preference<string> VpnCustomExePath { get; private set; }
        public Preference<string> VpnCustomParams { get; private set; }

        /// <summary>
        /// The stored name of the VPN type that VpnType reads and writes.
        /// </summary>
        public Preference<string> VpnTypeName { get; private set; }

        private VPNPreferences()
        {
            AutoConnect = new BoolPreference("VpnAutoConnect", false);
            MicrosoftVpnEntry = new Preference<string>("MicrosoftVpnEntry", string.Empty);
            VpnCustomExePath = new Preference<string>("VpnCustomExePath", string.Empty);
            VpnCustomParams = new Preference<string>("VpnCustomParams", string.Empty);
            VpnTypeName = new Preference<string>("VpnType", VpnTypes.None.ToString());
        }

        /// <summary>
        /// A stored name that is no VPN type reads as None.
        /// </summary>
        public VpnTypes VpnType
        {
            get
            {
                string name = VpnTypeName.Value;
                return Enum.IsDefined(typeof(VpnTypes), name ?? string.Empty)
                    ? (VpnTypes)Enum.Parse(typeof(VpnTypes), name) : VpnTypes.None;
            }
            set
            {
                if (VpnType != value)
                {
                    VpnTypeName.Value = value.ToString();
                    OnPropertyChanged("VpnType");
                }
            }
        }

        /// <summary>
        /// The Windows VPN (RAS phone book) connections, read on every access.
        /// </summary>
        public List<string> VpnConnectEntries
        {
            get { return RasHelper.GetEntries(); }
        }
    }
}
