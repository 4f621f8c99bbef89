using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The VPN auto-connect check box. While policy enforces the VPN it shows checked, whatever is
    /// stored, and cannot be changed.
    /// </summary>
    public class VpnAutoConnectCheckBoxViewModel : PreferenceCheckBoxViewModel
    {
        private bool _enforceVpn;

        public VpnAutoConnectCheckBoxViewModel(BoolPreference boolPreference)
            : base(boolPreference)
        {
        }

        public override bool? IsChecked
        {
            get { return _enforceVpn || base.IsChecked == true; }
            set { base.IsChecked = value; }
        }

        public void UpdateEnforceVpn(bool enforceVpn)
        {
            _enforceVpn = enforceVpn;
            OnPropertyChanged("IsChecked");
            UpdateProperties();
        }

        protected override void UpdateProperties()
        {
            base.UpdateProperties();

            if (_enforceVpn)
            {
                IsEnabled = false;
                ToolTip = Strings.OBRANOPolicyMessage;
            }
        }
    }
}
