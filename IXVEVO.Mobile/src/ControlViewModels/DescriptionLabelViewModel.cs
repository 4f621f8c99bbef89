/*
 * Holds a description string and mirrors it into the inherited Text property. The constructor and
 * UpdateDescription both go through UpdateProperties, so Text starts empty and follows each
 * update.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
    public class DescriptionLabelViewModel : LabelViewModel, IControlDescription
    {
        // The full description of the control.
        private string _description = string.Empty;
        /// <summary>
        /// Construct a DescriptionLabelViewModel.
        /// </summary>
        public DescriptionLabelViewModel()
        {
            UpdateProperties();
        }

        public void UpdateDescription(string description)
        {
            _description = description;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            Text = _description;
        }
    }
}
