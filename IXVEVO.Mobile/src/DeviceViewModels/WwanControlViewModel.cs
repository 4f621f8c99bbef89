/*
 * Drives the mobile broadband panel by keeping a set of child control view models in step with the
 * Wwan device, the All devices object, the WWAN policies, the provider profile manager and the
 * roaming preference. The single shared instance builds the children in Initialize, registers them
 * in ControlViewModelList and seeds each one with the current values. After that, PropertyChanged
 * handlers turn each changed property name into a matching Update method. Each such method hands
 * the value to every registered control that implements the matching interface. Button clicks
 * travel back the other way, to the Wwan device, as a power toggle, a connect or disconnect call,
 * or a UI prompt chosen by device state.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;
using System.ComponentModel;
using System.Linq;

namespace IXVEVO.Mobile.DeviceViewModels
{
    /// <summary>
    /// Panel view model bound to the Wwan device, which is passed to the base class; every child
    /// control it exposes is also listed in ControlViewModelList so the Update methods can reach it
    /// by interface.
    /// </summary>
    public class WwanControlViewModel : DeviceControlViewModel
    {
        /// <summary>
        /// Created once when the class is first used; with the constructor private, this is the
        /// only instance, so the event subscriptions in the constructor are made exactly once.
        /// </summary>
        public readonly static WwanControlViewModel Instance = new WwanControlViewModel();

        /// <summary>
        /// Each child property is assigned once in Initialize; the private setters keep the same
        /// objects for the lifetime of the instance, so bindings to them never need to be
        /// refreshed.
        /// </summary>
        public IPAddressLabelViewModel IPAddressLabel { get; private set; }
        public BytesReceivedLabelViewModel BytesReceivedLabel { get; private set; }
        public BytesSentLabelViewModel BytesSentLabel { get; private set; }
        public ConnectionTimeLabelViewModel ConnectionTimeLabel { get; private set; }
        public IsRoamingControlViewModel IsRoamingControl { get; private set; }
        public WaitIndicatorControlViewModel WaitIndicatorControl { get; private set; }
        public AccountExpirationDateLabelViewModel AccountExpirationDateLabel { get; private set; }
        public AccountBalanceLeftLabelViewModel AccountBalanceLeftLabel { get; private set; }
        public AccountWebDashboardButtonViewModel AccountWebDashboardButton { get; private set; }
        public DataClassLabelViewModel DataClassLabel { get; private set; }
        public OperatorNameLabelViewModel OperatorNameLabel { get; private set; }
        public OperatorLogoImageViewModel OperatorLogoImage { get; private set; }
        public PhoneNumberLabelViewModel PhoneNumberLabel { get; private set; }
        public PowerButtonViewModel PowerButton { get; private set; }
        public ProviderProfileSelectorViewModel ProviderProfileSelector { get; private set; }
        public WwanActionButtonViewModel ActionButton { get; private set; }
        public WwanSignalStrengthBarsViewModel SignalStrengthBars { get; private set; }

        /// <summary>
        /// Builds and seeds the children first, then subscribes to the sources; the values pushed
        /// during Initialize are read directly, not taken from events.
        /// </summary>
        private WwanControlViewModel()
            : base(Devices.Wwan.Instance)
        {
            // Must run before the subscription to ProviderProfileSelector below, because that
            // property is null until Initialize creates it.
            Initialize();
            // The handlers are never unsubscribed; this is consistent with the instance living as
            // long as the sources it listens to.
            Devices.Wwan.Instance.PropertyChanged += WwanPropertyChanged;
            Devices.All.Instance.PropertyChanged += AllPropertyChanged;
            Policies.WwanPolicies.Instance.PropertyChanged += WwanPoliciesPropertyChanged;
            ProviderProfiles.ProviderProfileManager.Instance.PropertyChanged += ProviderProfileManagerPropertyChanged;
            ProviderProfileSelector.PropertyChanged += ProviderProfileSelectorPropertyChanged;
        }

        /// <summary>
        /// Runs in four stages: create the children, wire their click events, register them in the
        /// list, then push every current value. Registration has to come before seeding, because
        /// the Update methods only reach controls that are already in the list.
        /// </summary>
        private void Initialize()
        {
            IPAddressLabel = new IPAddressLabelViewModel();
            BytesReceivedLabel = new BytesReceivedLabelViewModel();
            BytesSentLabel = new BytesSentLabelViewModel();
            ConnectionTimeLabel = new ConnectionTimeLabelViewModel();
            IsRoamingControl = new IsRoamingControlViewModel();
            WaitIndicatorControl = new WaitIndicatorControlViewModel();
            AccountExpirationDateLabel = new AccountExpirationDateLabelViewModel();
            AccountBalanceLeftLabel = new AccountBalanceLeftLabelViewModel();
            AccountWebDashboardButton = new AccountWebDashboardButtonViewModel();
            DataClassLabel = new DataClassLabelViewModel();
            OperatorNameLabel = new OperatorNameLabelViewModel();
            OperatorLogoImage = new OperatorLogoImageViewModel();
            PhoneNumberLabel = new PhoneNumberLabelViewModel();
            PowerButton = new PowerButtonViewModel();
            // The selector gets the manager's ProfileList object at creation; its current-profile
            // marker is set later by UpdateProviderProfileManagerCurrentProviderProfile.
            ProviderProfileSelector = new ProviderProfileSelectorViewModel(ProviderProfileManager.Instance.ProfileList);
            ActionButton = new WwanActionButtonViewModel();
            SignalStrengthBars = new WwanSignalStrengthBarsViewModel();

            // Only these three children raise clicks this class acts on; their handlers are at the
            // end of the file.
            AccountWebDashboardButton.ButtonClick += AccountWebDashboardButtonClicked;
            PowerButton.ButtonClick += PowerButtonClicked;
            ActionButton.ButtonClick += ActionButtonClicked;

            // A control that is missing from this list gets no updates at all, even if it
            // implements the interfaces, since every dispatch filters this list with OfType.
            ControlViewModelList.Add(IPAddressLabel);
            ControlViewModelList.Add(BytesReceivedLabel);
            ControlViewModelList.Add(BytesSentLabel);
            ControlViewModelList.Add(ConnectionTimeLabel);
            ControlViewModelList.Add(IsRoamingControl);
            ControlViewModelList.Add(WaitIndicatorControl);
            ControlViewModelList.Add(AccountExpirationDateLabel);
            ControlViewModelList.Add(AccountBalanceLeftLabel);
            ControlViewModelList.Add(AccountWebDashboardButton);
            ControlViewModelList.Add(DataClassLabel);
            ControlViewModelList.Add(OperatorNameLabel);
            ControlViewModelList.Add(OperatorLogoImage);
            ControlViewModelList.Add(PhoneNumberLabel);
            ControlViewModelList.Add(PowerButton);
            ControlViewModelList.Add(ProviderProfileSelector);
            ControlViewModelList.Add(ActionButton);
            ControlViewModelList.Add(SignalStrengthBars);

            // Called once every child is registered, so the base refresh can see the full list.
            UpdateControls();

            // Seeds every control with the current state so the panel is correct before any change
            // event arrives; each call here matches a case in one of the PropertyChanged handlers,
            // and a new property needs both.
            UpdateControlIPAddress(Devices.Wwan.Instance.IpAddress);
            UpdateControlBytesReceived(Devices.Wwan.Instance.BytesReceived);
            UpdateControlBytesSent(Devices.Wwan.Instance.BytesSent);
            UpdateControlConnectionTime(Devices.Wwan.Instance.ConnectionTime);
            UpdateControlIsRoaming(Devices.Wwan.Instance.IsRoaming);
            UpdateControlAccountExpirationDate(Devices.Wwan.Instance.AccountExpirationDate);
            UpdateControlAccountHasExpirationDate(Devices.Wwan.Instance.AccountHasExpirationDate);
            UpdateControlAccountHasBalanceLimit(Devices.Wwan.Instance.AccountHasBalanceLimit);
            UpdateControlAccountBalanceLeft(Devices.Wwan.Instance.AccountBalanceBytesLeft);
            UpdateControlAccountHasWebDashboard(Devices.Wwan.Instance.AccountHasWebDashboard);
            UpdateControlAccountWebDashboardUrl(Devices.Wwan.Instance.AccountWebDashboardUrl);
            UpdateControlProviderProfile(Devices.Wwan.Instance.ProviderProfile);
            UpdateControlDataClass(Devices.Wwan.Instance.DataClass);
            UpdateControlOperatorName(Devices.Wwan.Instance.OperatorName);
            UpdateControlIsNetworkAvailable(Devices.All.Instance.IsNetworkAvailable);
            UpdateControlPhoneNumber(Devices.Wwan.Instance.PhoneNumber);
            UpdateControlTechnology(Devices.Wwan.Instance.Technology);
            UpdateControlSignalStrength(Devices.Wwan.Instance.SignalStrengthBars);
            UpdatePolicyAllowMbbChangePreferences(Policies.WwanPolicies.Instance.AllowMBBChangePreferences);
            UpdatePolicyAllowSwitchMbbProvider(Policies.WwanPolicies.Instance.AllowSwitchMBBProvider);
            UpdatePolicyMbbProfile(Policies.WwanPolicies.Instance.MBBProfile);
            UpdatePolicyAllowWwanActivation(Policies.WwanPolicies.Instance.AllowWWANActivation);
            UpdateProviderProfileManagerCurrentProviderProfile(ProviderProfileManager.Instance.CurrentProviderProfile);
            // The preference is passed as a BoolPreference object rather than as a bool, and
            // within this class it is only ever set here, with no change handler for it.
            SetPreferenceMobileBroadbandIsRoamingEnabled(MobileBroadbandPreferences.Instance.IsRoamingEnabled);
        }

        /// <summary>
        /// Property names are matched as plain strings, so if a property on the device is renamed,
        /// it stops reaching the controls without any error. The new value is read from
        /// Wwan.Instance rather than from sender, and names not listed are ignored.
        /// </summary>
        private void WwanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IpAddress": UpdateControlIPAddress(Devices.Wwan.Instance.IpAddress); break;
                case "BytesReceived": UpdateControlBytesReceived(Devices.Wwan.Instance.BytesReceived); break;
                case "BytesSent": UpdateControlBytesSent(Devices.Wwan.Instance.BytesSent); break;
                case "ConnectionTime": UpdateControlConnectionTime(Devices.Wwan.Instance.ConnectionTime); break;
                case "IsRoaming": UpdateControlIsRoaming(Devices.Wwan.Instance.IsRoaming); break;
                case "AccountExpirationDate": UpdateControlAccountExpirationDate(Devices.Wwan.Instance.AccountExpirationDate); break;
                case "AccountHasExpirationDate": UpdateControlAccountHasExpirationDate(Devices.Wwan.Instance.AccountHasExpirationDate); break;
                case "AccountHasBalanceLimit": UpdateControlAccountHasBalanceLimit(Devices.Wwan.Instance.AccountHasBalanceLimit); break;
                case "AccountBalanceBytesLeft": UpdateControlAccountBalanceLeft(Devices.Wwan.Instance.AccountBalanceBytesLeft); break;
                case "AccountHasWebDashboard": UpdateControlAccountHasWebDashboard(Devices.Wwan.Instance.AccountHasWebDashboard); break;
                case "AccountWebDashboardUrl": UpdateControlAccountWebDashboardUrl(Devices.Wwan.Instance.AccountWebDashboardUrl); break;
                case "DataClass": UpdateControlDataClass(Devices.Wwan.Instance.DataClass); break;
                case "OperatorName": UpdateControlOperatorName(Devices.Wwan.Instance.OperatorName); break;
                case "ProviderProfile": UpdateControlProviderProfile(Devices.Wwan.Instance.ProviderProfile); break;
                case "PhoneNumber": UpdateControlPhoneNumber(Devices.Wwan.Instance.PhoneNumber); break;
                case "SignalStrengthBars": UpdateControlSignalStrength(Devices.Wwan.Instance.SignalStrengthBars); break;
                case "Technology": UpdateControlTechnology(Devices.Wwan.Instance.Technology); break;
                default: break;
            }
        }

        /// <summary>
        /// Only IsNetworkAvailable is taken from the All devices object; every other property
        /// change it reports is ignored.
        /// </summary>
        private void AllPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsNetworkAvailable": UpdateControlIsNetworkAvailable(Devices.All.Instance.IsNetworkAvailable); break;
                default: break;
            }
        }

        /// <summary>
        /// Forwards policy changes to the controls that enforce them. The string cases use the
        /// policy class's casing, for example "MBBProfile", while the methods use Mbb.
        /// </summary>
        private void WwanPoliciesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AllowMBBChangePreferences": UpdatePolicyAllowMbbChangePreferences(Policies.WwanPolicies.Instance.AllowMBBChangePreferences); break;
                case "AllowSwitchMBBProvider": UpdatePolicyAllowSwitchMbbProvider(Policies.WwanPolicies.Instance.AllowSwitchMBBProvider); break;
                case "MBBProfile": UpdatePolicyMbbProfile(Policies.WwanPolicies.Instance.MBBProfile); break;
                case "AllowWWANActivation": UpdatePolicyAllowWwanActivation(Policies.WwanPolicies.Instance.AllowWWANActivation); break;
                default: break;
            }
        }

        /// <summary>
        /// The current profile is relayed to the selector only, not through the control list.
        /// </summary>
        private void ProviderProfileManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentProviderProfile": UpdateProviderProfileManagerCurrentProviderProfile(ProviderProfileManager.Instance.CurrentProviderProfile); break;
                default: break;
            }
        }

        /// <summary>
        /// Turns a user choice in the selector into a profile change on the device.
        /// </summary>
        private void ProviderProfileSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedItem":
                    // If SelectedValue is null or is not a ProviderProfile, the cast gives null
                    // and nothing happens.
                    var providerProfile = ProviderProfileSelector.SelectedValue as ProviderProfile;
                    // The profile is only changed when the chosen profile differs from the
                    // device's current one, as judged by IsEqualExcludingUnsaved. Choosing the
                    // profile already in use therefore issues no ChangeProfile call.
                    if (providerProfile != null && !ProviderProfile.IsEqualExcludingUnsaved(providerProfile, Devices.Wwan.Instance.ProviderProfile))
                    {
                        Devices.Wwan.Instance.ChangeProfile(providerProfile);
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Every Update method follows one pattern. It filters the list by interface and calls the
        /// matching method on each hit, in list order. A control that implements several interfaces
        /// gets each update that applies to it, and if no control implements the interface, the
        /// call does nothing.
        /// </summary>
        private void UpdateControlIPAddress(string ipAddress) { ControlViewModelList.OfType<IControlIPAddress>().ForEach(x => x.UpdateIPAddress(ipAddress)); }
        private void UpdateControlConnectionTime(string connectionTime) { ControlViewModelList.OfType<IControlConnectionTime>().ForEach(x => x.UpdateConnectionTime(connectionTime)); }
        private void UpdateControlBytesSent(string bytesSent) { ControlViewModelList.OfType<IControlBytesSent>().ForEach(x => x.UpdateBytesSent(bytesSent)); }
        private void UpdateControlBytesReceived(string bytesReceived) { ControlViewModelList.OfType<IControlBytesReceived>().ForEach(x => x.UpdateBytesReceived(bytesReceived)); }
        private void UpdateControlIsRoaming(bool isRoaming) { ControlViewModelList.OfType<IControlIsRoaming>().ForEach(x => x.UpdateIsRoaming(isRoaming)); }
        private void UpdateControlAccountExpirationDate(System.DateTime accountExpirationDate) { ControlViewModelList.OfType<IControlAccountExpirationDate>().ForEach(x => x.UpdateAccountExpirationDate(accountExpirationDate)); }
        private void UpdateControlAccountHasExpirationDate(bool accountHasExpirationDate) { ControlViewModelList.OfType<IControlAccountHasExpirationDate>().ForEach(x => x.UpdateAccountHasExpirationDate(accountHasExpirationDate)); }
        private void UpdateControlAccountHasBalanceLimit(bool accountHasBalanceLimit) { ControlViewModelList.OfType<IControlAccountHasBalanceLimit>().ForEach(x => x.UpdateAccountHasBalanceLimit(accountHasBalanceLimit)); }
        /// <summary>
        /// The value is the device's AccountBalanceBytesLeft, a byte count held as ulong, even
        /// though the parameter is named accountBalanceLeft.
        /// </summary>
        private void UpdateControlAccountBalanceLeft(ulong accountBalanceLeft) { ControlViewModelList.OfType<IControlAccountBalanceBytesLeft>().ForEach(x => x.UpdateAccountBalanceBytesLeft(accountBalanceLeft)); }

        private void UpdateControlAccountHasWebDashboard(bool accountHasWebDashboard)
        {
            ControlViewModelList.OfType<IControlAccountHasWebDashboard>().ForEach(controlViewModel => controlViewModel.UpdateAccountHasWebDashboard(accountHasWebDashboard));
        }

        /// <summary>
        /// The URL is passed on as given; nothing here checks whether it is null.
        /// </summary>
        private void UpdateControlAccountWebDashboardUrl(System.Uri accountWebDashboardUrl) { ControlViewModelList.OfType<IControlAccountWebDashboardUrl>().ForEach(x => x.UpdateAccountWebDashboardUrl(accountWebDashboardUrl)); }
        private void UpdateControlProviderProfile(ProviderProfile providerProfile) { ControlViewModelList.OfType<IControlProviderProfile>().ForEach(x => x.UpdateProviderProfile(providerProfile)); }
        private void UpdateControlDataClass(string dataClass) { ControlViewModelList.OfType<IControlDataClass>().ForEach(x => x.UpdateDataClass(dataClass)); }
        private void UpdateControlOperatorName(string operatorName) { ControlViewModelList.OfType<IControlOperatorName>().ForEach(x => x.UpdateOperatorName(operatorName)); }
        private void UpdateControlIsNetworkAvailable(bool isNetworkAvailable) { ControlViewModelList.OfType<IControlIsNetworkAvailable>().ForEach(x => x.UpdateIsNetworkAvailable(isNetworkAvailable)); }
        private void UpdateControlPhoneNumber(string phoneNumber) { ControlViewModelList.OfType<IControlPhoneNumber>().ForEach(x => x.UpdatePhoneNumber(phoneNumber)); }
        /// <summary>
        /// Technology is passed as the Wwan.TechnologyType enum, which the controls can use to tell
        /// GSM apart from other technologies.
        /// </summary>
        private void UpdateControlTechnology(Wwan.TechnologyType technology) { ControlViewModelList.OfType<IControlTechnology>().ForEach(x => x.UpdateTechnology(technology)); }
        private void UpdateControlSignalStrength(uint signalStrengthBars) { ControlViewModelList.OfType<IControlSignalStrengthBars>().ForEach(x => x.UpdateSignalStrengthBars(signalStrengthBars)); }

        /// <summary>
        /// Policy values go out through the same list, using IPolicy interfaces instead of IControl
        /// ones, so one control can take both device values and policy limits.
        /// </summary>
        private void UpdatePolicyAllowMbbChangePreferences(bool allowMbbChangePreferences) { ControlViewModelList.OfType<IPolicyAllowMbbChangePreferences>().ForEach(x => x.UpdateAllowMbbChangePreferences(allowMbbChangePreferences)); }
        private void UpdatePolicyAllowSwitchMbbProvider(bool allowSwitchMbbProvider) { ControlViewModelList.OfType<IPolicyAllowSwitchMbbProvider>().ForEach(x => x.UpdateAllowSwitchMbbProvider(allowSwitchMbbProvider)); }
        private void UpdatePolicyMbbProfile(string mbbProfile) { ControlViewModelList.OfType<IPolicyMbbProfile>().ForEach(x => x.UpdateMbbProfile(mbbProfile)); }
        private void UpdatePolicyAllowWwanActivation(bool allowWwanActivation) { ControlViewModelList.OfType<IPolicyAllowWwanActivation>().ForEach(x => x.UpdateAllowWwanActivation(allowWwanActivation)); }


        /// <summary>
        /// Unlike the other Update methods, this one targets ProviderProfileSelector directly
        /// instead of searching the list.
        /// </summary>
        private void UpdateProviderProfileManagerCurrentProviderProfile(ProviderProfile currentProviderProfile)
        {
            ProviderProfileSelector.UpdateCurrentProviderProfile(currentProviderProfile);
        }

        /// <summary>
        /// Hands over the preference object itself, so each receiving control holds its own
        /// reference to it.
        /// </summary>
        private void SetPreferenceMobileBroadbandIsRoamingEnabled(BoolPreference isRoamingEnabled)
        {
            ControlViewModelList.OfType<IPreferenceMobileBroadbandIsRoamingEnabled>().ForEach(x => x.SetIsRoamingEnabled(isRoamingEnabled));
        }

        /// <summary>
        /// The dashboard is not opened here; a LaunchAccountWebDashboard prompt is raised and the
        /// Wwan device handles it.
        /// </summary>
        private void AccountWebDashboardButtonClicked()
        {
            Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.LaunchAccountWebDashboard);
        }

        /// <summary>
        /// Whether this turns the radio on or off is left to PowerToggle, based on the device's
        /// current state.
        /// </summary>
        private void PowerButtonClicked()
        {
            Devices.Wwan.Instance.PowerToggle();
        }

        /// <summary>
        /// Picks the action from Wwan.Instance.State at the moment of the click. For example, Ready
        /// on a GSM device whose prepaid data pass is active but not registered raises
        /// RegisterGsmDataPass instead of connecting. Any state not listed below runs no case, so
        /// the click does nothing.
        /// </summary>
        private void ActionButtonClicked()
        {
            switch (Devices.Wwan.Instance.State)
            {
                case DeviceState.Connected:
                    // An active but unregistered GSM data pass always takes priority. Registration
                    // is prompted instead of disconnecting, and the same test is repeated in the
                    // Searching and Ready groups.
                    if (Devices.Wwan.Instance.DataPassPrepaid.IsActive && !Devices.Wwan.Instance.DataPassPrepaid.IsRegistered && Devices.Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                    {
                        Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.RegisterGsmDataPass);
                    }
                    else
                    {
                        Devices.Wwan.Instance.Disconnect();
                    }
                    break;

                // In these in-between or rejected states, the only thing a click can do is prompt
                // for data pass registration; otherwise it does nothing.
                case DeviceState.Searching:
                case DeviceState.SimNetworkReject:
                case DeviceState.NoService:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                    if (Devices.Wwan.Instance.DataPassPrepaid.IsActive && !Devices.Wwan.Instance.DataPassPrepaid.IsRegistered && Devices.Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                    {
                        Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.RegisterGsmDataPass);
                    }
                    break;

                // Both off states power the device on; they do not connect, so a second click from
                // Ready is needed to connect.
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    Devices.Wwan.Instance.PowerOn();
                    break;

                // Connects only after the data pass check passes; the Connected case above mirrors
                // this and disconnects.
                case DeviceState.Ready:
                    if (Devices.Wwan.Instance.DataPassPrepaid.IsActive && !Devices.Wwan.Instance.DataPassPrepaid.IsRegistered && Devices.Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                    {
                        Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.RegisterGsmDataPass);
                    }
                    else
                    {
                        Devices.Wwan.Instance.Connect();
                    }
                    break;

                // The states PinRequired, PukRequired and InvalidDriver below each map to one
                // fixed prompt, and this state does the same.
                case DeviceState.NotActivated:
                    Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.StartActivation);
                    break;

                case DeviceState.PinRequired:
                    Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.EnterPin);
                    break;

                case DeviceState.PukRequired:
                    Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.EnterPuk);
                    break;

                // Runs a chain of guards in which the first one that applies ends the case. A
                // non-GSM device does nothing. A GSM data pass device with exactly one profile
                // gets SelectDefaultProfile. If the list has three profiles and none of the guards
                // apply, the device gets SelectProfile.
                case DeviceState.NoConfiguration:
                    if (Devices.Wwan.Instance.Technology != Wwan.TechnologyType.Gsm)
                        break;

                    // Only the first profile's CarrierOptions are checked. If that profile has
                    // AutomaticProfileSelectionEnabled, no prompt is shown.
                    if (Devices.Wwan.Instance.Technology == Wwan.TechnologyType.Gsm && ProviderProfileManager.Instance.ProfileList.Count != 0 && (ProviderProfileManager.Instance.ProfileList[0].CarrierOptions & CarrierOptionsFlags.AutomaticProfileSelectionEnabled) != 0)
                        break;

                    // default gsm dp device
                    if (Devices.Wwan.Instance.IsGsmDataPassDevice && ProviderProfileManager.Instance.ProfileList.Count == 1)
                    {
                        // A single profile on a non-data-pass GSM device does not come here; it
                        // falls through to SelectProfile.
                        Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.SelectDefaultProfile);
                        break;
                    }

                    // gsm and empty list
                    if (ProviderProfileManager.Instance.ProfileList.Count == 0)
                    {
                        // FireUiPrompt returns a bool. The CustomizeProfile prompt is only raised
                        // when the CustomizeProfilePrompt prompt returns true.
                        if (Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.CustomizeProfilePrompt))
                        {
                            Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.CustomizeProfile);
                        }
                        break;
                    }

                    // Reached by GSM devices with one or more profiles, no automatic selection on
                    // the first profile, and no data pass default case.
                    Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.SelectProfile);
                    break;

                case DeviceState.InvalidDriver:
                    Devices.Wwan.Instance.FireUiPrompt(Wwan.UiPromptType.UpdateDriver);
                    break;

                // These states deliberately have no action: the click is ignored while a
                // transition is under way or while the SIM or module is in error.
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                case DeviceState.NoSim:
                case DeviceState.GeneralModuleException:
                case DeviceState.GeneralSimException:
                case DeviceState.FirmwareSwitching:
                case DeviceState.SimLocked:
                    break;
            }
        }
    }
}
