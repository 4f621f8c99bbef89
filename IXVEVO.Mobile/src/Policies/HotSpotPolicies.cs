/*
 * Holds the hotspot policy values on one shared instance, following the same pattern as the other
 * policy classes. The field initializers are the fallbacks recorded by the first RefreshPolicies,
 * and each registry change rereads the values. Setters notify only on a real change.
 */
using System.Runtime.CompilerServices;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton holding the hotspot policies, reread on each registry change. The hotspot is allowed
    /// until a policy says otherwise.
    /// </summary>
    public class HotSpotPolicies : PoliciesBase
    {
        private bool _allowHotSpot = true;
        private bool _isHotSpotEnabledByAdmin = true;
        /// <summary>
        /// Used when neither registry scope sets the limit; a stored DWORD reaches this int through
        /// Convert.ChangeType.
        /// </summary>
        private int _maxHotSpotClients = 100;

        private HotSpotPolicies()
        {
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        /// <summary>
        /// Building the instance also builds PolicyWatcher.Instance, whose registry watchers start
        /// only on Windows NT platforms.
        /// </summary>
        public static readonly HotSpotPolicies Instance = new HotSpotPolicies();

        public bool AllowHotSpot
        {
            get { return _allowHotSpot; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowHotSpot != value)
                {
                    _allowHotSpot = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool IsHotSpotEnabledByAdmin
        {
            get { return _isHotSpotEnabledByAdmin; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_isHotSpotEnabledByAdmin != value)
                {
                    _isHotSpotEnabledByAdmin = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public int MaxHotSpotClients
        {
            get { return _maxHotSpotClients; }
            // The property name for the notification comes from this setter's stack frame, which
            // the attributes keep in place.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_maxHotSpotClients != value)
                {
                    _maxHotSpotClients = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
