namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// The kind of a device; its name is shown where a device is identified by its type.
    /// </summary>
    public enum DeviceType
    {
        None,
        Unknown,
        Wwan,
        Wlan,
        Lan,
        Bluetooth,
        Gps,
        HotSpot,
        Vpn,
        WiGig,
        Wimax,
        // Kinds of devices that the main window's height allows for; no device here reports them.
        WirelessLED,
        BLodge,
        WirelessWPLEx,
        ConformalLanWPAN,
        WinMobile
    }
}
