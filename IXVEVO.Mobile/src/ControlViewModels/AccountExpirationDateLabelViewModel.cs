/*
 * Shows the account's expiration date as a short date, only while the account has an expiration
 * date and the device state is Connected. Every update method stores its input and calls
 * UpdateProperties, which recomputes Text and IsVisible from the stored values.
 */
using System;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class AccountExpirationDateLabelViewModel : LabelViewModel, IControlState, IControlAccountHasExpirationDate, IControlAccountExpirationDate
    {
        private DeviceState _state;
        private bool _accountHasExpirationDate;
        /// <summary>
        /// Holds the construction time until UpdateAccountExpirationDate runs; it is shown only
        /// once the has-date flag is set and the device is Connected.
        /// </summary>
        private DateTime _accountExpirationDate = DateTime.Now;

        public AccountExpirationDateLabelViewModel()
        {
            this.UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            this.UpdateProperties();
        }

        public void UpdateAccountHasExpirationDate(bool accountHasExpirationDate)
        {
            _accountHasExpirationDate = accountHasExpirationDate;
            this.UpdateProperties();
        }

        public void UpdateAccountExpirationDate(DateTime accountExpirationDate)
        {
            _accountExpirationDate = accountExpirationDate;
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            var text = (string)null;
            var isVisible = false;

            if (_accountHasExpirationDate)
            {
                if (_state == DeviceState.Connected)
                {
                    // ToShortDateString follows the current culture's short date pattern.
                    text = _accountExpirationDate.ToShortDateString();
                    isVisible = true;
                }
            }

            this.Text = text;
            this.IsVisible = isVisible;
        }
    }
}
