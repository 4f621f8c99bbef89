/*
 * Keeps one shared set of ten on/off radio preferences: five for powering radios off at shutdown
 * and five for powering them on at startup. Each BoolPreference reads the policy store on every
 * access under the key given here. It falls back to false while nothing is stored.
 */
namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// Which radios are powered off at shutdown and powered on at startup; none until chosen.
    /// </summary>
    public sealed class PowerPreferences
    {
        /// <summary>
        /// The constructor is private, so this is the only instance, and every caller works with
        /// the same preference objects.
        /// </summary>
        public static readonly PowerPreferences Instance = new PowerPreferences();

        public BoolPreference ShutdownPowerOffBluetooth { get; private set; }
        public BoolPreference ShutdownPowerOffWiGig { get; private set; }
        public BoolPreference ShutdownPowerOffWimax { get; private set; }
        public BoolPreference ShutdownPowerOffWlan { get; private set; }
        public BoolPreference ShutdownPowerOffWwan { get; private set; }
        public BoolPreference StartupPowerOnBluetooth { get; private set; }
        public BoolPreference StartupPowerOnWiGig { get; private set; }
        public BoolPreference StartupPowerOnWimax { get; private set; }
        public BoolPreference StartupPowerOnWlan { get; private set; }
        public BoolPreference StartupPowerOnWwan { get; private set; }

        private PowerPreferences()
        {
            // Each store key repeats its property name. Renaming a key here would leave values
            // already saved under the old key unread.
            ShutdownPowerOffBluetooth = new BoolPreference("ShutdownPowerOffBluetooth", false);
            ShutdownPowerOffWiGig = new BoolPreference("ShutdownPowerOffWiGig", false);
            ShutdownPowerOffWimax = new BoolPreference("ShutdownPowerOffWimax", false);
            ShutdownPowerOffWlan = new BoolPreference("ShutdownPowerOffWlan", false);
            ShutdownPowerOffWwan = new BoolPreference("ShutdownPowerOffWwan", false);
            // The startup keys mirror the shutdown ones radio for radio, so the two groups stay
            // independent: powering a radio off at shutdown does not imply powering it on at
            // startup.
            StartupPowerOnBluetooth = new BoolPreference("StartupPowerOnBluetooth", false);
            StartupPowerOnWiGig = new BoolPreference("StartupPowerOnWiGig", false);
            StartupPowerOnWimax = new BoolPreference("StartupPowerOnWimax", false);
            StartupPowerOnWlan = new BoolPreference("StartupPowerOnWlan", false);
            StartupPowerOnWwan = new BoolPreference("StartupPowerOnWwan", false);
        }
    }
}
