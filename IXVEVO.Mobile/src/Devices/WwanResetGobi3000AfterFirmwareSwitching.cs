namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Holds state between calls so the reset happens on the first Ready after a firmware switch.
    /// </summary>
    public class WwanResetGobi3000AfterFirmwareSwitching
    {
        private bool _resetOnReadyAfterFirmwareSwitchingForGobi3000;

        /// <summary>
        /// Determines if a reset should be performed for the specified 
        /// WWAN state and module type.
        /// </summary>
        /// <param name="state">Current <see cref="DeviceState"/>.</param>
        /// <param name="moduleType">Specifices <see cref="IXVEVO.Mobile.Devices.Wwan.ModuleType"/>.</param>
        /// <returns>True if a reset should be performed, false if not.</returns>
        public bool ShouldReset(DeviceState state, Wwan.ModuleType moduleType)
        {
            bool shouldReset = false;

            switch (state)
            {
                case DeviceState.Ready:
                    // The flag is cleared on that first Ready even for other module types, so a
                    // later Ready never triggers a reset.
                    if (_resetOnReadyAfterFirmwareSwitchingForGobi3000 == true)
                    {
                        if (moduleType == Wwan.ModuleType.Gobi3000)
                        {
                            shouldReset = true;
                        }
                        _resetOnReadyAfterFirmwareSwitchingForGobi3000 = false;
                    }
                    break;
                case DeviceState.FirmwareSwitching:
                    _resetOnReadyAfterFirmwareSwitchingForGobi3000 = true;
                    break;
            }

            return shouldReset;
        }
    }
}
