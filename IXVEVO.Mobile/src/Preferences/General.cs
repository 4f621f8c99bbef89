using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// Application state kept across runs (airplane mode, each radio's normal power, the hotspot
    /// choice), read from and written to the policy store on every access, under the names
    /// OBRANOPolicies declares.
    /// </summary>
    public sealed class General : ViewModelBase
    {
        public static readonly General Instance = new General();

        private General()
        {
        }

        public bool AirplaneMode
        {
            get { return Get(OBRANOPolicies.AirplaneModeName, false); }
            set { Set(OBRANOPolicies.AirplaneModeName, value); }
        }

        public bool NormalWlanPower
        {
            get { return Get(OBRANOPolicies.NormalWlanPowerName, true); }
            set { Set(OBRANOPolicies.NormalWlanPowerName, value); }
        }

        public bool NormalWwanPower
        {
            get { return Get(OBRANOPolicies.NormalWwanPowerName, true); }
            set { Set(OBRANOPolicies.NormalWwanPowerName, value); }
        }

        public bool NormalWimaxPower
        {
            get { return Get(OBRANOPolicies.NormalWimaxPowerName, true); }
            set { Set(OBRANOPolicies.NormalWimaxPowerName, value); }
        }

        public bool NormalBluetoothPower
        {
            get { return Get(OBRANOPolicies.NormalBluetoothPowerName, true); }
            set { Set(OBRANOPolicies.NormalBluetoothPowerName, value); }
        }

        public bool NormalWiGigPower
        {
            get { return Get(OBRANOPolicies.NormalWiGigPowerName, true); }
            set { Set(OBRANOPolicies.NormalWiGigPowerName, value); }
        }

        public bool EnableHotSpot
        {
            get { return Get(OBRANOPolicies.EnableHotSpotName, false); }
            set { Set(OBRANOPolicies.EnableHotSpotName, value); }
        }

        /// <summary>
        /// The connection the hotspot shares; the automatic choice until one is picked.
        /// </summary>
        public string HotSpotSharedDevice
        {
            get { return Get(OBRANOPolicies.HotSpotSharedDeviceName, Strings.AutomaticSharedDeviceSelectionOption); }
            set { Set(OBRANOPolicies.HotSpotSharedDeviceName, value); }
        }

        private static T Get<T>(string name, T defaultValue)
        {
            T value = defaultValue;
            enPolicyType policyType = enPolicyType.e_PT_User;
            Global.obranoPolicies.GetProperty(name, ref value, ref policyType);
            return value;
        }

        /// <summary>
        /// Writes to the user scope and raises PropertyChanged under the setting's name, which is
        /// also the property's name.
        /// </summary>
        private void Set<T>(string name, T value)
        {
            if (!Equals(Get(name, default(T)), value))
            {
                Global.obranoPolicies.SetProperty(name, value, enPolicyType.e_PT_User);
                OnPropertyChanged(name);
            }
        }
    }
}
