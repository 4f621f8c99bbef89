using System;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Policies
{
    /// <summary>
    /// The process-wide policy store: reads and writes through <see cref="Policy"/> and raises
    /// RegistryChanged, after reopening its keys, whenever either policy key changes.
    /// </summary>
    public class PolicyWatcher : Policy
    {
        public static readonly PolicyWatcher Instance = new PolicyWatcher();

        private readonly RegistryWatcher _machineWatcher;
        private readonly RegistryWatcher _userWatcher;

        public event RegistryWatcher.RegistryChangedEventHandler RegistryChanged = delegate
        {
        };

        private PolicyWatcher()
            : base(Properties.Resources.Policies)
        {
            _machineWatcher = new RegistryWatcher(RegistryRoots.HKEY_LOCAL_MACHINE, _machineKeyName);
            _userWatcher = new RegistryWatcher(RegistryRoots.HKEY_CURRENT_USER, _userKeyName);
            _machineWatcher.RegistryChanged += OnRegistryChanged;
            _userWatcher.RegistryChanged += OnRegistryChanged;

            // The change notification is a Windows API; elsewhere the values are still read on
            // each refresh.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                _machineWatcher.Start();
                _userWatcher.Start();
            }
        }

        private void OnRegistryChanged()
        {
            Refresh();
            RegistryChanged();
        }
    }
}
