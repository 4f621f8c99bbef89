using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.ControlViewModels
{
  /// <summary>
  /// An object that implements the IControlConnectionSettings interface will update
  /// UI elements to reflect the WWAN connection setting reported by the IXVEVO.Mobile.Devices.Wwan
  /// device object.
  /// </summary>
  public interface IControlConnectionSettings
  {
    /// <summary>
    /// Updates the WWAN connection settings.
    /// </summary>
    /// <param name="connectionSettings">
    /// The WWAN connection settings.
    /// </param>
    void UpdateConnectionSettings(Wwan.ConnectionSetting connectionSettings);
  }
}
