/*
 * Drives the roaming indicator: the tooltip is fixed in the constructor, and UpdateIsRoaming
 * stores the flag before UpdateProperties makes the control visible exactly when roaming is true,
 * hidden otherwise and at construction.
 */
using System;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class IsRoamingControlViewModel : ControlViewModel, IControlIsRoaming
    {
        private Boolean _isRoaming;

        public IsRoamingControlViewModel()
        {
            this.ToolTip = Strings.IndicatorRoaming;
            this.UpdateProperties();
        }

        public void UpdateIsRoaming(Boolean isRoaming)
        {
            _isRoaming = isRoaming;
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            this.IsVisible = _isRoaming;
        }
    }
}
