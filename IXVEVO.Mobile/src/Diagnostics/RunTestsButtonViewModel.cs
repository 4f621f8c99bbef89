/*
 * Decides whether the run-tests button is enabled and what tooltip explains why it is not. Four
 * inputs are kept in fields: the LAN, WLAN and WWAN device states and the test run state. Each
 * Update method replaces one input and recomputes everything, so the calls can come in any order.
 * LAN and WLAN must not be connected or connecting, the WWAN device must be present and in a
 * usable powered state, and no run may be in progress.
 */
using System;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public class RunTestsButtonViewModel : IXVEVO.Mobile.ControlViewModels.ButtonViewModel
    {
        /// <summary>
        /// These fields start at their enum defaults (zero) until the matching Update method is
        /// called.
        /// </summary>
        private RunState _runState;
        private DeviceState _wwanState;
        private DeviceState _wlanState;
        private DeviceState _lanState;

        public RunTestsButtonViewModel()
        {
            Text = IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticTestsRunTests;
            UpdateProperties();
        }

        /// <summary>
        /// Joins tooltip lines: a null tooltip becomes the value itself, otherwise the value is
        /// added after a newline. For example, with LAN and WLAN both connected, the result is the
        /// Ethernet warning, a newline, then the Wi-Fi warning.
        /// </summary>
        private string AddNewLineToTooltip(string toolTip, string value)
        {
            if (toolTip != null)
            {
                toolTip = toolTip + Environment.NewLine + value;
            }
            else
            {
                toolTip = value;
            }
            return toolTip;
        }

        private void UpdateProperties()
        {
            // Stays null when the button is enabled, which leaves it with no tooltip.
            string isEnabledToolTip = null;

            bool isEnabled = true;

            //Disable the button  if the LAN, WiFi and WWAN devices
            //are in one of the reported "busy" conditions

            switch (_lanState)
            {
                case DeviceState.Connected:
                case DeviceState.Connecting:
                    isEnabled = false;
                    isEnabledToolTip =  AddNewLineToTooltip( isEnabledToolTip, Strings.DiagsTestWarningsDisconnectEthernetBeforeProceeding);
                    break;
                default:
                    break;
            }
            switch (_wlanState)
            {
                case DeviceState.Connected:
                case DeviceState.Connecting:
                    isEnabled = false;
                    isEnabledToolTip = AddNewLineToTooltip(isEnabledToolTip, Strings.DiagsTestWarningsDisconnectWifiBeforeProceeding);
                    break;
                default:
                    break;
            }
            switch (_wwanState)
            {
                case DeviceState.NotPresent:
                    isEnabled = false;
                    // Plain assignment, so this message replaces any LAN or WLAN warnings built
                    // above.
                    isEnabledToolTip = Strings.DiagsTestWarningsMobileBroadbandDeviceNotPresent;
                    break;
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    isEnabled = false;
                    isEnabledToolTip = AddNewLineToTooltip(isEnabledToolTip,Strings.DiagsTestWarningsMobileBroadbandDeviceMustHavePower);
                    break;

                case DeviceState.On:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.Disconnected:
                case DeviceState.Connected:
                case DeviceState.Ready:
                case DeviceState.NoSim:
                case DeviceState.PinRequired:
                case DeviceState.PukRequired:
                case DeviceState.SimNetworkReject:
                case DeviceState.SimLocked:
                case DeviceState.ImsiSwitching:
                case DeviceState.ImsiSwitchingFailed:
                    break;
                
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.DisabledByLanWanSwitching:
                case DeviceState.Connecting:
                case DeviceState.Disconnecting:
                // These states, and any value not listed, disable the button without adding
                // tooltip text.
                default:
                    isEnabled = false;
                    break;
            }

            // The run state is checked only when no device check has already disabled the button;
            // an unlisted run state leaves it enabled.
            if (isEnabled)
            {
                switch (_runState)
                {
                    case RunState.Stopped:
                        isEnabled = true;
                        break;
                    case RunState.Running:
                    case RunState.Cancelling:
                        isEnabled = false;
                        break;
                    default:
                        break;
                }
            }
            // Both properties are set on each recompute, so an old tooltip is cleared once every
            // condition passes.
            IsEnabled = isEnabled;
            ToolTip = isEnabledToolTip;
        }
        public void UpdateWlanState(DeviceState deviceState)
        {
            _wlanState = deviceState;
            UpdateProperties();
        }

        public void UpdateLanState(DeviceState deviceState)
        {
            _lanState = deviceState;
            UpdateProperties();
        }

        public void UpdateWwanState(DeviceState deviceState)
        {
            _wwanState = deviceState;
            UpdateProperties();
        }

        public void UpdateRunState(RunState state)
        {
            _runState = state;
            UpdateProperties();
        }
    }
}
