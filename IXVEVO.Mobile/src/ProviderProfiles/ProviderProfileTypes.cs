using System;

namespace IXVEVO.Mobile.ProviderProfiles
{
    /// <summary>
    /// Options of a carrier; the bits are those the APN database stores for a carrier.
    /// IsManualUserPassEntereable, kept only in a profile, takes the first bit the database leaves
    /// free.
    /// </summary>
    [Flags]
    public enum CarrierOptionsFlags : uint
    {
        None = 0,
        SmsDisabled = 0x00000001,
        ManualNetworkSelectionDisabled = 0x00000002,
        PromptForUserNameAndPassword = 0x00000004,
        SmsAsciiOnly = 0x00000020,
        AutomaticProfileSelectionEnabled = 0x00000040,
        MobileHotSpotDisabled = 0x00000100,
        IsManualUserPassEntereable = 0x00000400,
        // Marks a profile the location dialog leaves out of its mobile broadband trigger list;
        // the next free bit.
        ValidAPN = 0x00000800
    }

    /// <summary>
    /// The data pass state of a profile, as bits.
    /// </summary>
    [Flags]
    public enum DataPassFlags : uint
    {
        None = 0,
        Active = 0x1,
        Registered = 0x2,
        Provisioned = 0x4
    }

    /// <summary>
    /// Network technology of a carrier record (its networktech); WWAN is not tied to one.
    /// </summary>
    public enum NetworkType : uint
    {
        Gsm = 0,
        Cdma = 1,
        WWAN = 2
    }

    /// <summary>
    /// The network generation a connection prefers.
    /// </summary>
    public enum NetworkPreferenceClass : uint
    {
        None,
        Automatic,
        SecondGeneration,
        ThirdGeneration,
        FourthGeneration
    }

    // The values below follow the order of the choices the connection settings dialog lists.

    public enum IpAddressType : uint
    {
        Automatic,
        Manual
    }

    public enum AuthenticationType : uint
    {
        None,
        Pap,
        Chap
    }

    public enum IpHeaderCompressionType : uint
    {
        Disabled,
        Enabled
    }

    public enum DataCompressionType : uint
    {
        Disabled,
        Enabled
    }
}
