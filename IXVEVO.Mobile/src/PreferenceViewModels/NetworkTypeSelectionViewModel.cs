/*
 * Lists the network types that NetworkPreference reports as supported for the current module and
 * technology, with the type Wwan.Instance currently reports preselected, and keeps visibility,
 * enablement and tooltip in step with device state and policy. Each Update method stores its input
 * and then recomputes everything in UpdateProperties, so the inputs may arrive in any order.
 * Enablement reuses the state list of NetworkSelectionButtonViewModel, and visibility depends only
 * on whether the list has items.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The network type (preference) list: the types the module supports for its technology, with
    /// the device's current type selected. The chosen type is SelectedValue. Usable while the
    /// device offers network selection, unless policy locks the mobile broadband preferences.
    /// </summary>
    public class NetworkTypeSelectionViewModel : SelectorViewModel, IControlState, IControlTechnology, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile
    {
        private DeviceState _state;
        private bool _allowMbbChangePreferences = true;
        private string _mbbProfile;

        public override object SelectedValue
        {
            get
            {
                NetworkPreference networkPreference = SelectedItem as NetworkPreference;
                // When nothing is selected, for example because the current type was not in the
                // list and FirstOrDefault gave null, this reports NetworkPreferenceTypes.None
                // instead of null.
                return networkPreference == null ? NetworkPreferenceTypes.None : networkPreference.Type;
            }
        }

        public NetworkTypeSelectionViewModel()
        {
            // ItemsSource is still null here, so the control starts hidden until UpdateTechnology
            // supplies a list.
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        public void UpdateTechnology(Wwan.TechnologyType technology)
        {
            List<NetworkPreference> networkPreferences = NetworkPreference.GetSupportedNetworkPreferenceTypesList(Wwan.Instance.Module, technology);
            ItemsSource = networkPreferences;
            // The selection is matched by Type, so if the device's current type is not among the
            // supported ones, SelectedItem becomes null.
            SelectedItem = networkPreferences.FirstOrDefault(x => x.Type == Wwan.Instance.NetworkPreferenceType);
            UpdateProperties();
        }

        public void UpdateAllowMbbChangePreferences(bool allowMbbChangePreferences)
        {
            _allowMbbChangePreferences = allowMbbChangePreferences;
            UpdateProperties();
        }

        public void UpdateMbbProfile(string mbbProfile)
        {
            _mbbProfile = mbbProfile;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Unlike the network selection button, there is no carrier check here, so a carrier
            // that disables manual selection still leaves this list usable.
            bool isEnabled = NetworkSelectionButtonViewModel.IsNetworkSelectionState(_state);
            string toolTip = null;

            // Policy wins over state: a disallowed change or any non-empty profile name disables
            // the list even in an allowed state.
            if (!_allowMbbChangePreferences || !string.IsNullOrEmpty(_mbbProfile))
            {
                isEnabled = false;
                toolTip = Strings.OBRANOPolicyMessage;
            }

            // Hidden when the list is null or empty; Cast<object> lets Any run on whatever element
            // type ItemsSource holds.
            IsVisible = ItemsSource != null && ItemsSource.Cast<object>().Any();
            IsEnabled = isEnabled;
            ToolTip = toolTip;
        }
    }
}
