/*
 * Exposes one shared set of VPN preference controls: an auto-connect checkbox and three general
 * preference controls, each built around one VPNPreferences value. Only the checkbox reacts to
 * policy. Its EnforceVPN value is applied once during Initialize and again whenever the
 * VpnPolicies singleton reports an EnforceVPN change.
 */
using System;
using System.ComponentModel;
using System.Windows;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    public class VPNPreferencesViewModel
    {
        public static readonly VPNPreferencesViewModel Instance = new VPNPreferencesViewModel();

        public VpnAutoConnectCheckBoxViewModel AutoConnectCheckBox { get; private set; }
        public PreferenceControlViewModel VpnTypeControl { get; private set; }
        public PreferenceControlViewModel MicrosoftVpnComboBox { get; private set; }
        public PreferenceControlViewModel CustomVPNControl { get; private set; }

        private VPNPreferencesViewModel()
        {
            Initialize();
            VpnPolicies.Instance.PropertyChanged += VpnPoliciesPropertyChanged;
        }

        private void Initialize()
        {
            AutoConnectCheckBox = new VpnAutoConnectCheckBoxViewModel(VPNPreferences.Instance.AutoConnect);
            MicrosoftVpnComboBox = new PreferenceControlViewModel(VPNPreferences.Instance.MicrosoftVpnEntry);
            VpnTypeControl = new PreferenceControlViewModel(VPNPreferences.Instance.VpnTypeName);
            CustomVPNControl = new PreferenceControlViewModel(VPNPreferences.Instance.VpnCustomExePath);

            // The policy value is set before the constructor subscribes, so the checkbox reflects
            // enforcement even if the policy never changes.
            AutoConnectCheckBox.UpdateEnforceVpn(VpnPolicies.Instance.EnforceVPN);
        }

        private void VpnPoliciesPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                // Other policy properties are ignored, and the value is read again from the
                // singleton rather than from the event arguments.
                case "EnforceVPN":
                    AutoConnectCheckBox.UpdateEnforceVpn(VpnPolicies.Instance.EnforceVPN);
                    break;

                default:
                    break;
            }
        }
    }
}
