/*
 * Shows or hides a control from an ad hoc flag. The constructor hides it by default, and each
 * UpdateIsAdHoc call stores the flag and copies it straight into IsVisible.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
    public class IsAdHocControlViewModel : ControlViewModel, IControlIsAdHoc
    {
        private bool _isAdHoc = false;
        /// <summary>
        /// Construct an IsAdHocControlViewModel.
        /// </summary>
        public IsAdHocControlViewModel()
        {
            UpdateProperties();
        }

        public void UpdateIsAdHoc(bool isAdHoc)
        {
            _isAdHoc = isAdHoc;
            UpdateProperties();
        }

        /// <summary>
        /// Update the control properties.
        /// </summary>
        private void UpdateProperties()
        {
            IsVisible = _isAdHoc;
        }
    }
}
