using System.Runtime.CompilerServices;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton that caches the WiMAX policy and rereads it on registry changes. It is allowed until a
    /// policy says otherwise.
    /// </summary>
    public class WimaxPolicies : PoliciesBase
    {
        private bool _allowWimax = true;

        private WimaxPolicies()
        {
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        public static readonly WimaxPolicies Instance = new WimaxPolicies();

        public bool AllowWimax
        {
            get { return _allowWimax; }
            // Notifies listeners only when the value actually changes.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowWimax != value)
                {
                    _allowWimax = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
