namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Label that mirrors the last operator name pushed through IControlOperatorName.
    /// </summary>
    public class OperatorNameLabelViewModel : LabelViewModel, IControlOperatorName
    {
        // The name of the WWAN network operator service. for example: "AT&T" or "Verizon Wireless".
        private string _operatorName = string.Empty;
        /// <summary>
        /// Construct a OperatorNameLabelViewModel.
        /// </summary>
        public OperatorNameLabelViewModel()
        {
            // Shows the empty operator name before any operator is reported.
            UpdateProperties();
        }

        public void UpdateOperatorName(string operatorName)
        {
            _operatorName = operatorName;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            Text = _operatorName;
        }
    }
}
