namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// Hotspot preferences: whether the hotspot is stopped at shutdown.
    /// </summary>
    public sealed class HotSpotPreferences
    {
        public static readonly HotSpotPreferences Instance = new HotSpotPreferences();

        public BoolPreference ShutdownStopHotSpot { get; private set; }

        private HotSpotPreferences()
        {
            ShutdownStopHotSpot = new BoolPreference("ShutdownStopHotSpot", true);
        }
    }
}
