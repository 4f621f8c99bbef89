namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Label that mirrors the last radio name pushed through IControlName; empty at first.
    /// </summary>
    public class NameLabelViewModel : LabelViewModel, IControlName
    {
        // The name of the radio provider. For example: "WWAN Radio" or "SiW Fusion Radio".
        string _name = string.Empty;
        /// <summary>
        /// Construct a NameLabelViewModel.
        /// </summary>
        public NameLabelViewModel()
        {
            // Shows the empty name before the first update.
            UpdateProperties();
        }

        public void UpdateName(string name)
        {
            _name = name;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            Text = _name;
        }
    }
}
