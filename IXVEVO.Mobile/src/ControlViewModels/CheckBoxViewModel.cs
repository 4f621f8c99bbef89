/*
 * A label view model extended with a three-state checked value, which raises a change notification
 * only when the value really changes.
 */
using System;
using System.Windows;
using IXVEVO.Mobile.Preferences;


namespace IXVEVO.Mobile.ControlViewModels
{
    public class CheckBoxViewModel : LabelViewModel
    {
        public Boolean? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Nullable comparison treats null as a third state, so a change between null and
                // false also notifies, and assigning the same value raises nothing.
                if(_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        private Boolean? _isChecked = false; 
        
        public CheckBoxViewModel()
            : base()
        {
        }
    }
}
