namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Label that mirrors the last WWAN data class pushed through IControlDataClass.
    /// </summary>
    public class DataClassLabelViewModel : LabelViewModel, IControlDataClass
    {
        // The data class of the WWAN connection. For example: "LTE" or "3G".
        private string _dataClass = string.Empty;
        /// <summary>
        /// Construct a DataClassLabelViewModel.
        /// </summary>
        public DataClassLabelViewModel()
        {
            // Shows the empty data class before the first update.
            UpdateProperties();
        }

        public void UpdateDataClass(string dataClass)
        {
            _dataClass = dataClass;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            Text = _dataClass;
        }
    }
}
