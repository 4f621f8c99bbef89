namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Image of the mobile broadband operator's logo.
    /// </summary>
    public class OperatorLogoImageViewModel : ImageViewModel
    {
    }
}
