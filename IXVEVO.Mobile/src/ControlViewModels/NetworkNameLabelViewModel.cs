/*
 * Mirrors a network name into the inherited Text property. Text starts empty from the constructor
 * and is overwritten on each UpdateNetworkName call, so a name passes through without formatting.
 */
namespace IXVEVO.Mobile.ControlViewModels
{
    public class NetworkNameLabelViewModel : LabelViewModel, IControlNetworkName
    {
        private string _networkName = string.Empty;
        /// <summary>
        /// Construct a NetworkNameLabelViewModel.
        /// </summary>
        public NetworkNameLabelViewModel()
        {
            UpdateProperties();
        }

        public void UpdateNetworkName(string networkName)
        {
            _networkName = networkName;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            Text = _networkName;
        }
    }
}
