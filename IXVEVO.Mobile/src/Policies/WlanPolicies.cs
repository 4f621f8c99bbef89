/*
 * Keeps a single instance with a flag for whether WLAN use is allowed, filled by RefreshPolicies
 * when built and refreshed again on each PolicyWatcher registry change.
 */
using System.Runtime.CompilerServices;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Policies
{

    public class WlanPolicies : PoliciesBase
    {
        /// <summary>
        /// Starts true, so WLAN stays allowed unless a refresh sets it otherwise.
        /// </summary>
        private bool _allowWLAN = true;

        private WlanPolicies()
        {
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;

        }

        public static readonly WlanPolicies Instance = new WlanPolicies();

        public bool AllowWLAN
        {
            get { return _allowWLAN; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                // Listeners are notified only when the value changes.
                if (_allowWLAN != value)
                {
                    _allowWLAN = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
