/*
 * Shows the shared network name while the hotspot is Started and colours it by whether the shared
 * internet connection is Connected. Each of the three update methods stores its input and reruns
 * UpdateProperties, which rebuilds Text, IsVisible and ForegroundColor from all stored fields, so
 * the updates may arrive in any order.
 */
#region Usings

using IXVEVO.Mobile.Devices;
using System.Windows.Media;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class HotSpotSharedNetworkNameLabelViewModel : LabelViewModel, IControlState, IControlSharedNetworkName, IControlInternetState
    {
        private string _networkName = string.Empty;
        private DeviceState _state;
        private DeviceState _internetState;

        public HotSpotSharedNetworkNameLabelViewModel()
        {
            UpdateProperties();
        }

        #region Private methods

        private void UpdateProperties()
        {
            bool isVisible = false;
            string text = string.Empty;
            Color color;

            // Only Started shows the name; every other state leaves the label hidden with empty
            // text.
            switch (_state)
            {
                case DeviceState.Started:
                    isVisible = true;
                    text = _networkName;
                    break;
            }

            // Black when internet sharing is Connected, gray for any other value, including the
            // default before UpdateSharedInternetState is first called.
            switch (_internetState)
            {
                case DeviceState.Connected:
                    color = Colors.Black;
                    break;
                default:
                    color = Colors.Gray;
                    break;
            }

            IsVisible = isVisible;
            Text = text;
            // A new brush is built on every call, and brushes compare by reference, so
            // ForegroundColor raises a change notification each time.
            ForegroundColor = new SolidColorBrush(color);
        }

        #endregion

        #region IControlState implementation

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        #endregion

        #region IControlSharedNetworkName implementation

        public void UpdateSharedNetworkName(string networkName)
        {
            _networkName = networkName;
            UpdateProperties();
        }

        #endregion

        #region IControlInternetState implementation

        public void UpdateSharedInternetState(DeviceState internetState)
        {
            _internetState = internetState;
            UpdateProperties();
        }

        #endregion
    }
}
