namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// The name of the active location; empty when none is active.
    /// </summary>
    public sealed class LocationPreferences
    {
        public static readonly LocationPreferences Instance = new LocationPreferences();

        public Preference<string> ActiveLocation { get; private set; }

        private LocationPreferences()
        {
            ActiveLocation = new Preference<string>(OBRANOPolicies.ActiveLocationName, string.Empty);
        }
    }
}
