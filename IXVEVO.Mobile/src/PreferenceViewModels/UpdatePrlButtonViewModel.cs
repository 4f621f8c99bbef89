using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.PreferenceViewModels
{
    /// <summary>
    /// The button that starts a PRL (preferred roaming list) update; shown and usable under the
    /// same conditions as the configuration update.
    /// </summary>
    public class UpdatePrlButtonViewModel : UpdateConfigButtonViewModel
    {
        protected override string ButtonText
        {
            get { return Strings.PreferencesMobileBroadbandPageUpdatePrlButton; }
        }
    }
}
