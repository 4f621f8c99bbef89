/*
 * Shows the received-data text in a label only while the device state is Connected. UpdateState
 * and UpdateBytesReceived each store their input and then recompute Text, ToolTip and IsVisible
 * from both stored fields, so the two updates may arrive in any order.
 */
#region Usings

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class BytesReceivedLabelViewModel : LabelViewModel, IControlBytesReceived, IControlState
    {
        private string _bytesReceived = string.Empty;
        private DeviceState _state;

        public BytesReceivedLabelViewModel()
        {
            // Runs once so the inherited properties match the initial field values before any
            // update arrives.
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

            // Any other state, including the field's default value before UpdateState is first
            // called, clears text and tooltip to null and hides the label; the stored byte string
            // is kept until the state returns to Connected.
            if (_state == DeviceState.Connected)
            {
                text = _bytesReceived;
                toolTip = Strings.ToolTipDataReceived;
                isVisible = true;
            }

            ToolTip = toolTip;
            Text = text;
            IsVisible = isVisible;
        }

        #endregion

        #region IControlBytesReceived implementation

        public void UpdateBytesReceived(string bytesReceived)
        {
            _bytesReceived = bytesReceived;
            UpdateProperties();
        }

        #endregion
    }
}
