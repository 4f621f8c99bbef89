namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// A device whose radio can be switched on and off; airplane mode works through it.
    /// </summary>
    public interface IPower
    {
        bool Power { get; }

        bool IsPowerEnabled { get; }

        bool PowerOn();

        bool PowerOff();
    }
}
