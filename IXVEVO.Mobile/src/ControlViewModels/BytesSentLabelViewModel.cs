/*
 * Shows the sent-data text in a label only while the device state is Connected, with a sent-data
 * tooltip. Both update methods store their value and rerun UpdateProperties, which rebuilds every
 * label property from the two fields.
 */
#region Usings

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class BytesSentLabelViewModel : LabelViewModel, IControlBytesSent, IControlState
    {
        private string _bytesSent = string.Empty;
        private DeviceState _state;

        public BytesSentLabelViewModel()
        {
            UpdateProperties();
        }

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
            string toolTip = null;
            bool isVisible = false;

            // Every non-Connected state hides the label and nulls Text and ToolTip, but _bytesSent
            // is kept, so reconnecting shows the last reported value until a new one arrives.
            if (_state == DeviceState.Connected)
            {
                text = _bytesSent;
                toolTip = Strings.ToolTipDataSent;
                isVisible = true;
            }

            ToolTip = toolTip;
            Text = text;
            IsVisible = isVisible;
        }

        #endregion

        #region IControlBytesSent implementation

        public void UpdateBytesSent(string bytesSent)
        {
            _bytesSent = bytesSent;
            UpdateProperties();
        }

        #endregion
    }
}
