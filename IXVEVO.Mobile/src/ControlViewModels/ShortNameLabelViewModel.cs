namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Label that mirrors the last short name pushed through IControlShortName; starts out empty.
    /// </summary>
    public class ShortNameLabelViewModel : LabelViewModel, IControlShortName
    {
        // The short name of the WWAN control.
        private string _shortName = string.Empty;
        /// <summary>
        /// Construct a ShortNameLabelViewModel.
        /// </summary>
        public ShortNameLabelViewModel()
        {
            // Shows the empty short name before the first update.
            UpdateProperties();
        }

        public void UpdateShortName(string shortName)
        {
            _shortName = shortName;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            Text = _shortName;
        }
    }
}
