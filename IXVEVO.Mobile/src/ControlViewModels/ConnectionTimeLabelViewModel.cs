/*
 * Shows the connection-time text in a label while the device state is Connected and hides it
 * otherwise. UpdateState and UpdateConnectionTime each store their value and call
 * UpdateProperties, so the label always reflects the latest of both inputs.
 */
#region Usings

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class ConnectionTimeLabelViewModel : LabelViewModel, IControlConnectionTime, IControlState
    {
        private string _connectionTime = string.Empty;
        private DeviceState _state;

        public ConnectionTimeLabelViewModel()
        {
            // Applies the initial empty time and default state so the label starts consistent
            // before any update.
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

            // Outside Connected the label is hidden and its text and tooltip set to null;
            // _connectionTime is left untouched for the next time the state is Connected.
            if (_state == DeviceState.Connected)
            {
                text = _connectionTime;
                toolTip = Strings.ToolTipConnectionTime;
                isVisible = true;
            }

            ToolTip = toolTip;
            Text = text;
            IsVisible = isVisible;
        }

        #endregion

        #region IControlConnectionTime implementation

        public void UpdateConnectionTime(string connectionTime)
        {
            _connectionTime = connectionTime;
            UpdateProperties();
        }

        #endregion
    }
}
