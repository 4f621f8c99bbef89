/*
 * Builds one shared set of view models for the mobile broadband preferences page and keeps them in
 * step with the device and policy singletons. The constructor creates each control view model and
 * collects them in one list. It then pushes the current device state, provider profile, technology
 * and three policy values into them, and subscribes to change notifications on Wwan.Instance and
 * WwanPolicies.Instance. Each notification is routed by property name to an update method. That
 * method hands the new value to every listed control that implements the matching interface, so
 * each control's interfaces decide which updates it receives.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class MobileBroadbandPreferenceViewModel
    {
        public NetworkSelectionButtonViewModel NetworkSelectionButton { get; private set; }
        public AutoConnectCheckboxViewModel AutoConnectCheckBox { get; private set; }
        public IsRoamingEnabledSelectorViewModel IsRoamingEnabledSelector { get; private set; }
        public ProviderProfileControlViewModel ProviderProfileControl { get; private set; }
        public ActivateButtonViewModel ActivateButton { get; private set; }
        public UpdateConfigButtonViewModel UpdateConfigButton { get; private set; }
        public UpdatePrlButtonViewModel UpdatePrlButton { get; private set; }
        public NetworkTypeSelectionViewModel NetworkTypeSelection { get; private set; }

        /// <summary>
        /// Created when the type is first initialized; with the constructor private, this is the
        /// only instance, so the control view models and event subscriptions exist once.
        /// </summary>
        public static readonly MobileBroadbandPreferenceViewModel Instance = new MobileBroadbandPreferenceViewModel();
        /// <summary>
        /// Holds every control view model in the order added; the update methods filter it by
        /// interface, so a control absent from this list receives no state or policy updates.
        /// </summary>
        private List<ControlViewModel> _controlViewModelList = new List<ControlViewModel>();

        /* -----------
         * private functions
         * -----------*/
        private MobileBroadbandPreferenceViewModel()
        {
            // Runs before the event subscriptions below, so the controls get their starting values
            // by direct reads rather than through notifications.
            Initialize();

            // Attach our events
            Wwan.Instance.PropertyChanged += WwanPropertyChanged;
            WwanPolicies.Instance.PropertyChanged += WwanPoliciesPropertyChanged;
        }

        private void Initialize()
        {
            NetworkSelectionButton = new NetworkSelectionButtonViewModel();
            AutoConnectCheckBox = new AutoConnectCheckboxViewModel();
            IsRoamingEnabledSelector = new IsRoamingEnabledSelectorViewModel(MobileBroadbandPreferences.Instance.IsRoamingEnabled);
            ProviderProfileControl = new ProviderProfileControlViewModel();
            ActivateButton = new ActivateButtonViewModel();
            UpdateConfigButton = new UpdateConfigButtonViewModel();
            UpdatePrlButton = new UpdatePrlButtonViewModel();
            NetworkTypeSelection = new NetworkTypeSelectionViewModel();

            // Create list of control view models
            _controlViewModelList.Add(NetworkSelectionButton);
            // The list must be filled before the initial update calls below; with an empty list
            // those calls would reach no control.
            _controlViewModelList.Add(AutoConnectCheckBox);
            _controlViewModelList.Add(IsRoamingEnabledSelector);
            _controlViewModelList.Add(ProviderProfileControl);
            _controlViewModelList.Add(ActivateButton);
            _controlViewModelList.Add(UpdateConfigButton);
            _controlViewModelList.Add(UpdatePrlButton);
            _controlViewModelList.Add(NetworkTypeSelection);

            // Cause each of the control view models to read the initial state
            UpdateControlStates(Wwan.Instance.State);
            UpdateControlProviderProfile(Wwan.Instance.ProviderProfile);
            UpdateControlTechnology(Wwan.Instance.Technology);
            UpdatePolicyAllowMbbChangePreferences(WwanPolicies.Instance.AllowMBBChangePreferences);
            UpdatePolicyMbbProfile(WwanPolicies.Instance.MBBProfile);
            UpdatePolicyAllowWwanActivation(WwanPolicies.Instance.AllowWWANActivation);
        }

        /* -----------
         * Event Handlers
         * -----------*/
        private void WwanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as exact strings, so renaming a property on Wwan stops
            // updates for that value; names not listed fall through and are ignored.
            switch (e.PropertyName)
            {
                case "State":
                    // The new value is read back from the singleton, since the event arguments
                    // carry only the property name.
                    UpdateControlStates(Wwan.Instance.State);
                    break;
                case "ProviderProfile":
                    UpdateControlProviderProfile(Wwan.Instance.ProviderProfile);
                    break;
                case "Technology":
                    UpdateControlTechnology(Wwan.Instance.Technology);
                    break;
            }
        }

        private void WwanPoliciesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same routing as WwanPropertyChanged, here for the three policy values; any other
            // property name is ignored.
            switch (e.PropertyName)
            {
                case "AllowMBBChangePreferences":
                    UpdatePolicyAllowMbbChangePreferences(WwanPolicies.Instance.AllowMBBChangePreferences);
                    break;

                case "MBBProfile":
                    UpdatePolicyMbbProfile(WwanPolicies.Instance.MBBProfile);
                    break;

                case "AllowWWANActivation":
                    UpdatePolicyAllowWwanActivation(WwanPolicies.Instance.AllowWWANActivation);
                    break;
            }
        }

        private void UpdateControlStates(DeviceState state)
        {
            // OfType keeps only elements implementing the interface. A control implementing both
            // IControlState and IPolicyAllowWwanActivation receives calls from both update
            // methods, while one implementing neither is skipped by both.
            _controlViewModelList.OfType<IControlState>()
                                 .ForEach(x => x.UpdateState(state));
        }

        private void UpdateControlProviderProfile(ProviderProfiles.ProviderProfile providerProfile)
        {
            _controlViewModelList.OfType<IControlProviderProfile>()
                                 .ForEach(x => x.UpdateProviderProfile(providerProfile));
        }

        private void UpdateControlTechnology(Wwan.TechnologyType technology)
        {
            _controlViewModelList.OfType<IControlTechnology>()
                                 .ForEach(x => x.UpdateTechnology(technology));
        }

        private void UpdatePolicyAllowMbbChangePreferences(bool allowMbbChangePreferences)
        {
            _controlViewModelList.OfType<IPolicyAllowMbbChangePreferences>()
                                 .ForEach(x => x.UpdateAllowMbbChangePreferences(allowMbbChangePreferences));
        }

        private void UpdatePolicyMbbProfile(string mbbProfile)
        {
            _controlViewModelList.OfType<IPolicyMbbProfile>()
                                 .ForEach(x => x.UpdateMbbProfile(mbbProfile));
        }

        private void UpdatePolicyAllowWwanActivation(bool allowWwanActivation)
        {
            _controlViewModelList.OfType<IPolicyAllowWwanActivation>()
                                 .ForEach(x => x.UpdateAllowWwanActivation(allowWwanActivation));
        }
    }
}
