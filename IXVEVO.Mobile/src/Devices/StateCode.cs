namespace IXVEVO.Mobile.Devices.Interop
{
    /// <summary>
    /// Raw state codes of the mobile broadband service object, as InternalStateChanged takes them.
    /// </summary>
    public enum StateCode : uint
    {
        Wwan_PoweringOff = 15,
        Wwan_PoweringOn = 16
    }
}
