/*
 * Drives the button that opens the account web dashboard. Each update stores one input and calls
 * UpdateProperties, which sets the fixed label text and derives visibility and enabled state
 * independently, so the button can be visible yet disabled.
 */
using System;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class AccountWebDashboardButtonViewModel : ButtonViewModel, IControlIsNetworkAvailable, IControlAccountHasWebDashboard, IControlAccountWebDashboardUrl
    {
        private Boolean _isNetworkAvailable;
        private Boolean _accountHasWebDashboard;
        private Uri _accountWebDashboardUrl;

        public AccountWebDashboardButtonViewModel()
        {
            this.UpdateProperties();
        }

        public void UpdateIsNetworkAvailable(Boolean isNetworkAvailable)
        {
            _isNetworkAvailable = isNetworkAvailable;
            this.UpdateProperties();
        }

        public void UpdateAccountHasWebDashboard(Boolean accountHasWebDashboard)
        {
            _accountHasWebDashboard = accountHasWebDashboard;
            this.UpdateProperties();
        }

        public void UpdateAccountWebDashboardUrl(Uri accountWebDashboardUrl)
        {
            _accountWebDashboardUrl = accountWebDashboardUrl;
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            var text = Strings.MyAccountButtonLabel;
            var isVisible = false;
            var isEnabled = false;

            // Visibility depends only on the dashboard flag, not on the network or the URL.
            if(_accountHasWebDashboard)
            {
                isVisible = true;
            }

            // Enabled needs both a network and a non-null URL; for example, with a URL set but no
            // network the button stays disabled.
            if (_isNetworkAvailable && _accountWebDashboardUrl != null)
            {
                isEnabled = true;
            }

            this.Text = text;
            this.IsVisible = isVisible;
            this.IsEnabled = isEnabled;
        }
    }
}
