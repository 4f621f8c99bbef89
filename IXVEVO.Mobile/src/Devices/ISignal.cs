namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Marks a device that reports a radio signal strength (Wi-Fi, mobile broadband).
    /// </summary>
    public interface ISignal
    {
    }
}
