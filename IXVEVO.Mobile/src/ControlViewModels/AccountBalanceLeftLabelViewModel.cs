/*
 * Shows how much data the account has left, but only while the account has a balance limit and the
 * device state is Connected. Each update method stores one input and calls UpdateProperties, which
 * recomputes Text and IsVisible from all stored values, so the inputs can arrive in any order.
 */
using System;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class AccountBalanceLeftLabelViewModel : LabelViewModel, IControlState, IControlAccountHasBalanceLimit, IControlAccountBalanceBytesLeft
    {
        private DeviceState _state;
        private UInt64 _accountBalanceBytesLeft;
        private bool _accountHasBalanceLimit;

        public AccountBalanceLeftLabelViewModel()
        {
            // Runs once so the label starts hidden with null Text.
            this.UpdateProperties();
        }

        public void UpdateState(DeviceState state)
        {
            _state = state;
            this.UpdateProperties();
        }

        public void UpdateAccountBalanceBytesLeft(ulong accountBalanceBytesLeft)
        {
            _accountBalanceBytesLeft = accountBalanceBytesLeft;
            this.UpdateProperties();
        }

        public void UpdateAccountHasBalanceLimit(Boolean accountHasBalanceLimit)
        {
            _accountHasBalanceLimit = accountHasBalanceLimit;
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            var text = (string)null;
            var isVisible = false;

            // Both conditions must hold; a limit while not Connected, or Connected with no limit,
            // leaves Text null and the label hidden.
            if (_accountHasBalanceLimit)
            {
                if (_state == DeviceState.Connected)
                {
                    text = ResourceHelper.DataString(_accountBalanceBytesLeft);
                    isVisible = true;
                }
            }

            this.Text = text;
            this.IsVisible = isVisible;
        }
    }
}
