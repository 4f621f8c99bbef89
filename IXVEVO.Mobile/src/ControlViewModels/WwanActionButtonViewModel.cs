/*
 * Computes the text, visibility, enabled state and tooltip of the mobile broadband action button.
 * Depending on the state, the button offers connect, disconnect, register, activate, configure,
 * PIN, PUK or driver-update actions. Each Update method stores one input. UpdateProviderProfile
 * reduces the profile's data pass bits to two flags, and SetIsRoamingEnabled subscribes to a
 * preference so that its changes also trigger a recompute. Every path ends in UpdateProperties,
 * which rebuilds all bound properties from the stored fields, so inputs may arrive in any order.
 */
using System;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;
using BoolPreference = IXVEVO.Mobile.Preferences.BoolPreference;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class WwanActionButtonViewModel : ButtonViewModel, IControlState, IControlIsRoaming, IPolicyAllowSwitchMbbProvider, IControlProviderProfile, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile, IPolicyAllowWwanActivation, IPreferenceMobileBroadbandIsRoamingEnabled
    {
        private DeviceState _state;
        private bool _isRoaming;
        /// <summary>
        /// True when a CDMA profile has an active data pass that is not provisioned.
        /// UpdateProperties turns it into an Activate action in the Ready state.
        /// </summary>
        private bool _cdmaDataPassActiveButNotProvisioned;
        /// <summary>
        /// True when a GSM profile has an active data pass that is not registered. It turns the
        /// Ready state, the Connected state and several no-service states into a Register action.
        /// </summary>
        private bool _gsmDataPassActiveButNotRegistered;

        /// <summary>
        /// The policy inputs default to allowing, so nothing is blocked for policy reasons until an
        /// update says otherwise.
        /// </summary>
        private bool _allowMbbChangePreferences = true;
        private bool _allowSwitchMbbProvider = true;
        private bool _allowWwanActivation = true;

        
        private string _mbbProfile;

        /// <summary>
        /// Preference whose PropertyChanged event this instance listens to. While it is null,
        /// roaming never disables the Connect action.
        /// </summary>
        private BoolPreference _isRoamingEnabledPreference;

        public WwanActionButtonViewModel()
        {
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        public void UpdateProviderProfile(ProviderProfile providerProfile)
        {
            Global.Log.TraceIn();
            
            // A null profile clears both data pass flags.
            if (providerProfile == null)
            {
                _cdmaDataPassActiveButNotProvisioned = false;
                _gsmDataPassActiveButNotRegistered = false;
            }
            else
            {
                var dataPassActive = (providerProfile.DataPass & DataPassFlags.Active) != 0;
                var dataPassRegistered = (providerProfile.DataPass & DataPassFlags.Registered) != 0;
                var dataPassProvisioned = (providerProfile.DataPass & DataPassFlags.Provisioned) != 0;
                Global.Log.Verbose("DataPass={0}", providerProfile.DataPass);

                // Only the flag for the profile's own network type is rewritten. The other flag
                // keeps its previous value, and so do both flags for any other network type.
                // Example: a GSM profile with Active set and Registered clear gives true; with
                // Registered also set, or with Active clear, it gives false.
                if (providerProfile.Network == NetworkType.Gsm)
                {
                    if (!dataPassActive)
                    {
                        _gsmDataPassActiveButNotRegistered = false;
                    }
                    else if (dataPassRegistered)
                    {
                        _gsmDataPassActiveButNotRegistered = false;
                    }
                    else
                    {
                        _gsmDataPassActiveButNotRegistered = true;
                    }
                }
                else if (providerProfile.Network == NetworkType.Cdma)
                {
                    if (!dataPassActive)
                    {
                        _cdmaDataPassActiveButNotProvisioned = false;
                    }
                    else if (dataPassProvisioned)
                    {
                        _cdmaDataPassActiveButNotProvisioned = false;
                    }
                    else
                    {
                        _cdmaDataPassActiveButNotProvisioned = true;
                    }
                }
            }

            UpdateProperties();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Roaming matters only in the Ready state, and only together with a roaming preference
        /// whose value is false.
        /// </summary>
        public void UpdateIsRoaming(bool isRoaming)
        {
            _isRoaming = isRoaming;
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

        public void UpdateAllowWwanActivation(bool allowWwanActivation)
        {
            _allowWwanActivation = allowWwanActivation;
            UpdateProperties();
        }

        public void UpdateMbbProfile(string mbbProfile)
        {
            _mbbProfile = mbbProfile;
            UpdateProperties();
        }

        /// <summary>
        /// Moves the handler from the old preference to the new one, so only the current preference
        /// triggers recomputes. A null argument just drops the subscription.
        /// </summary>
        public void SetIsRoamingEnabled(BoolPreference isRoamingEnabledPreference)
        {
            // Unsubscribe from events on previous preference, if any
            if (_isRoamingEnabledPreference != null)
            {
                // Any exception while detaching or attaching the handler is swallowed, so the new
                // preference is still stored and the properties are still recomputed.
                try
                {
                    _isRoamingEnabledPreference.PropertyChanged -= IsRoamingEnabledPreferencePropertyChanged;
                }
                catch
                { }
            }

            // Save new preference
            _isRoamingEnabledPreference = isRoamingEnabledPreference;
            
            // Subscribe to events on preference
            if (_isRoamingEnabledPreference != null)
            {
                try
                {
                    _isRoamingEnabledPreference.PropertyChanged += IsRoamingEnabledPreferencePropertyChanged;
                }
                catch
                { }
            }

            UpdateProperties();
        }

        /// <summary>
        /// Recomputes on any property change of the preference, not only on a change of its value.
        /// </summary>
        private void IsRoamingEnabledPreferencePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Default to hidden
            var isVisible = false;
            // Enabled starts true. Policy, roaming and transitional cases switch it off, and
            // hidden states keep it true but invisible.
            var isEnabled = true;

            // Text falls back to the state's own display string for states that set none, such as
            // Connecting.
            var text = Device.CommStateToString(_state);
            string toolTip = null;
            
            switch (_state)
            {
                // In these no-service states, the button appears only for a GSM data pass that
                // still needs registration.
                case DeviceState.SimNetworkReject:
                case DeviceState.NoService:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                case DeviceState.Searching:
                    if (_gsmDataPassActiveButNotRegistered)
                    {
                        isVisible = true;
                        text = Strings.ActionButtonRegister;
                        
                        // Register and Activate are blocked when preference changes are
                        // disallowed, when _mbbProfile is non-empty, or when activation is
                        // disallowed. Each block shows the policy tooltip.
                        if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowWwanActivation )
                        {
                            isEnabled = false;
                            toolTip = Strings.OBRANOPolicyMessage;
                        }
                    }
                    break;

                case DeviceState.PinRequired:
                    text = Strings.ActionButtonEnterPin;
                    isVisible = true;
                    break;

                case DeviceState.PukRequired:
                    text = Strings.ActionButtonEnterPuk;
                    isVisible = true;
                    break;

                case DeviceState.NotActivated:
                    text = Strings.ActionButtonActivate;
                    isVisible = true;
                    if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowWwanActivation)
                    {
                        isEnabled = false;
                        toolTip = Strings.OBRANOPolicyMessage;
                    }
                    break;

                case DeviceState.NoConfiguration:
                    text = Strings.ActionButtonConfigure;
                    isVisible = true;
                    // Configure checks the switch-provider policy instead of the activation
                    // policy.
                    if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowSwitchMbbProvider)
                    {
                        isEnabled = false;
                        toolTip = Strings.OBRANOPolicyMessage;
                    }
                    break;

                // Ready checks, in priority order, pending GSM registration, then pending CDMA
                // provisioning, then roaming; only the first match applies. Without any of them,
                // Connect stays enabled.
                case DeviceState.Ready:
                    text = Strings.ActionButtonConnect;
                    isVisible = true;
                    if (_gsmDataPassActiveButNotRegistered)
                    {
                        text = Strings.ActionButtonRegister;
                        if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowWwanActivation)
                        {
                            isEnabled = false;
                            toolTip = Strings.OBRANOPolicyMessage;
                        }
                    }
                    else if (_cdmaDataPassActiveButNotProvisioned)
                    {
                        text = Strings.ActionButtonActivate;
                        if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowWwanActivation)
                        {
                            isEnabled = false;
                            toolTip = Strings.OBRANOPolicyMessage;
                        }
                    }
                    else if (_isRoaming && _isRoamingEnabledPreference != null && !_isRoamingEnabledPreference.Value)
                    {
                        // Roaming and roaming is disabled
                        if (_isRoamingEnabledPreference.IsOverriddenByPolicy)
                        {
                            // Can't be changed
                            isEnabled = false;
                            // Roaming blocks Connect only when a preference object is set and its
                            // value is false. A policy override shows the policy tooltip instead
                            // of the roaming one.
                            toolTip = Strings.OBRANOPolicyMessage;
                        }
                        else
                        {
                            // Can be changed, although it's unlikely that a connection will be established
                            isEnabled = false;
                            // Example: roaming, with the preference false and not overridden, ends
                            // here as a visible, disabled Connect with the roaming tooltip.
                            toolTip = Strings.ActionButtonTooltipDisabledWhenRoaming;
                        }
                    }
                    break;

                case DeviceState.Connected:
                    isVisible = true;

                    // Register here goes through the same policy checks as in Ready, while
                    // Disconnect is always enabled.
                    if (_gsmDataPassActiveButNotRegistered)
                    {
                        // We're connected, but the data pass is expired, so pretend it's disconnected
                        text = Strings.ActionButtonRegister;
                        if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile) || !_allowWwanActivation)
                        {
                            isEnabled = false;
                            toolTip = Strings.OBRANOPolicyMessage;
                        }
                    }
                    else
                    {
                        text = Strings.ActionButtonDisconnect;
                    }
                    break;

                // Transitions keep the state text and cannot be pressed.
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                    isVisible = true;
                    isEnabled = false;
                    break;

                // Driver update is offered with no policy check.
                case DeviceState.InvalidDriver:
                    text = Strings.ActionButtonUpdateDriver;
                    isVisible = true;
                    break;

                // These states leave the button hidden, with the state text.
                case DeviceState.Unknown:
                case DeviceState.NotPresent:
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                case DeviceState.On:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.DisabledByDeviceManager: 
                case DeviceState.SystemPowerDown:
                case DeviceState.PoweringOff:
                case DeviceState.PoweringOn:
                case DeviceState.Initializing:
                case DeviceState.NoSim:
                case DeviceState.GeneralModuleException:
                case DeviceState.GeneralSimException:
                case DeviceState.FirmwareSwitching:
                case DeviceState.Activation:
                case DeviceState.InternalActivation:
                case DeviceState.OmaDmDeviceConfigure:
                case DeviceState.OmaDmPrlUpdate:
                case DeviceState.OmaDmHandsFreeActivation:
                case DeviceState.SimLocked:
                    break;

                // Unlisted states throw ArgumentException. The stored state remains, so every
                // later update throws as well, until UpdateState stores a listed state.
                default:
                    throw new ArgumentException(string.Format("Invalid device state: {0}", _state));
            }
            IsVisible = isVisible;
            IsEnabled = isEnabled;
            Text = text;
            ToolTip = toolTip;
        }
    }
}
