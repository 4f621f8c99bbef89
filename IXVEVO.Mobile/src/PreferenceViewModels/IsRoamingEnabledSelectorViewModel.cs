using System.Collections.Generic;
using System.ComponentModel;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// Roaming Enabled / Disabled selector over the stored roaming preference: a selection writes
    /// the preference, and a change of the preference moves the selection. Disabled with the
    /// policy tooltip while policy locks the mobile broadband preferences or the administrator set
    /// the roaming value.
    /// </summary>
    public class IsRoamingEnabledSelectorViewModel : SelectorViewModel, IPolicyAllowMbbChangePreferences, IPolicyMbbProfile
    {
        private readonly BoolPreference _isRoamingEnabledPreference;
        private bool _allowMbbChangePreferences = true;
        private string _mbbProfile;

        /// <summary>
        /// True when Enabled is selected.
        /// </summary>
        public override object SelectedValue
        {
            get { return (string)SelectedItem == Strings.EnabledString; }
        }

        public IsRoamingEnabledSelectorViewModel(BoolPreference isRoamingEnabledPreference)
        {
            _isRoamingEnabledPreference = isRoamingEnabledPreference;
            // Disabled first, as the settings page lists them.
            ItemsSource = new List<string> { Strings.DisabledString, Strings.EnabledString };
            IsVisible = true;

            UpdateProperties();
            _isRoamingEnabledPreference.PropertyChanged += IsRoamingEnabledPreferencePropertyChanged;
            PropertyChanged += SelectorPropertyChanged;
        }

        public void UpdateAllowMbbChangePreferences(bool allowMbbChangePreferences)
        {
            _allowMbbChangePreferences = allowMbbChangePreferences;
            UpdateProperties();
        }

        public void UpdateMbbProfile(string mbbProfile)
        {
            _mbbProfile = mbbProfile;
            UpdateProperties();
        }

        private void IsRoamingEnabledPreferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        private void SelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem" && SelectedItem != null)
            {
                _isRoamingEnabledPreference.Value = (bool)SelectedValue;
            }
        }

        private void UpdateProperties()
        {
            bool isEnabled = _allowMbbChangePreferences && string.IsNullOrEmpty(_mbbProfile) && !_isRoamingEnabledPreference.IsOverriddenByPolicy;

            SelectedItem = _isRoamingEnabledPreference.Value ? Strings.EnabledString : Strings.DisabledString;
            IsEnabled = isEnabled;
            ToolTip = isEnabled ? null : Strings.OBRANOPolicyMessage;
        }
    }
}
