using System;
using System.Collections.Generic;

using IXVEVO.Mobile.ProviderProfiles;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Automatic carrier profile switching can occur in the following cases:
    /// 1. If the current profile has flag AutomaticProfileSelectionEnabled set,
    ///    and the WWAN provider reports that there is no configured PDP context.
    ///    Exit scenario: WWAN state reports ready.
    /// 2. If the current profile has flag AutomaticProfileSelectionEnabled set,
    ///    and the WWAN provider reports an error regarding a missing subscriber ID.
    ///    Exit scenario: WWAN state changes to PowerOff.
    /// 3. User clicks the "unknown provider" link on the UI to manually step through carrier profiles.
    ///    Exit scenario: Immediately sets WWAN profile.
    /// </summary>
    public class WwanAutoProfileSwitching
    {
        /// <summary>
        /// These flags carry state between calls, so one instance must be kept for the device's
        /// lifetime.
        /// </summary>
        bool _connectAfterReady = false;
        bool _tryAutoSelectNextProfileAfterReady = false;

        /// <summary>
        /// Determines if the first carrier profile should be automatically selected.
        /// </summary>
        /// <example>Sample employment of this method is as follow
        /// <code>
        /// if (_wwanAutoProfileSwitching.ShouldTryAutoSelectFirstProfile(state))
        /// {
        ///     ProviderProfile profile = _wwanAutoProfileSwitching.GetFirstProfile(ProviderProfiles);
        ///     if (profile != null)
        ///     {
        ///         SelectProvider(profile.Index);
        ///     }
        /// }
        /// </code>
        /// </example>
        /// <param name="wwanState">Current WWAN state.</param>
        /// <returns>true if automatic carrier profile switching should occur, false otherwise.</returns>
        public bool ShouldTryAutoSelectFirstProfile(DeviceState wwanState)
        {
            // Only NoConfiguration triggers the first-profile selection.
            return wwanState == DeviceState.NoConfiguration;
        }

        /// <summary>
        /// Gets the first provider profile for auto carrier selection.
        /// </summary>
        /// <param name="providerProfileList">The list of provider profiles to search.</param>
        /// <returns>The first provider profile with the AutomaticProfileSelectionEnabled flag set, or null if there is none.</returns>
        public ProviderProfile GetFirstProfile(List<ProviderProfile> providerProfileList)
        {
            ProviderProfile firstProfile = null;

            // Only the first entry is considered. If it lacks the flag, null is returned even when
            // later profiles have it. A null or empty list also returns null.
            if (providerProfileList != null &&
                providerProfileList.Count > 0 &&
                (providerProfileList[0].CarrierOptions & CarrierOptionsFlags.AutomaticProfileSelectionEnabled)
                != 0)
            {
                firstProfile = providerProfileList[0];
            }

            return firstProfile;
        }

        /// <summary>
        /// Determines if the next carrier profile should be automatically selected.
        /// </summary>
        /// <example>Sample employment of this method is as follow
        /// <code>
        /// if (_wwanAutoProfileSwitching.ShouldTryAutoSelectNextProfileOnError(err, ProviderIndex, state))
        /// {
        ///     ProviderProfile profile = _wwanAutoProfileSwitching.GetNextProfile(ProviderProfiles, ProviderIndex);
        ///     if (profile != null)
        ///     {
        ///         SelectProvider(profile.Index);
        ///     }
        /// }
        /// </code>
        /// </example>
        /// <param name="errorCode">Current error code reported by device driver.</param>
        /// <param name="wwanState">Current WWAN state.</param>
        /// <returns>true if automatic carrier profile switching should occur, false otherwise.</returns>
        public bool ShouldTryAutoSelectNextProfileOnError(uint errorCode, DeviceState wwanState)
        {
            bool selectNextProfile = false;

            // The codes are compared as signed ints, so each uint constant is cast with unchecked.
            switch ((int)errorCode)
            {
                case unchecked((int)0xA3010C1B):
                case unchecked((int)0xA3010C21):
                case unchecked((int)0xA301300A):
                case unchecked((int)0xA30133EB):
                case unchecked((int)0xA30133F4):
                case unchecked((int)0xA30133F5):
                case unchecked((int)0xA30133F6):
                case unchecked((int)0xA30133F7):
                case unchecked((int)0xA30133F8):
                case unchecked((int)0xA30133F9):
                case unchecked((int)0xA30133FA):
                case unchecked((int)0xA301340A):
                    // If the device is not Ready yet, the switch is deferred: the flag makes
                    // ShouldTryAutoSelectNextProfile fire on the next Ready.
                    if (wwanState == DeviceState.Ready)
                    {
                        selectNextProfile = true;
                        _tryAutoSelectNextProfileAfterReady = false;
                    }
                    else
                    {
                        _tryAutoSelectNextProfileAfterReady = true;
                    }

                    break;
                default:
                    break;
            }

            return selectNextProfile;
        }

        /// <summary>
        /// Gets the next provider profile for auto carrier selection.
        /// </summary>
        /// <param name="providerProfileList">The list of provider profiles to search.</param>
        /// <param name="currentProfile">Index of the current profile</param>
        /// <returns>The next provider profile with the AutomaticProfileSelectionEnabled flag set, or null if there is none.</returns>
        public ProviderProfile GetNextProfile(List<ProviderProfile> providerProfileList, int currentProfile)
        {
            ProviderProfile nextProfile = null;

            // If the current profile contains the flag CarrierOptions.AutomaticProfileSelectionEnabled and the 
            // provider reports no PDP context, then grab the next provider profile and, if it is not a custom profile,
            // return it  while setting a flag to indicate we need to connect after ready.
            if (currentProfile >= 0 &&
                (providerProfileList[currentProfile].CarrierOptions &
                 CarrierOptionsFlags.AutomaticProfileSelectionEnabled) != 0 &&
                  !providerProfileList[currentProfile].CustomProfile &&
                currentProfile < (providerProfileList.Count - 1))
            {
                nextProfile = providerProfileList[currentProfile + 1];
                // Side effect: the next Ready state will request a connect through
                // ShouldConnectAfterAutomaticProfileSwitching.
                _connectAfterReady = true;
            }

            return nextProfile;
        }

        /// <summary>
        /// Determines if the next carrier profile should be automatically selected.
        /// </summary>
        /// <example>Sample employment of this method is as follow
        /// <code>
        /// if (_wwanAutoProfileSwitching.ShouldTryAutoSelectNextProfile(state))
        /// {
        ///     ProviderProfile profile = _wwanAutoProfileSwitching.GetNextProfile(ProviderProfiles, ProviderIndex);
        ///     if (profile != null)
        ///     {
        ///         SelectProvider(profile.Index);
        ///     }
        /// }
        /// </code>
        /// </example>
        /// <param name="wwanState">Current WWAN state.</param>
        /// <returns>true if automatic carrier profile switching should occur, false otherwise.</returns>
        public bool ShouldTryAutoSelectNextProfile(DeviceState wwanState)
        {
            bool selectNextProfile = false;

            // A pending deferred switch fires once, on the first Ready, and is then cleared.
            if (_tryAutoSelectNextProfileAfterReady == true)
            {
                if (wwanState == DeviceState.Ready)
                {
                    _tryAutoSelectNextProfileAfterReady = false;
                    selectNextProfile = true;
                }
            }

            if (IsPowerOff(wwanState))
            {
                _tryAutoSelectNextProfileAfterReady = false;
            }

            return selectNextProfile;
        }

        /// <summary>
        /// Determines if the currently selected carrier profile should be activated/connected after automatic carrier switching.
        /// </summary>
        /// <example>Sample employment of this method is as follow
        /// <code>
        /// if (nextProfileToTry == null)
        /// {
        ///     if (_wwanAutoProfileSwitching.ShouldConnectAfterAutomaticProfileSwitching(state))
        ///     {
        ///         Connect();
        ///     }
        /// }
        /// </code>
        /// </example>
        /// <param name="wwanState">Current WWAN state.</param>
        /// <returns>true if the currently selected carrier profile should be activated/connected automatic carrier switching.</returns>
        public bool ShouldConnectAfterAutomaticProfileSwitching(DeviceState wwanState)
        {
            bool connect = false;

            // If the device is ready and we've changed profiles, then connect to the device.
            if ((_connectAfterReady == true) &&
                (wwanState == DeviceState.Ready))
            {
                connect = true;
                _connectAfterReady = false;
            }
            else if (IsPowerOff(wwanState))
            {
                // A power-off state cancels any pending connect.
                _connectAfterReady = false;
            }

            return connect;
        }

        /// <summary>
        /// The same states that PowerDevice shows as not switchable and off, plus Off itself.
        /// </summary>
        private bool IsPowerOff(DeviceState state)
        {
            bool isPowerOff = false;
            switch (state)
            {
                case DeviceState.Unknown:
                case DeviceState.NotPresent:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.PoweringOn:
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    {
                        isPowerOff = true;
                        break;
                    }

                default:
                    break;
            }

            return isPowerOff;
        }
    }
}
