using System;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// State bits of a network found by a network selection scan, as the Windows mobile broadband
    /// provider states number them. A network without the Home bit is a roaming one.
    /// </summary>
    [Flags]
    public enum NetworkSelectionScanItemState : uint
    {
        None = 0x00,
        Home = 0x01,
        Forbidden = 0x02,
        Preferred = 0x04,
        Visible = 0x08,
        Registered = 0x10
    }
}
