using System;
using System.Windows.Input;

namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// A label that can be clicked: the view binds ButtonCommand, and the owner of the button
    /// handles ButtonClick.
    /// </summary>
    public class ButtonViewModel : LabelViewModel
    {
        private RelayCommand _buttonCommand;

        public event Action ButtonClick;

        public ICommand ButtonCommand
        {
            get
            {
                if (_buttonCommand == null)
                {
                    _buttonCommand = new RelayCommand(param => OnButtonClick());
                }
                return _buttonCommand;
            }
        }

        protected void OnButtonClick()
        {
            Action handler = ButtonClick;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
