using System;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Network (radio generation) preferences per technology, as bits: a module supports a set of
    /// them (see NetworkPreference.GetSupportedNetworkPreferenceTypes). Unknown is no preference
    /// that could be mapped and never part of a supported set.
    /// </summary>
    [Flags]
    public enum NetworkPreferenceTypes : uint
    {
        None = 0x00,
        Automatic = 0x01,
        Gsm2G = 0x02,
        Gsm3G = 0x04,
        Cdma2G = 0x08,
        Cdma3G = 0x10,
        LTE = 0x20,
        Unknown = 0x40
    }
}
