/*
 * Shows the stored IP address in a label only while the device state is Connected, hiding it and
 * clearing the text otherwise; both update methods recompute the label from the two stored fields.
 */
#region Usings

using IXVEVO.Mobile.Devices;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class IPAddressLabelViewModel : LabelViewModel, IControlState, IControlIPAddress
    {
        /// <summary>
        /// No constructor calls UpdateProperties, so Text stays null and IsVisible false until the
        /// first update.
        /// </summary>
        private DeviceState _state;
        private string _ipAddress = string.Empty;

        #region IControlState implementation

        public void UpdateState(DeviceState state)
        {
            _state = state;
            UpdateProperties();
        }

        #endregion

        #region Private methods

        private void UpdateProperties()
        {
            string text = null;
            bool isVisible = false;

            if (_state == DeviceState.Connected)
            {
                text = _ipAddress;
                isVisible = true;
            }

            Text = text;
            IsVisible = isVisible;
        }

        #endregion

        #region IControlIPAddress implementation

        public void UpdateIPAddress(string ipAddress)
        {
            _ipAddress = ipAddress;
            UpdateProperties();
        }

        #endregion
    }
}
