/*
 * Exposes mobile broadband policy values as properties with change notification. The constructor
 * loads the values through RefreshPolicies, then subscribes that same method to PolicyWatcher's
 * RegistryChanged so later edits update the properties in place. Each setter writes its field and
 * calls OnPropertyChanged only when the new value differs. Listeners therefore hear only about
 * real changes, and a refresh that reads the same values stays silent.
 */
using System.Runtime.CompilerServices;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton holding the mobile broadband policies, reread on each registry change. Everything is
    /// allowed and no profile is imposed until a policy says otherwise.
    /// </summary>
    public class WwanPolicies : PoliciesBase
    {
        /// <summary>
        /// Defaults hold until a different value is assigned. Because setters skip equal values, a
        /// policy that matches its default raises no notification.
        /// </summary>
        private bool _allowMBBChangePreferences = true;
        private bool _allowSIMPINChange = true;
        private bool _allowSMS = true;
        private bool _allowSMSChangePreferences = true;
        private bool _allowSwitchMBBProvider = true;
        private bool _allowWWANActivation = true;
        private bool _caldeRixConnectServiceReminderEnabled = false;
        private int _caldeRixConnectServiceReminderDelaySeconds = 0;
        private int _caldeRixConnectServiceReminderTimerInSeconds = 0;
        private bool _disconnectWwanOnExit = false;
        private string _mBBProfile = string.Empty;
        private bool _useHotSimRegistration = false;

        /// <summary>
        /// RefreshPolicies runs before the subscription, so a registry change during construction
        /// cannot call it on a half-built object. Instance is not yet assigned while this runs, so
        /// no code going through WwanPolicies.Instance has subscribed to notifications yet.
        /// </summary>
        private WwanPolicies()
        {
            RefreshPolicies();
            // The handler is RefreshPolicies itself, so each registry change rereads the values
            // and notifies only for those that differ.
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        public static readonly WwanPolicies Instance = new WwanPolicies();

        /// <summary>
        /// The getter is public but the setter is protected, so values change only through this
        /// class or a derived one.
        /// </summary>
        public bool AllowMBBChangePreferences
        {
            get { return _allowMBBChangePreferences; }
            // NoInlining and NoOptimization keep the setter as its own unoptimized method at run
            // time. Every setter in this class carries the same pair.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                // The comparison and assignment come before the notification, so handlers that
                // read AllowMBBChangePreferences already see the new value.
                if (_allowMBBChangePreferences != value)
                {
                    _allowMBBChangePreferences = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowSIMPINChange
        {
            get { return _allowSIMPINChange; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowSIMPINChange != value)
                {
                    _allowSIMPINChange = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowSMS
        {
            get { return _allowSMS; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowSMS != value)
                {
                    _allowSMS = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowSMSChangePreferences
        {
            get { return _allowSMSChangePreferences; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowSMSChangePreferences != value)
                {
                    _allowSMSChangePreferences = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowSwitchMBBProvider
        {
            get { return _allowSwitchMBBProvider; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowSwitchMBBProvider != value)
                {
                    _allowSwitchMBBProvider = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowWWANActivation
        {
            get { return _allowWWANActivation; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowWWANActivation != value)
                {
                    _allowWWANActivation = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool CaldeRixConnectServiceReminderEnabled
        {
            get { return _caldeRixConnectServiceReminderEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_caldeRixConnectServiceReminderEnabled != value)
                {
                    _caldeRixConnectServiceReminderEnabled = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        /// <summary>
        /// Integer policies use the same pattern: an equal number raises nothing, so refreshing 30
        /// over 30 is silent.
        /// </summary>
        public int CaldeRixConnectServiceReminderDelaySeconds
        {
            get { return _caldeRixConnectServiceReminderDelaySeconds; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_caldeRixConnectServiceReminderDelaySeconds != value)
                {
                    _caldeRixConnectServiceReminderDelaySeconds = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        /// <summary>
        /// A plain int with no range check, so zero or negative values are stored as given.
        /// </summary>
        public int CaldeRixConnectServiceReminderTimerInSeconds
        {
            get { return _caldeRixConnectServiceReminderTimerInSeconds; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_caldeRixConnectServiceReminderTimerInSeconds != value)
                {
                    _caldeRixConnectServiceReminderTimerInSeconds = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool DisconnectWwanOnExit
        {
            get { return _disconnectWwanOnExit; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_disconnectWwanOnExit != value)
                {
                    _disconnectWwanOnExit = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public string MBBProfile
        {
            get { return _mBBProfile; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                // String != compares by content, so re-reading the same profile text is silent,
                // while a change to or from null does notify.
                if (_mBBProfile != value)
                {
                    _mBBProfile = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        /// <summary>
        /// Defaults to false, like DisconnectWwanOnExit and the reminder switch, so these stay off
        /// until a policy turns them on.
        /// </summary>
        public bool UseHotSimRegistration
        {
            get { return _useHotSimRegistration; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_useHotSimRegistration != value)
                {
                    _useHotSimRegistration = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
