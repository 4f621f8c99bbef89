/*
 * Base for control view models: holds the enabled, visible and tooltip state that subclasses set
 * and views bind to. Each setter raises a change notification through OnPropertyChanged only when
 * the value actually differs.
 */
#region Usings

using System.Windows;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class ControlViewModel : ViewModelBase
    {
        private bool _isEnabled = true;
        /// <summary>
        /// Starts false, so a control is hidden until a subclass sets IsVisible to true.
        /// </summary>
        private bool _isVisible = false;
        private string _toolTip;

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            protected set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Collapsed frees the element's layout space, while HideableVisibility uses Hidden and
        /// keeps it; both are computed from _isVisible and have no setter.
        /// </summary>
        public Visibility CollapsibleVisibility
        {
            get { return _isVisible ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility HideableVisibility
        {
            get { return _isVisible ? Visibility.Visible : Visibility.Hidden; }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            protected set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                    // The two Visibility properties have no backing field, so their notifications
                    // must be raised here whenever IsVisible changes, or bound views would keep
                    // the old visibility.
                    OnPropertyChanged("CollapsibleVisibility");
                    OnPropertyChanged("HideableVisibility");
                }
            }
        }

        public string ToolTip
        {
            get
            {
                return _toolTip;
            }
            protected set
            {
                // Strings compare by value here, so assigning an equal tooltip raises no
                // notification.
                if (_toolTip != value)
                {
                    _toolTip = value;
                    OnPropertyChanged("ToolTip");
                }
            }
        }
    }
}
