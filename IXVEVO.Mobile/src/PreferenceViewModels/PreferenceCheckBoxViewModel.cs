using System.ComponentModel;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// A check box showing a stored yes/no preference: checking or clearing it writes the
    /// preference, and a change of the preference shows in the box. A value the administrator set
    /// cannot be changed here, so the box is then disabled with the policy tooltip.
    /// </summary>
    public class PreferenceCheckBoxViewModel : ControlViewModel
    {
        private readonly BoolPreference _preference;

        public PreferenceCheckBoxViewModel(BoolPreference boolPreference)
        {
            _preference = boolPreference;
            _preference.PropertyChanged += PreferencePropertyChanged;

            // Shown from the start; subclasses hide it for an absent device.
            IsVisible = true;
            UpdateProperties();
        }

        /// <summary>
        /// Read from the store on every access; an indeterminate state is stored as false.
        /// </summary>
        public virtual bool? IsChecked
        {
            get { return _preference.Value; }
            set { _preference.Value = (value == true); }
        }

        protected virtual void UpdateProperties()
        {
            bool isOverriddenByPolicy = _preference.IsOverriddenByPolicy;

            IsEnabled = !isOverriddenByPolicy;
            ToolTip = isOverriddenByPolicy ? Strings.OBRANOPolicyMessage : null;
        }

        private void PreferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("IsChecked");
            UpdateProperties();
        }
    }
}
