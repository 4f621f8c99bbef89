using System.Runtime.CompilerServices;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton holding the VPN policies, refreshed on each registry change. Both values start out
    /// true, so VPN is allowed and also enforced until policies have been read; once read, an
    /// absent AllowVPN allows and an absent EnforceVPN does not enforce.
    /// </summary>
    public class VpnPolicies : PoliciesBase
    {
        private bool _allowVPN  = true;
        /// <summary>
        /// Starts as true, not false: with no policy read yet, VPN counts as enforced.
        /// </summary>
        private bool _enforceVPN = true;

        private VpnPolicies()
        {
            // Policies are read now: an absent EnforceVPN is not enforced (RefreshPolicies gives
            // an absent policy the value it finds at the first read).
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
