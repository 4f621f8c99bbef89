/*
 * Adds label text and a foreground brush to ControlViewModel, each raising a change notification
 * only when the new value differs.
 */
#region Usings

using System.Windows.Media;

#endregion

namespace IXVEVO.Mobile.ControlViewModels
{
    public class LabelViewModel : ControlViewModel
    {
        private string _text;
        private Brush _foregroundColor;

        public string Text
        {
            get
            {
                return _text;
            }
            // Only subclasses set Text, while ForegroundColor has a public setter.
            protected set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }
        
        public Brush ForegroundColor
        {
            get
            {
                return _foregroundColor;
            }
            set
            {
                // Brushes compare by reference, so assigning a new brush of the same colour still
                // raises a notification.
                if (_foregroundColor != value)
                {
                    _foregroundColor = value;
                    OnPropertyChanged("ForegroundColor");
                }
            }
        }
    }
}
