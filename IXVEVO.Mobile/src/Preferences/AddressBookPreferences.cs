namespace IXVEVO.Mobile.Preferences
{
    /// <summary>
    /// The address book shown first; empty until one is chosen.
    /// </summary>
    public sealed class AddressBookPreferences
    {
        public static readonly AddressBookPreferences Instance = new AddressBookPreferences();

        public Preference<string> DefaultBook { get; private set; }

        private AddressBookPreferences()
        {
            DefaultBook = new Preference<string>(OBRANOPolicies.DefaultBookName, string.Empty);
        }
    }
}
