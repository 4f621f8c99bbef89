using System.ComponentModel;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// A control (list or text) showing a stored text preference: a new value is written to the
    /// preference, and a change of the preference shows in the control. A value the administrator
    /// set cannot be changed here, so the control is then disabled with the policy tooltip.
    /// </summary>
    public class PreferenceControlViewModel : ControlViewModel
    {
        private readonly Preference<string> _preference;

        public PreferenceControlViewModel(Preference<string> preference)
        {
            _preference = preference;
            _preference.PropertyChanged += PreferencePropertyChanged;

            IsVisible = true;
            UpdateProperties();
        }

        /// <summary>
        /// Read from the store on every access.
        /// </summary>
        public string Value
        {
            get { return _preference.Value; }
            set { _preference.Value = value; }
        }

        private void UpdateProperties()
        {
            bool isOverriddenByPolicy = _preference.IsOverriddenByPolicy;

            IsEnabled = !isOverriddenByPolicy;
            ToolTip = isOverriddenByPolicy ? Strings.OBRANOPolicyMessage : null;
        }

        private void PreferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Value");
            UpdateProperties();
        }
    }
}
