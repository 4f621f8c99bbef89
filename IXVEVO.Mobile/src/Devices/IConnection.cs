namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Marks a device that carries a network connection (LAN, Wi-Fi, mobile broadband, VPN).
    /// </summary>
    public interface IConnection
    {
    }
}
