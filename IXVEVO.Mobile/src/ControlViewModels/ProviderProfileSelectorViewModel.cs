/*
 * Decides whether the provider-profile selector is shown and can be used. It works from the device
 * state, the radio technology, the current profile's carrier options and three policy inputs. Each
 * Update method, and each change to the profile collection, stores its input and then re-runs
 * UpdateProperties. UpdateProperties rebuilds IsEnabled, IsVisible and ToolTip from all stored
 * values at once, so the updates may arrive in any order.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using IXVEVO.Mobile.Devices;
using static IXVEVO.Mobile.Devices.Wwan;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class ProviderProfileSelectorViewModel : SelectorViewModel, IControlState, IControlTechnology, IPolicyAllowMbbChangePreferences, IPolicyAllowSwitchMbbProvider, IPolicyMbbProfile
    {
        /// <summary>
        /// Last values pushed in by the Update methods; UpdateProperties rebuilds the bound
        /// properties from these fields plus ItemsSource.
        /// </summary>
        private DeviceState _state;
        private TechnologyType _technology;
        private bool _isAutomaticProfileSelectionEnabled;
        private bool _manualNetworkSelectionDisabled;

        /// <summary>
        /// The policy inputs start as allowing, so nothing is blocked for policy reasons until a
        /// policy update says otherwise.
        /// </summary>
        private bool _allowMbbChangePreferences = true;
        private bool _allowSwitchMbbProvider = true;
        private string _mbbProfile;

        /// <summary>
        /// Returns the selected profile object itself rather than a value taken from it.
        /// </summary>
        public override object SelectedValue
        {
            get { return SelectedItem; }
        }
        
        public ProviderProfileSelectorViewModel(ObservableCollection<ProviderProfile> profileList)
        {
            ItemsSource = profileList;

            // Listen to collection changes
            var list = profileList;
            // The subscription re-evaluates the selector whenever profiles are added or removed. A
            // null list is accepted and only makes UpdateProperties treat the selector as
            // disabled.
            if (list != null)
            {
                list.CollectionChanged += ProfileListCollectionChanged;
            }

            // Runs once so the bound properties reflect the field defaults before any update
            // arrives.
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        public void UpdateCurrentProviderProfile(ProviderProfile currentProviderProfile)
        {
            Global.Log.TraceIn();

            if (currentProviderProfile != null)
            {
                // Both flags come straight from the current profile's carrier option bits, and
                // either one hides the selector later in UpdateProperties. A null profile clears
                // both flags.
                _isAutomaticProfileSelectionEnabled = (currentProviderProfile.CarrierOptions & CarrierOptionsFlags.AutomaticProfileSelectionEnabled) != 0;
                _manualNetworkSelectionDisabled = (currentProviderProfile.CarrierOptions & CarrierOptionsFlags.ManualNetworkSelectionDisabled) != 0;
            }
            else
            {
                _isAutomaticProfileSelectionEnabled = false;
                _manualNetworkSelectionDisabled = false;
            }

            SelectedItem = currentProviderProfile;
            UpdateProperties();

            Global.Log.TraceOut();
        }

        public void UpdateTechnology(TechnologyType technology)
        {
            _technology = technology;
            UpdateProperties();
        }

        public void UpdateAllowMbbChangePreferences(bool allowMbbChangePreferences)
        {
            _allowMbbChangePreferences = allowMbbChangePreferences;
            UpdateProperties();
        }

        public void UpdateAllowSwitchMbbProvider(bool allowSwitchMbbProvider)
        {
            _allowSwitchMbbProvider = allowSwitchMbbProvider;
            UpdateProperties();
        }

        public void UpdateMbbProfile(string mbbProfile)
        {
            _mbbProfile = mbbProfile;
            UpdateProperties();
        }

        /// <summary>
        /// Re-runs the same evaluation on any kind of collection change; the handler is attached in
        /// the constructor.
        /// </summary>
        private void ProfileListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Global.Log.TraceIn();
            UpdateProperties();
            Global.Log.TraceOut();
        }

        private void UpdateProperties()
        {
            Global.Log.TraceIn();

            // Default to disabled and hidden
            var isEnabled = false;
            // States not listed in the switch below keep these defaults and leave the selector
            // hidden and disabled.
            var isVisible = false;
            string toolTip = null;

            // Determine based on the current device state
            switch (_state)
            {
                case DeviceState.NoSim:
                case DeviceState.PinRequired:
                case DeviceState.PukRequired:
                case DeviceState.SimLocked:
                    // No network registration
                    break;

                // States where the SIM is usable and no data session is active, so the selector is
                // both shown and usable.
                case DeviceState.Searching:
                case DeviceState.Ready:
                case DeviceState.NoConfiguration:
                case DeviceState.SimNetworkReject:
                case DeviceState.NoService:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                    isVisible = true;
                    isEnabled = true;
                    break;

                // During a session the selector stays visible, but isEnabled stays false so it
                // cannot be changed.
                case DeviceState.Connected:
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                    // Show as disabled
                    isVisible = true;
                    break;
            }

            // These blocking checks run in order, and only the first match applies. Each policy
            // block sets the policy tooltip, while a null ItemsSource disables without a tooltip.
            // Example: state Ready with a non-empty _mbbProfile gives a visible, disabled selector
            // with the policy message.
            if (ItemsSource == null)
            {
                isEnabled = false;
            }
            else if (!_allowMbbChangePreferences)
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }
            else if (!_allowSwitchMbbProvider)
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }
            else if (!string.IsNullOrEmpty(_mbbProfile))
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            // The technology and carrier checks come last and override everything above, hiding
            // the selector even when a policy tooltip was set. Only GSM can show it at all.
            if (_technology != TechnologyType.Gsm)
            {
                isVisible = false;
                isEnabled = false;
            }
            else if (_isAutomaticProfileSelectionEnabled || _manualNetworkSelectionDisabled)
            {
                isVisible = false;
                isEnabled = false;
            }

            IsEnabled = isEnabled;
            IsVisible = isVisible;
            ToolTip = toolTip;

            Global.Log.TraceOut();
        }
    }
}
