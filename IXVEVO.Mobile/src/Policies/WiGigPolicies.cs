using System.Runtime.CompilerServices;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton that caches the WiGig policy and rereads it on registry changes. It is allowed until a
    /// policy says otherwise.
    /// </summary>
    public class WiGigPolicies : PoliciesBase
    {
        private bool _allowWiGig = true;

        private WiGigPolicies()
        {
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        public static readonly WiGigPolicies Instance = new WiGigPolicies();

        public bool AllowWiGig
        {
            get { return _allowWiGig; }
            // Notifies listeners only when the value actually changes.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowWiGig != value)
                {
                    _allowWiGig = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
