/*
 * Keeps one process-wide flag for whether Bluetooth is allowed, loaded by RefreshPolicies at
 * construction and reloaded on each registry change reported by PolicyWatcher.
 */
using System.Runtime.CompilerServices;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Policies
{

    public class BluetoothPolicies : PoliciesBase
    {
        /// <summary>
        /// Starts true, so Bluetooth counts as allowed unless a refresh sets the flag otherwise.
        /// </summary>
        private bool _allowBluetooth = true;

        private BluetoothPolicies()
        {
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        public static readonly BluetoothPolicies Instance = new BluetoothPolicies();

        public bool AllowBluetooth 
        {
            get { return _allowBluetooth; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                // A change notification is raised only when the value actually changes.
                if (_allowBluetooth != value)
                {
                    _allowBluetooth = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
