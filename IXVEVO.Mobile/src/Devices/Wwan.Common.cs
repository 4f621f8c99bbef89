/*
 * Keeps the WWAN device's displayed properties in step with the state the device reports. State
 * notifications are marshalled onto the UI thread, where PinRequired may be remapped to
 * PukRequired or SimLocked. ProcessState then picks which groups of values to re-read from the
 * wwan object: provider, network, features, module and DNS. Each device read sits in its own try
 * block, so one failing read falls back to an empty or unknown value without stopping the others.
 * UpdateProperties then derives the user-facing values and enable flags from the state. It narrows
 * them by technology, carrier profile, registry policies and module type before publishing them.
 * Signal strength, operator name and IP address changes take shorter paths that update one cached
 * value.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using IXVEVO.Mobile.Helper;


namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// This class provides an interface to the WWAN device.
    /// </summary>
    public partial class Wwan : PowerDevice, IConnection, ISignal, IDisposable
    {
        #region Provider Properties

        /// <summary>
        /// Re-reads provider name, technology, IMSI and default SMS center from the device, then
        /// reloads the stored connection settings. Each read has its own catch, so a failure in one
        /// still lets the later reads and the settings reload run.
        /// </summary>
        private void UpdateProviderProperties()
        {
            Global.Log.TraceIn();
            Global.Log.Verbose("Updating provider properties:");
            try
            {
                // State is read once into a local so both comparisons see the same value; with no
                // SIM or no configuration the name is blanked instead of asking the device.
                DeviceState state = State;
                if (state == DeviceState.NoSim || state == DeviceState.NoConfiguration)
                {
                    ProviderName = string.Empty;
                }
                else
                {
                    ProviderName = wwan.ProviderName;
                }
                Global.Log.Verbose("Provider name: " + ProviderName);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Wwan.ProviderName: " + ex.Message);
                // The exception is passed to HandleBadDeviceError before the fallback value is
                // assigned; the same log, hand-off and fallback pattern recurs for each read
                // below.
                DeviceException.HandleBadDeviceError(ex);
                ProviderName = string.Empty;
            }
            try
            {
                // The device's raw technology code is cast straight to TechnologyType;
                // UpdateNetworkProperties and UpdateSignalStrength later branch on this value.
                Technology = (TechnologyType)wwan.TechnologyType;
                Global.Log.Verbose("Technology: " + Technology);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Wwan.Technology: " + ex.Message);
                DeviceException.HandleBadDeviceError(ex);
                Technology = TechnologyType.Unknown;
            }
            try
            {
                // IMSI is requested only when the SIM can be reached; otherwise it is cleared
                // rather than left at an older value.
                if (CanCommunicateWithSim)
                {
                    Imsi = wwan.Imsi;
                }
                else
                {
                    Imsi = string.Empty;
                }
                Global.Log.Verbose("Imsi: " + Imsi);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Wwan.Imsi: " + ex.Message);
                DeviceException.HandleBadDeviceError(ex);
                Imsi = string.Empty;
            }
            try
            {
                // Unlike IMSI, DefaultSmsCenter keeps its previous value when the SIM cannot be
                // reached; it is cleared only when the read throws.
                if (CanCommunicateWithSim)
                {
                    DefaultSmsCenter = wwan.DefaultSmsCenter;
                    Global.Log.Verbose("Default SMS Center: " + DefaultSmsCenter);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("Wwan.DefaultSmsCenter: " + ex.Message);
                DeviceException.HandleBadDeviceError(ex);
                DefaultSmsCenter = string.Empty;
            }
            // Must run after DefaultSmsCenter is read, because UpdateConnectionSettings falls back
            // to it when the stored SMS center is empty.
            UpdateConnectionSettings();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Returns null when the state is NoSim or NoConfiguration, when reading the device's
        /// settings string throws, or when that string is empty; only a non-empty string is parsed
        /// into ConnectionSettings.
        /// </summary>
        private ConnectionSettings LoadConnectionSettings()
        {
            ConnectionSettings cs = null;
            string s = string.Empty;
            switch (State)
            {
                case DeviceState.NoSim:
                case DeviceState.NoConfiguration:
                    break;
                default:
                    try
                    {
                        s = wwan.ConnectionSettings;
                    }
                    catch (Exception ex)
                    {
                        Global.Log.Error(ex.Message);
                        DeviceException.HandleBadDeviceError(ex);
                    }
                    break;
            }
            Global.Log.Verbose("Load Wwan:ConnectionSettings: " + s);
            if (!string.IsNullOrEmpty(s))
            {
                cs = new ConnectionSettings(s);
                Global.Log.Information("Loaded connection settings: [Profile:" + cs.ProviderProfile.ToString() +
                    "][SmsCenter:" + cs.SmsCenter +
                    "][NetworkPreference:" + cs.NetworkPreference +
                    "][NetworkSelection:" + (cs.NetworkSelection == null ? "Automatic" : cs.NetworkSelection.Name) +
                    "][AutoConnect:" + cs.AutoConnect + "]");
            }
            return cs;
        }

        /// <summary>
        /// Copies the loaded settings into the live properties; when LoadConnectionSettings returns
        /// null, each of them keeps its previous value rather than being reset.
        /// </summary>
        private void UpdateConnectionSettings()
        {
            ConnectionSettings cs = LoadConnectionSettings();
            if (cs != null)
            {
                ProviderProfile = cs.ProviderProfile;
                // A stored empty or null SMS center falls back to the device default; a stored
                // non-empty value wins even when it differs from DefaultSmsCenter.
                SmsCenter = (string.IsNullOrEmpty(cs.SmsCenter) ? DefaultSmsCenter : cs.SmsCenter);
                NetworkPreferenceClass = cs.NetworkPreference;
                NetworkSelection = cs.NetworkSelection;
            }
        }

        #endregion

        #region Network Properties

        /// <summary>
        /// Re-reads PLMN, operator name, signal strength, data and bearer class, roaming and IP
        /// address into cached fields; nothing runs when wwan is null. PLMN comes first because
        /// UpdateOperatorName falls back to a lookup by GsmPlmn.
        /// </summary>
        private void UpdateNetworkProperties()
        {
            Global.Log.TraceIn();
            Global.Log.Verbose("Updating network properties:");
            if (wwan != null)
            {
                try
                {
                    // Only GSM gets a PLMN here; any other technology clears it, which also turns
                    // off the operator-name fallback in UpdateOperatorName.
                    if (Technology == TechnologyType.Gsm)
                    {
                        GsmPlmn = wwan.Plmn;
                    }
                    else
                    {
                        GsmPlmn = null;
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Wwan.Plmn:" + ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    GsmPlmn = null;
                }
                try
                {
                    UpdateOperatorName(wwan.OperatorName);
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Wwan.UpdateOperatorName:" + ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }
                try
                {
                    // UpdateSignalStrength picks its threshold row from internalBearerClass, which
                    // at this point still holds the value it had before UpdateBearerClass is
                    // called below.
                    UpdateSignalStrength(wwan.SignalStrength);
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Wwan.UpdateSignalStrength:" + ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }
                try
                {
                    // One mapped data class feeds both UpdateDataClass and UpdateBearerClass, each
                    // in its own try so a failure in one still lets the other run; the outer catch
                    // only covers reading and mapping the raw value.
                    DataClassType dataClass = FixDataClass(wwan.DataClass);
                    try
                    {
                        UpdateDataClass(dataClass);
                    }
                    catch (Exception ex)
                    {
                        Global.Log.Error("Wwan.UpdateDataClass: " + ex.Message);
                        DeviceException.HandleBadDeviceError(ex);
                    }
                    try
                    {
                        UpdateBearerClass(dataClass);
                    }
                    catch (Exception ex)
                    {
                        Global.Log.Error("Wwan.UpdateBearerClass: " + ex.Message);
                        DeviceException.HandleBadDeviceError(ex);
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Wwan.FixDataClass: " + ex.Message);
                }
                try
                {
                    UpdateRoaming(wwan.IsRoaming);
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Wwan.UpdateRoaming:" + ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }
                try
                {
                    // The IP address is cleared first and read only while Connected, so any other
                    // state, or a failed read, leaves it empty.
                    internalIpAddress = string.Empty;
                    if (State == DeviceState.Connected)
                    {
                        internalIpAddress = wwan.IpAddress;
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }
            }
            Global.Log.TraceOut();
        }
        #endregion

        #region Module Properties

        /// <summary>
        /// Builds every user-facing value and enable flag from the current State and the cached
        /// internal fields, then assigns them to the public properties together at the end. Called
        /// after state, IP address and operator name changes.
        /// </summary>
        public void UpdateProperties()
        {
            Global.Log.TraceIn();
            // Defaults for states that don't override them: empty strings, not-applicable signal
            // text, no roaming, no tool tips, and the current state descriptions.
            string ipAddress = string.Empty;
            string operatorName = string.Empty;
            string stateDescription = StateDescription;
            string shortStateDescription = ShortStateDescription;
            bool isRoaming = false;
            string dataClass = string.Empty;
            string bearerClass = string.Empty;
            string signalStrengthDbm = Resource.Properties.Strings.SignalStrengthNotApplicable;
            bool isChangeProviderEnabled = false;
            bool isNetworkSelectionEnabled = false;
            bool isPinSettingsEnabled = false;
            bool AllowSMSChangePreferences = false;
            string AllowChangeProviderPolicyToolTipText = null;
            string AllowSMSChangePreferencesPolicyToolTipText = null;
            string AllowMBBChangePreferencesPolicyToolTipText=null;

            // Each case sets only what it adds and then jumps to the shared NotPresent block. That
            // block applies the technology, profile, policy and module restrictions and publishes
            // the results. Every enabled flag starts false, so any state not listed in this switch
            // throws instead of silently disabling everything. DisabledByMobilityCenter,
            // DisabledByLanWanSwitching and Disconnected are listed with the NotPresent block, so
            // every flag stays false for them.
            switch (State)
            {
                // Error, SIM and PIN states show no network data; they differ only in which
                // settings controls they enable before the shared restrictions run.
                case DeviceState.Unknown:
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.NoSim:
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.GeneralSimException:
                    isChangeProviderEnabled = true;
                    isPinSettingsEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                    isChangeProviderEnabled = true;
                    isPinSettingsEnabled = true;
                    isNetworkSelectionEnabled = true;
                    AllowSMSChangePreferences = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.GeneralModuleException:
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.PinRequired:
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.SimLocked:
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.PukRequired:
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.NotActivated:
                    // NotActivated shows operator, data class, bearer class and signal strength
                    // but leaves roaming false, and it enables only change provider.
                    operatorName = internalOperatorName;
                    dataClass = internalDataClass;
                    bearerClass = internalBearerClass;
                    signalStrengthDbm = SignalStrengthDbm;
                    isChangeProviderEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.NoConfiguration:
                    isChangeProviderEnabled = true;
                    isPinSettingsEnabled = true;
                    goto case DeviceState.NotPresent;
                case DeviceState.Searching:
                case DeviceState.NoService:
                    isChangeProviderEnabled = true;
                    isNetworkSelectionEnabled = true;
                    isPinSettingsEnabled = true;
                    AllowSMSChangePreferences = true;
                    goto case DeviceState.NotPresent;
                // Ready shows all network data except the IP address and enables every settings
                // control before the shared restrictions.
                case DeviceState.Ready:
                    operatorName = internalOperatorName;
                    isRoaming = internalIsRoaming;
                    dataClass = internalDataClass;
                    bearerClass = internalBearerClass;
                    signalStrengthDbm = SignalStrengthDbm;
                    isChangeProviderEnabled = true;
                    isNetworkSelectionEnabled = true;
                    isPinSettingsEnabled = true;
                    AllowSMSChangePreferences = true;
                    
                    // With data pass active but not provisioned, the descriptions become those of
                    // NotActivated while the data and flags stay those of Ready.
                    if (DataPassActiveButNotProvisioned)
                    {
                        stateDescription = CommStateToString(DeviceState.NotActivated);
                        shortStateDescription = DeviceStateToShortString(DeviceState.NotActivated);
                    }
                    else
                    {
                        stateDescription = CommStateToString(DeviceState.Ready);
                        shortStateDescription = DeviceStateToShortString(DeviceState.Ready);
                    }
                    goto case DeviceState.NotPresent;
                // Connected and the two transition states below show live network data but enable
                // no settings control; only Connected also shows the IP address.
                case DeviceState.Connected:
                    ipAddress = internalIpAddress;
                    operatorName = internalOperatorName;
                    isRoaming = internalIsRoaming;
                    dataClass = internalDataClass;
                    bearerClass = internalBearerClass;
                    signalStrengthDbm = SignalStrengthDbm;
                    goto case DeviceState.NotPresent;
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                    operatorName = internalOperatorName;
                    isRoaming = internalIsRoaming;
                    dataClass = internalDataClass;
                    bearerClass = internalBearerClass;
                    signalStrengthDbm = SignalStrengthDbm;
                    goto case DeviceState.NotPresent;
                case DeviceState.NotPresent:
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                case DeviceState.On:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.DisabledByMobilityCenter:
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.Disconnected:
                case DeviceState.SystemPowerDown:
                case DeviceState.InvalidDriver:
                case DeviceState.PoweringOff:
                case DeviceState.PoweringOn:
                case DeviceState.Initializing:
                case DeviceState.FirmwareSwitching:
                case DeviceState.Activation:
                case DeviceState.InternalActivation:
                case DeviceState.OmaDmDeviceConfigure:
                case DeviceState.OmaDmPrlUpdate:
                case DeviceState.OmaDmHandsFreeActivation:
                    // CDMA never offers PIN settings, whatever the case above enabled.
                    if (isPinSettingsEnabled &&
                        Technology == TechnologyType.Cdma)
                    {
                        isPinSettingsEnabled = false;
                    }

                    // A provider profile carrying ManualNetworkSelectionDisabled turns selection
                    // off. When selection was already off on leaving the switch, any scan in
                    // progress is flagged as stopped. Turning it off here or through policy below
                    // leaves that flag as it was.
                    if (isNetworkSelectionEnabled)
                    {
                        if (ProviderProfile != null &&
                            (ProviderProfile.CarrierOptions & ProviderProfiles.CarrierOptionsFlags.ManualNetworkSelectionDisabled) != 0)
                        {
                            isNetworkSelectionEnabled = false;
                        }
                    }
                    else if (NetworkSelectionScanning)
                    {
                        NetworkSelectionScanning = false;
                    }
                    // If either of the two policies disallows changes, the MBB preferences controls
                    // and the MBB tab are disabled, so a single tool tip is issued.
                    if(Policies.WwanPolicies.Instance.AllowMBBChangePreferences.Equals(false) || 
                        !string.IsNullOrEmpty(Policies.WwanPolicies.Instance.MBBProfile)) 
                    {
                        isChangeProviderEnabled = false;
                        AllowChangeProviderPolicyToolTipText = Resource.Properties.Strings.OBRANOPolicyMessage;
                        //Need to disable Mobile Broadband Preferences in policy
                        isNetworkSelectionEnabled = false;
                        isPinSettingsEnabled = false;
                        AllowMBBChangePreferencesPolicyToolTipText = Resource.Properties.Strings.OBRANOPolicyMessage;
                        Global.Log.Verbose("HKLM Policy AllowMBBChangePreferences is false hence MBB Preferences controls are disabled");
                    }
                    else 
                    {
                        // With MBB preferences allowed, AllowSwitchMBBProvider false disables only
                        // the change provider button and sets its tool tip; network selection and
                        // PIN settings keep their values.
                        if (Policies.WwanPolicies.Instance.AllowSwitchMBBProvider.Equals(false))
                        {
                            isChangeProviderEnabled = false;
                            AllowChangeProviderPolicyToolTipText = Resource.Properties.Strings.OBRANOPolicyMessage;
                            Global.Log.Verbose("HKLM AllowSwitchMBBProvider is false, hence Change Provider button is disabled");
                        }
                    }
                    // SMS preference changes are turned off when either SMS policy is false; their
                    // tool tip is set only in that case and stays null otherwise.
                    if (Policies.WwanPolicies.Instance.AllowSMSChangePreferences.Equals(false) ||
                        Policies.WwanPolicies.Instance.AllowSMS.Equals(false))
                    {
                        AllowSMSChangePreferences = false;
                        AllowSMSChangePreferencesPolicyToolTipText = Resource.Properties.Strings.OBRANOPolicyMessage;
                        Global.Log.Verbose("HKLM AllowSMSChangePreferences is false, hence SMS Preferences cannot be changed ");
                    }
                    // For each listed module type, change provider is disabled regardless of
                    // policy and without setting a tool tip.
                    if ((Module == ModuleType.GobiLTE)   ||(Module == ModuleType.GobiLTE_VZW)||
                        (Module == ModuleType.HWME906E)  || (Module == ModuleType.Gobi5000)  ||   
                        (Module == ModuleType.NA_1_S3)||  (Module == ModuleType.WW_1_S3))    
                    {
                        isChangeProviderEnabled = false;
                        Global.Log.Verbose("The module detected is LTE module. Hence disabling the Change Provider option ");
                    }

                    // Called on each pass through the shared block, just before the public values
                    // are assigned.
                    UpdateIsDataPassSupportedOnPlatform();

                    IpAddress = ipAddress;
                    OperatorName = operatorName;
                    IsRoaming = isRoaming;
                    StateDescription = stateDescription;
                    ShortStateDescription = shortStateDescription;
                    DataClass = dataClass;
                    BearerClass = bearerClass;
                    SignalStrengthDbm = signalStrengthDbm;
                    IsChangeProviderEnabled = isChangeProviderEnabled;
                    // These locals share names with the properties, so this. is needed to assign
                    // the property rather than the local to itself.
                    this.AllowChangeProviderPolicyToolTipText = AllowChangeProviderPolicyToolTipText;
                    IsNetworkSelectionEnabled = isNetworkSelectionEnabled;
                    IsPinSettingsEnabled = isPinSettingsEnabled;
                    this.AllowSMSChangePreferences = AllowSMSChangePreferences;
                    this.AllowSMSChangePreferencesPolicyToolTipText = AllowSMSChangePreferencesPolicyToolTipText;
                    this.AllowMBBChangePreferencesPolicyToolTipText = AllowMBBChangePreferencesPolicyToolTipText;
                    Global.Log.TraceOut();
                    break;
                // Any state not listed above throws ArgumentException and nothing is published;
                // TraceOut is then skipped.
                default:
                    throw new ArgumentException(string.Format("Invalid device state: {0}", State));
            }
        }

        /// <summary>
        /// This function is used to modify the current state of the device. When the device
        /// reports that a PIN is required, the PIN state of the module is queried: an unblock
        /// request turns the state into PUK required and an unknown PIN state turns it into
        /// SIM locked. Any other state is left unchanged.
        /// </summary>
        /// <param name="oldState">Current state of the device.</param>
        /// <returns>Modified device state.</returns>
        private DeviceState ModifyState(DeviceState oldState)
        {
            // Example: PinRequired with a PIN state of Unblock returns PukRequired, while Ready is
            // returned unchanged without querying the device.
            DeviceState newState = oldState;

            if (oldState == DeviceState.PinRequired)
            {
                uint nbAttempts = 0;
                // Defaults to Unknown so that, together with the reset in the catch, a failed
                // GetPinState query maps to SimLocked.
                uint pinState = (uint)PinState.Unknown;
                uint lockState = 0;

                try
                {
                    wwan.GetPinState(out nbAttempts, out pinState, out lockState);
                }
                catch (Exception ex)
                {
                    Global.Log.Error("wwan.GetPinState failed: " + ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    // Reset after a failure, whatever the call wrote to pinState before throwing.
                    pinState = (uint)PinState.Unknown;
                }

                switch ((PinState)pinState)
                {
                    case PinState.Unblock:
                        {
                            newState = DeviceState.PukRequired;
                        }
                        break;
                    case PinState.Unknown:
                        {
                            newState = DeviceState.SimLocked;
                        }
                        break;
                    default:
                        break;
                }
            }
            return newState;
        }

        /// <summary>
        /// Call this to process state change. This will fire any necessary events,
        /// take necessary action, etc.
        /// </summary>
        /// <param name="oldState"></param>
        /// <param name="newState"></param>
        private void ProcessState(DeviceState oldState, DeviceState newState)
        {
            Global.Log.Verbose("Old state: " + oldState + "  New state: " + newState);

            // Runs first so that values read below are current: for a move to Ready it refreshes
            // Technology before the ChangeProfile check reads it.
            UpdatePropertiesBasedOnState(oldState, newState);

            HandleTimerBasedOnNewState(newState);

            // The new state is checked against the pending power-off only while one was requested
            // after disconnecting.
            if (powerOffAfterDisconnect)
            {
                AdjustPowerOffAfterDisconnectFlag(newState);
            }

            // A GSM connection attempt that goes from Connecting back to Ready while a custom
            // provider profile is in use prompts the user to change profile.
            if (oldState == DeviceState.Connecting &&
                newState == DeviceState.Ready &&
                Technology == TechnologyType.Gsm &&
                _providerProfile != null &&
                _providerProfile.CustomProfile)
            {
                FireUiPrompt(UiPromptType.ChangeProfile);
            }

            ProcessStateDataPass(oldState, newState);
        }

        /// <summary>
        /// Adjust powerOffAfterDisconnect flag based on new state
        /// </summary>
        /// <param name="newState">new State</param>
        private void AdjustPowerOffAfterDisconnectFlag(DeviceState newState)
        {
            DeviceState state = newState;

            // Ready means the disconnect finished: the flag is cleared before PowerOff, so a later
            // ProcessState call won't power off again. Disconnecting keeps waiting; any other
            // state drops the request without powering off.
            switch (state)
            {
                case DeviceState.Ready:
                    powerOffAfterDisconnect = false;
                    PowerOff();
                    break;
                case DeviceState.Disconnecting:
                    break;
                default:
                    powerOffAfterDisconnect = false;
                    break;
            }

        }

        /// <summary>
        /// Handle internal timer based on the new state
        /// </summary>
        /// <param name="newState">new State</param>
        private void HandleTimerBasedOnNewState(DeviceState newState)
        {
            // Runs on every processed state change, so the connection timer runs only while
            // Connected; for example, Connected to Disconnecting stops it.
            if (newState == DeviceState.Connected)
            {
                StartConnectionTimer();
            }
            else
            {
                StopConnectionTimer();
            }
        }

        /// <summary>
        /// The properties base on states are callback (commstate has been seen before). 
        /// </summary>
        /// <param name="oldState">Current state of the device.</param>
        /// <param name="newState">New state of the device.</param>
        private void UpdatePropertiesBasedOnState(DeviceState oldState, DeviceState newState)
        {
            // Each flag selects one refresh group. The first switch sets them from the state being
            // left and the second adjusts them from the state being entered, its false values
            // overriding the first. Example: Initializing to PinRequired sets all four groups,
            // then clears provider, network and features, so only UpdateModule runs.
            bool providerProperties = false;
            bool networkProperties = false;
            bool capabilities = false;
            bool module = false;
            bool dnsSettings = false;

            //
            // Call provider properties update on certain states
            //
            switch (oldState)
            {
                case DeviceState.Unknown:
                case DeviceState.Disabled:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.Initializing:
                    providerProperties = true;
                    networkProperties = true;
                    capabilities = true;
                    module = true;
                    break;
                default:
                    break;
            }

            // Cases that only break, such as Connecting or Disconnected, keep whatever the
            // old-state switch chose.
            switch (newState)
            {
                case DeviceState.NotActivated:
                case DeviceState.Ready:
                    providerProperties = true;
                    networkProperties = true;
                    capabilities = true;
                    break;
                // Entering Connected refreshes network values and features and applies DNS
                // settings, but leaves provider properties alone.
                case DeviceState.Connected:
                    networkProperties = true;
                    capabilities = true;
                    dnsSettings = true;
                    break;
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                    providerProperties = true;
                    capabilities = true;
                    networkProperties = false;
                    break;
                case DeviceState.NoSim:
                    networkProperties = false;
                    break;
                case DeviceState.Searching:
                case DeviceState.NoService:
                    networkProperties = false;
                    break;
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
                case DeviceState.DisabledByMobilityCenter:
                case DeviceState.SystemPowerDown:
                case DeviceState.InvalidDriver:
                case DeviceState.PoweringOff:
                case DeviceState.PoweringOn:
                case DeviceState.Initializing:
                case DeviceState.PinRequired:
                case DeviceState.PukRequired:
                case DeviceState.GeneralModuleException:
                case DeviceState.FirmwareSwitching:
                case DeviceState.Activation:
                case DeviceState.InternalActivation:
                case DeviceState.OmaDmDeviceConfigure:
                case DeviceState.OmaDmPrlUpdate:
                case DeviceState.OmaDmHandsFreeActivation:
                case DeviceState.SimLocked:
                    providerProperties = false;
                    networkProperties = false;
                    capabilities = false;
                    break;
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.Disconnected:
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                case DeviceState.NoConfiguration:
                case DeviceState.GeneralSimException:
                    break;
            }

            // Provider properties run before network properties because UpdateNetworkProperties
            // branches on the Technology value read here.
            if (providerProperties)
            {
                UpdateProviderProperties();
            }

            // The automatic-configuration prompt fires only on leaving Initializing for a state
            // that still refreshes provider properties, such as Ready or NotActivated.
            if (oldState == DeviceState.Initializing)
            {
                if ((providerProperties) && (ProfileAutomaticallyConfigured))
                {
                    FireUiPrompt(UiPromptType.ProfileAutomaticallyConfigured);
                }
            }

            if (networkProperties)
            {
                UpdateNetworkProperties();
            }

            if (capabilities)
            {
                UpdateGetFeatures();
            }

            if (module)
            {
                UpdateModule(newState);
            }

            if (dnsSettings)
            {
                // If DNS settings cannot be applied after connecting, the connection is dropped.
                if (!UpdateDnsSettings())
                {
                    Disconnect();
                }
            }

            // Always republishes, even when no group was refreshed, so the descriptions and flags
            // follow the new state.
            UpdateProperties();
        }

        /// <summary>
        /// Handles device state notifications. All state work runs in the delegate passed to
        /// UiThreadTryInvoke, so the old state is whatever State holds when the delegate runs.
        /// </summary>
        private void InternalStateChanged(uint newState)
        {
            Global.Log.TraceIn("newState={0}", newState);
            Global.Log.Information("Device: {0}, State changed: {1}", Name, (DeviceState)newState);
            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                DeviceState oldState = State;
                // The stored state is the remapped one; if it equals the current state nothing is
                // processed or fired, e.g. PinRequired remapped to SimLocked while already
                // SimLocked.
                State = ModifyState((DeviceState)newState);
                if (oldState != State)
                {
                    // Properties are refreshed before FireStateChanges so listeners see values
                    // matching the new state; the state prompt comes last.
                    ProcessState(oldState, State);

                    FireStateChanges();

                    HandleFireUiPromptOnState();
                }
            });

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Force State. Internal For Testing Purpose
        /// </summary>
        /// <param name="newState"></param>
        internal void ForceState(DeviceState newState)
        {
            Global.Log.TraceIn();
            // Forced states take the same path, so forcing PinRequired can still end as
            // PukRequired or SimLocked after the PIN query.
            InternalStateChanged((uint)newState);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Send a UI Prompt based on state
        /// </summary>
        private void HandleFireUiPromptOnState()
        {
            // Only Connected, PinRequired, NoConfiguration and SimLocked raise a prompt;
            // PukRequired and every other state raise none.
            switch (State)
            {
                case DeviceState.Connected:
                case DeviceState.PinRequired:
                case DeviceState.NoConfiguration:
                case DeviceState.SimLocked:
                    FireUiPromptOnState(State);
                    break;
                case DeviceState.PukRequired:
                default:
                    break;
            }

        }
        /// <summary>
        /// Internally called (in non-UI thread) when the IP address of the device has changed.
        /// </summary>
        /// <param name="ipAddress">ip address if the device has any</param>
        protected void InternalIpAddressChanged(string ipAddress)
        {
            Global.Log.TraceIn();
            Global.Log.Information("IP Address changed: {0}", ipAddress);
            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                // The cached address and the republish both run on the UI thread; UpdateProperties
                // shows the address only while Connected.
                internalIpAddress = ipAddress;
                UpdateProperties();
            });
            Global.Log.TraceOut();
        }

        private void UpdateOperatorName(string operatorName)
        {
            // A blank name is replaced from the PLMN lookup only when a PLMN is known, and
            // UpdateNetworkProperties sets one only for GSM. The result, blank or not, then goes
            // through OperatorNameWithRules.
            if (string.IsNullOrEmpty(operatorName) && !string.IsNullOrEmpty(GsmPlmn))
            {
                Global.Log.Warning("Operator name is blank - retrieving name from APN database instead based on PLMN: " + GsmPlmn);
                operatorName = ProviderNameFromPlmn(GsmPlmn);
            }
            internalOperatorName = OperatorNameWithRules(operatorName, GsmPlmn);
            Global.Log.Verbose("Operator name: " + internalOperatorName);
        }

        /// <summary>
        /// Internally called (in non-UI thread) when the current network operator name has changed.
        /// </summary>
        /// <param name="operatorName">new operator name</param>
        protected void InternalOperatorNameChanged(string operatorName)
        {
            Global.Log.TraceIn();
            Global.Log.Information("Operator Name changed: {0}", operatorName);
            // The cached name is updated on the calling thread; only the republish is marshalled
            // to the UI thread.
            UpdateOperatorName(operatorName);
            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                UpdateProperties();
            });
            Global.Log.TraceOut();
        }

        private string DefaultCustomizationFolder
        {
            get
            {
                // The default folder is the base path followed by Default and a directory
                // separator.
                return (baseCustomizationFolder + "Default" + System.IO.Path.DirectorySeparatorChar);
            }
        }

        /// <summary>
        /// generates network provider image customization folder
        /// </summary>
        /// <param name="operatorName">operator name</param>
        /// <returns>folder path</returns>   
        private string GetCustomizationFolder(string operatorName)
        {
            // An empty or null name uses the default folder; otherwise each character in the set
            // below becomes an underscore, e.g. A/B:C gives the base path plus A_B_C plus a
            // separator.
            string folder = baseCustomizationFolder;

            if (string.IsNullOrEmpty(operatorName))
            {
                folder = DefaultCustomizationFolder;
            }
            else
            {
                // remove any characters that are not valid for a file or folder name.
                StringBuilder sb = new StringBuilder(operatorName);
                sb.Replace('\\', '_');
                sb.Replace('/', '_');
                sb.Replace(':', '_');
                sb.Replace('*', '_');
                sb.Replace('?', '_');
                sb.Replace('\"', '_');
                sb.Replace('<', '_');
                sb.Replace('>', '_');
                sb.Replace('|', '_');

                folder = folder + sb.ToString() + System.IO.Path.DirectorySeparatorChar;
            }

            return folder;
        }

        /// <summary>
        /// Turns a raw reading into dBm text and a bar count. Bars come from the threshold table as
        /// 0 to 5, or directly from readings of 1000 and up.
        /// </summary>
        private void UpdateSignalStrength(uint signalStrength)
        {
            SignalStrengthThresholdIndex stindex = SignalStrengthThresholdIndex.Gsm3G;
            int nRssi = 0;
            // A reading of 99 shows not-applicable dBm text and zero bars, and returns without
            // logging.
            if (signalStrength == 99)
            {
                nRssi = 0;
                SignalStrengthDbm = Resource.Properties.Strings.SignalStrengthNotApplicable;
                SignalStrengthBars = 0;
                return;
            }
            else
            {
                if (signalStrength >= 1000)        //readings from 1000 up carry the number of bars directly
                {
                    SignalStrengthDbm = Resource.Properties.Strings.SignalStrengthNotApplicable;
                    nRssi = 0;
                    // Example: a reading of 1003 gives 3 bars with not-applicable dBm text.
                    SignalStrengthBars = signalStrength - 1000;
                }
                else
                {
                    //Convert the raw reading to dBm
                    if (signalStrength >= 300)
                    {
                        // Readings from 300 to 999 are offset by 500, e.g. 420 gives -80 dBm;
                        // lower readings map as twice the reading minus 113, e.g. 20 gives -73
                        // dBm.
                        nRssi = (int)signalStrength;
                        nRssi -= 500;
                        SignalStrengthDbm = nRssi + " " + Resource.Properties.Strings.SignalStrengthDbm;
                    }
                    else if (signalStrength >= 0)
                    {
                        nRssi = (int)((2 * signalStrength) - 113);
                        SignalStrengthDbm = nRssi + " " + Resource.Properties.Strings.SignalStrengthDbm;
                    }

                    // The threshold row depends on technology and on whether the cached bearer
                    // class text equals the 3G string; any other bearer class, including empty,
                    // uses the 2G row.
                    if (Technology == TechnologyType.Cdma)
                    {
                        if (internalBearerClass != Resource.Properties.Strings.BearerClass3G)
                        {
                            stindex = SignalStrengthThresholdIndex.Cdma2G;
                        }
                        else
                        {
                            stindex = SignalStrengthThresholdIndex.Cdma3G;
                        }
                    }
                    else
                    {
                        if (internalBearerClass != Resource.Properties.Strings.BearerClass3G)
                        {
                            stindex = SignalStrengthThresholdIndex.Gsm2G;
                        }
                        else
                        {
                            stindex = SignalStrengthThresholdIndex.Gsm3G;
                        }
                    }

                    // Bars count the thresholds in the row that nRssi meets, stopping at the first
                    // one it falls short of and never exceeding 5.
                    SignalStrengthBars = 0;
                    while (SignalStrengthBars < 5
                            && nRssi >= RssiThresholdTable[(int)stindex][SignalStrengthBars])
                    {
                        SignalStrengthBars++;
                    }
                    System.Diagnostics.Debug.WriteLine("SignalStrengthBars= " + SignalStrengthBars.ToString());
                }
            }
            Global.Log.Verbose("Signal Strength Bars: " + signalStrengthBars);
        }

        private void InternalSignalStrengthChanged(uint signalStrength)
        {
            Global.Log.TraceIn();
            // Runs on the UI thread and sets SignalStrengthDbm and bars directly, without calling
            // UpdateProperties.
            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                UpdateSignalStrength(signalStrength);
            });
            Global.Log.TraceOut();
        }
        #endregion
        #region Data Class Properties

        /// <summary>
        /// Maps a raw data class to a defined DataClassType. A defined value is returned as is.
        /// Otherwise, because Enum.GetValues returns values sorted by magnitude, the largest
        /// defined value below the raw one is taken. A raw value below every defined value, or
        /// above all of them, gives None.
        /// </summary>
        private DataClassType FixDataClass(uint dataClass)
        {
            DataClassType updatedDataClass = DataClassType.None;
            bool validValueFound = false;

            if (Enum.IsDefined(typeof(DataClassType), (DataClassType)dataClass))
            {
                // Data Class does not require fixing. We already know a valid value.
                updatedDataClass = (DataClassType)dataClass;
                validValueFound = true;
            }

            if (!validValueFound)
            {
                // Detected invalid value. Try to fix.
                DataClassType prevType = DataClassType.None;
                foreach (DataClassType type in Enum.GetValues(typeof(DataClassType)))
                {
                    // If dataClass is less than a value, lets assume that it should be
                    // the value less than it. This is a best guess, there is indication
                    // that we are receiving invalid values back from the WPF.
                    if (dataClass < (uint)type)
                    {
                        updatedDataClass = prevType;
                        break;
                    }
                    prevType = type;
                }
            }
            return updatedDataClass;
        }

        /// <summary>
        /// Maps the data class to display text: None gives an empty string, each _1 value shares
        /// the text of its base value, and any value without a case falls back to its enum name.
        /// </summary>
        private void UpdateDataClass(DataClassType dataClass)
        {
            string dataClassString = null;
            switch (dataClass)
            {
                case DataClassType.None:
                    dataClassString = string.Empty;
                    break;
                case DataClassType.Gprs:
                    dataClassString = Resource.Properties.Strings.DataClassGprs;
                    break;
                case DataClassType.Edge:
                    dataClassString = Resource.Properties.Strings.DataClassEdge;
                    break;
                case DataClassType.Umts:
                    dataClassString = Resource.Properties.Strings.DataClassUmts;
                    break;
                case DataClassType.Hsdpa:
                    dataClassString = Resource.Properties.Strings.DataClassHsdpa;
                    break;
                case DataClassType.Hsupa:
                    dataClassString = Resource.Properties.Strings.DataClassHsupa;
                    break;
                case DataClassType.Hspa:
                    dataClassString = Resource.Properties.Strings.DataClassHspa;
                    break;
                case DataClassType.Lte:
                    dataClassString = Resource.Properties.Strings.DataClassLte;
                    break;
                case DataClassType.OneXRtt:
                    dataClassString = Resource.Properties.Strings.DataClass1xRtt;
                    break;
                case DataClassType.OneXEvdo:
                case DataClassType.OneXEvdo_1:
                    dataClassString = Resource.Properties.Strings.DataClass1xEvdo;
                    break;
                case DataClassType.OneXEvdoRevA:
                case DataClassType.OneXEvdoRevA_1:
                    dataClassString = Resource.Properties.Strings.DataClass1xEvdoRevA;
                    break;
                case DataClassType.OneXEvdv:
                case DataClassType.OneXEvdv_1:
                    dataClassString = Resource.Properties.Strings.DataClass1xEvdv;
                    break;
                case DataClassType.OneX3Rtt:
                case DataClassType.OneX3Rtt_1:
                    dataClassString = Resource.Properties.Strings.DataClass1x3Rtt;
                    break;
                case DataClassType.OneXEvdoRevB:
                case DataClassType.OneXEvdoRevB_1:
                    dataClassString = Resource.Properties.Strings.DataClass1xEvdoRevB;
                    break;
                case DataClassType.Umb:
                case DataClassType.Umb_1:
                    dataClassString = Resource.Properties.Strings.DataClassUmb;
                    break;
                case DataClassType.Gsm:
                    dataClassString = Resource.Properties.Strings.DataClassGsm;
                    break;
                case DataClassType.HspaPlus:
                    dataClassString = Resource.Properties.Strings.DataClassHspaPlus;
                    break;
                case DataClassType.Custom:
                    dataClassString = Resource.Properties.Strings.DataClassCustom;
                    break;
                default:
                    dataClassString = dataClass.ToString();
                    break;
            }
            internalDataClass = dataClassString;
            Global.Log.Verbose("Data Class: " + internalDataClass);
        }
        #endregion
    }
}
