/*
 * Keeps one shared flag for whether LAN use is allowed; the private constructor loads it through
 * RefreshPolicies and then reloads it on every PolicyWatcher registry change.
 */
using System.Runtime.CompilerServices;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Policies
{

    public class LanPolicies : PoliciesBase
    {
        /// <summary>
        /// Starts true, so LAN stays allowed unless a refresh says otherwise.
        /// </summary>
        private bool _allowLAN = true;

        private LanPolicies()
        {
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        public static readonly LanPolicies Instance = new LanPolicies();

        public bool AllowLAN
        {
            get { return _allowLAN; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                // Notifies listeners only when the value differs.
                if (_allowLAN != value)
                {
                    _allowLAN = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
