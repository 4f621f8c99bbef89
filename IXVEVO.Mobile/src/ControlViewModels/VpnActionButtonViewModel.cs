/*
 * Computes the text, visibility and enabled state of the VPN action button from the device state,
 * the configured VPN type and network availability. Each Update method stores one input and
 * re-runs UpdateProperties, which rebuilds every bound property from the stored fields.
 */
using System;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class VpnActionButtonViewModel : ButtonViewModel, IControlState, IPreferenceVpnType , IControlIsNetworkAvailable
    {
        private DeviceState _state;
        private bool _isNetworkAvailable;
        private VPNPreferences.VpnTypes _vpnType;
        
        public VpnActionButtonViewModel()
        {
            UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // isVisible is never changed below, so the button is visible in every handled state.
            // It starts disabled, and the tooltip always ends up null.
            bool isVisible = true;
            bool isEnabled = false;
            string text = string.Empty;
            
            string toolTip = null;
                       
             // Text defaults to the state's own display string. It is replaced only for
             // Disconnected with one of the two known VPN types, and for Connected.
             text = Device.CommStateToString(_state);

                       
            switch (_state)
            {
                case DeviceState.Disconnected:
                    
                    // A disconnected button is enabled only when the network is available. A VPN
                    // type other than these two leaves it disabled, showing the state text.
                    if (_vpnType == VPNPreferences.VpnTypes.CustomVpn)
                    {
                        text = Strings.VpnLaunch;
                        if (_isNetworkAvailable)
                        {
                            isEnabled = true;
                        }


                    }
                    else if (_vpnType == VPNPreferences.VpnTypes.MicrosoftVpn)
                    {
                        if (_isNetworkAvailable)
                        {
                            isEnabled = true;
                        }

                        text = Strings.ActionButtonConnect;

                    
                    }
                     break;
                // Connected is enabled whatever the network flag says. A custom VPN keeps the
                // launch text, while any other type offers disconnect.
                case DeviceState.Connected:
                   
                    if (_vpnType == VPNPreferences.VpnTypes.CustomVpn)
                    {
                        text = Strings.VpnLaunch;
                    }
                    
                    else 
                    {
                        text = Strings.ActionButtonDisconnect;
                    }

                    isEnabled = true;
                    break;
                case DeviceState.Unknown:
                case DeviceState.NotPresent:
                case DeviceState.Disabled:
                    break;

                // Any unlisted state throws ArgumentException, and the bound properties keep their
                // old values. Because the state is stored before the throw, every later update
                // throws too, until UpdateState stores a listed state.
                default:
                    throw new ArgumentException(string.Format("Invalid device state: {0}", _state));
            }

           
            
            IsVisible = isVisible;
            IsEnabled = isEnabled;
            Text = text;
            ToolTip = toolTip;
        }

        public void UpdateVpnType(VPNPreferences.VpnTypes vpntype)
        {
            _vpnType = vpntype; 
            UpdateProperties();
        }

        public void UpdateIsNetworkAvailable(bool isNetworkAvailable)
        {
            _isNetworkAvailable = isNetworkAvailable;
            UpdateProperties();
        }
    }
}
