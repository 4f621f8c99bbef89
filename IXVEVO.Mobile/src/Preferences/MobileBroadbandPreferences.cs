/*
 * Holds the one shared set of mobile broadband preferences, built when the type is first
 * initialized, so every caller works with the same preference objects and their change events.
 */
namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// Mobile broadband preferences: roaming, automatic connection and launching the usage application
    /// on connect.
    /// </summary>
    public sealed class MobileBroadbandPreferences
    {
        public static readonly MobileBroadbandPreferences Instance = new MobileBroadbandPreferences();

        public BoolPreference IsRoamingEnabled { get; private set; }
        public BoolPreference IsAutoConnectEnabled { get; private set; }
        public BoolPreference LaunchUsageAppOnConnect { get; private set; }

        private MobileBroadbandPreferences()
        {
            // Roaming and launch-on-connect take their keys from MobileBroadband constants, while
            // auto-connect uses a literal key; all three pass false as their default.
            IsRoamingEnabled = new BoolPreference(MobileBroadband.IsRoamingEnabledName, false);
            IsAutoConnectEnabled = new BoolPreference("IsAutoConnectEnabled", false);
            LaunchUsageAppOnConnect = new BoolPreference(MobileBroadband.LaunchUsageAppOnConnectName, false);
        }
    }
}
