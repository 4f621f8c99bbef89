using IXVEVO.Mobile.DebugViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile
{
    /// <summary>
    /// View model of the debug window (code ##DEBUG): the mobile broadband modem's diagnostic
    /// values, read through its diag port while the window is open.
    /// </summary>
    public class DebugViewModel : ViewModelBase
    {
        private DebugInfo debugInfo;

        public DebugInfo DebugInfo
        {
            get { return debugInfo; }
            private set
            {
                debugInfo = value;
                OnPropertyChanged("DebugInfo");
            }
        }

        public void OpenDiagPort()
        {
            Wwan.Instance.OpenDiagPort();
        }

        public void CloseDiagPort()
        {
            Wwan.Instance.CloseDiagPort();
        }

        /// <summary>
        /// Reads the values again; while the device cannot be queried the last values stay.
        /// </summary>
        public void Refresh()
        {
            if (WwanHelper.CanQueryDevice(Wwan.Instance))
            {
                DebugInfo = Wwan.Instance.ReadDebugInfo();
            }
        }
    }
}
