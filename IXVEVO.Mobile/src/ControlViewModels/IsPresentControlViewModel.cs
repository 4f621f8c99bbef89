/*
 * Makes a control visible exactly when the last reported presence flag is true; the constructor
 * applies the initial false, so it starts hidden.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
    public class IsPresentControlViewModel : ControlViewModel, IControlIsPresent
    {
        private bool _isPresent;

        public IsPresentControlViewModel()
        {
            UpdateProperties();
        }

        #region IControlIsPresent implementation

        public void UpdateIsPresent(bool isPresent)
        {
            _isPresent = isPresent;
            UpdateProperties();
        }

        #endregion

        #region Private methods

        private void UpdateProperties()
        {
            IsVisible = _isPresent;
        }

        #endregion
    }
}
