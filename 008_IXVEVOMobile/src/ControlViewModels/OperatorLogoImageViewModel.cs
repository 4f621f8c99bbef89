namespace IXVEVO.Mobile.ControlViewModels
{
    /// <summary>
    /// Image of the mobile broadband operator's logo; hidden while no logo is set.
    /// </summary>
    public class OperatorLogoImageViewModel : ImageViewModel
    {
    }
}
