/*
 * Holds the application-wide policy values as properties of one shared instance. The field
 * initializers give the defaults. The constructor's first RefreshPolicies records those defaults
 * as fallbacks in PoliciesBase and then sets each property from the policy store. Subscribing to
 * PolicyWatcher repeats that read on every registry change. Each setter stores a new value and
 * raises a change notification only when it differs from the current one.
 */
using System.Runtime.CompilerServices;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Policies
{

    /// <summary>
    /// Singleton holding the application-wide policies, reread on each registry change. Everything is
    /// allowed, and logging goes to a file, until a policy says otherwise.
    /// </summary>
    public class GeneralPolicies : PoliciesBase
    {
        /// <summary>
        /// These initial values are what the first refresh records, so a policy missing from the
        /// registry brings its property back to them.
        /// </summary>
        private bool _allowAppGUI = true;
        private bool _allowAppUsageCollection = true;
        private bool _allowDesktopNotifications = true;
        private bool _allowLocationProfiles = true;
        /// <summary>
        /// Kept as text; a registry value for it is converted with Convert.ToString, so a DWORD
        /// would arrive as its digits.
        /// </summary>
        private string _loggingType = KnownLoggingType.File.ToString();
        private bool _powerMode = false;

        private GeneralPolicies()
        {
            // Refreshing before subscribing means the defaults are captured from the field
            // initializers before any store value can replace them.
            RefreshPolicies();
            PolicyWatcher.Instance.RegistryChanged += RefreshPolicies;
        }

        public static readonly GeneralPolicies Instance = new GeneralPolicies();

        public bool AllowAppGUI
        {
            get { return _allowAppGUI; }
            // Kept from inlining so that PropertyName's caller frame is this setter, whose name
            // set_AllowAppGUI yields AllowAppGUI.
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                // An unchanged value from a refresh raises no notification.
                if (_allowAppGUI != value)
                {
                    _allowAppGUI = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowAppUsageCollection
        {
            get { return _allowAppUsageCollection; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowAppUsageCollection != value)
                {
                    _allowAppUsageCollection = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowDesktopNotifications
        {
            get { return _allowDesktopNotifications; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowDesktopNotifications != value)
                {
                    _allowDesktopNotifications = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public bool AllowLocationProfiles
        {
            get { return _allowLocationProfiles; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_allowLocationProfiles != value)
                {
                    _allowLocationProfiles = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        public string LoggingType
        {
            get { return _loggingType; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_loggingType != value)
                {
                    _loggingType = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        /// <summary>
        /// Off by default, unlike the other policies here.
        /// </summary>
        public bool PowerMode
        {
            get { return _powerMode; }
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            protected set
            {
                if (_powerMode != value)
                {
                    _powerMode = value;
                    OnPropertyChanged(PropertyName);
                }
            }
        }
    }
}
