using System.Runtime.CompilerServices;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton holding the VPN policies, refreshed on each registry change. At the first read
    /// an absent AllowVPN allows and an absent EnforceVPN does not enforce.
    /// </summary>
    public class VpnPolicies : PoliciesBase
    {
        private bool _allowVPN  = true;
        /// <summary>
        /// The constructor sets it to false before the first read, so an absent policy does not enforce.
        /// </summary>
        private bool _enforceVPN = true;

        private VpnPolicies()
        {
            // RefreshPolicies keeps the value it finds for an absent policy.
            _enforceVPN = false;
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;

        }

        public static readonly VpnPolicies Instance = new VpnPolicies();

        public bool AllowVPN
        {
            get { return _allowVPN; }
            // Notifies listeners only when the value actually changes.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowVPN != value)
                {
                    _allowVPN = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool EnforceVPN
        {
            get { return _enforceVPN; }
            // Each property raises its own notification, so a refresh that changes both fires
            // twice.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_enforceVPN != value)
                {
                    _enforceVPN = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
