/*
 * Wraps the prireLor.WiGig service object as the single WiGig device the app uses. The constructor
 * fetches the service, listens for its StateChanged events and seeds State from it; every later
 * state report goes through InternalStateChanged, which hands the assignment to
 * ProcessHelper.UiThreadTryInvoke. Setting State runs PowerDevice's mapping, so Power and
 * IsPowerEnabled follow the device state rather than being stored separately. PowerOn and PowerOff
 * push a transitional state before writing the hardware power flag, and restore the captured state
 * when that write throws. A policy listener refreshes policies when AllowWiGig changes, and one UI
 * prompt callback can be registered for FireUiPrompt.
 */
using System;
using System.ComponentModel;
using System.Windows;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using prireLor;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Class to interact with the WiGig subsystem on the client.
    /// </summary>
    public class WiGig : PowerDevice, IDisposable
    {
        /// <summary>
        /// Kinds of prompt passed to the registered UiPromptHandler through FireUiPrompt.
        /// </summary>
        public enum UiPromptType
        {
            LaunchWiGigUtility
        }

        /// <summary>
        /// Returns true when the handler dealt with the prompt; FireUiPrompt passes this value back
        /// to its own caller.
        /// </summary>
        public delegate bool UiPromptHandler(UiPromptType type);

        /// <summary>
        /// Created once by the static initializer, so the service lookup and event subscriptions in
        /// the constructor run when the type is first initialised.
        /// </summary>
        public static readonly WiGig Instance = new WiGig();

        /// <summary>
        /// Raw state values passed to InternalStateChanged, which casts them to DeviceState, to
        /// show a transition while the hardware power flag is being written.
        /// </summary>
        private const uint PoweringOnCommState = 16;
        private const uint PoweringOffCommState = 15;
        
        /// <summary>
        /// Stays null when the service lookup in the constructor fails; Description,
        /// RefreshPolicies, Dispose and InitializeInternalProperties check for that before using
        /// it.
        /// </summary>
        prireLor.WiGig wigig = null;

        private UiPromptHandler _uiPromptCallback;
        /// <summary>
        /// Guards _uiPromptCallback so that registering, clearing and invoking the callback cannot
        /// overlap across threads.
        /// </summary>
        private readonly object _uiPromptCallbackLock = new object();

        private WiGig()
        {
            Global.Log.TraceIn();
            // If the lookup or the subscription throws, the device is marked NotPresent, and when
            // HandleBadDeviceError returns false the error is also passed to
            // DeviceException.ShowError.
            try
            {
                wigig = (prireLor.WiGig)GetServiceInterfaceFromType(DeviceType.WiGig);
                wigig.StateChanged += InternalStateChanged;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                State = DeviceState.NotPresent;
            }
            // Subscribed even when the service lookup failed; Dispose removes this handler again.
            IXVEVO.Mobile.Policies.WiGigPolicies.Instance.PropertyChanged += PolicyChanged;
            // Reads the current state from the service when it exists; otherwise the NotPresent
            // set in the catch block stays.
            InitializeInternalProperties();
            Global.Log.TraceOut();
        }

        public void Dispose()
        {
            IXVEVO.Mobile.Policies.WiGigPolicies.Instance.PropertyChanged -= PolicyChanged;
            if (wigig != null)
            {
                // Detaching from the service can throw; the error is only logged at verbose level,
                // so disposal still completes.
                try
                {
                    wigig.StateChanged -= InternalStateChanged;
                }
                catch (Exception exception)
                {
                    Global.Log.Verbose(exception.Message);
                }
            }
        }

        public override DeviceType Type
        {
            // Returning WiGig selects the WiGig branches in PowerDevice.UpdatePowerProperties,
            // where DisabledByDeviceManager and NotReady leave both Power and IsPowerEnabled
            // false.
            get { return DeviceType.WiGig; }
        }

        public override string Name
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.DeviceNameWiGig; }
        }

        public override string ShortName
        {
            get { return IXVEVO.Mobile.Resource.Properties.Strings.ShortDeviceNameWiGig; }
        }

        public override string Description
        {
            get
            {
                string description = string.Empty;

                if (wigig != null)
                {
                    try
                    {
                        description = wigig.DeviceName;
                    }
                    catch (Exception exception)
                    {
                        // On failure the exception text itself is returned in place of the device
                        // name.
                        Global.Log.Error(exception.Message);
                        DeviceException.HandleBadDeviceError(exception);

                        description = exception.Message;
                    }
                }

                return description;
            }
        }

        public override bool PowerToggle()
        {
            bool result;
            // Decides from the Power property, which is derived from State, not from the hardware
            // flag that PowerOn and PowerOff read.
            if (!Power)
            {
                result = PowerOn();
            }
            else
            {
                result = PowerOff();
            }

            return result;
        }

        public override bool PowerOn()
        {
            bool result = true;

            // Captured so that a failed power write can put the previous state back.
            DeviceState oldState = this.State;

            try
            {

                // The transitional state is only shown when the hardware reports power off;
                // otherwise the write is repeated as a forced power on.
                if (!wigig.Power)
                {
                    this.InternalStateChanged(PoweringOnCommState);
                    Global.Log.Information("Powering on");
                }
                else
                {
                    Global.Log.Information("Forcing power on");
                }
                
                wigig.Power = true;
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);
                
                // Round-trips the saved DeviceState through uint so the restore goes through the
                // same UI-thread path as device events.
                this.InternalStateChanged((uint)oldState);

                result = false;
            }


            return result;
        }
        
        public override bool PowerOff()
        {
            Global.Log.TraceIn();
            bool result = true;

            // Captured so that a failed power write can put the previous state back.
            DeviceState oldState = this.State;

            try
            {

                // The transitional state is only shown when the hardware reports power on;
                // otherwise the write is repeated as a forced power off.
                if (wigig.Power)
                {
                    this.InternalStateChanged(PoweringOffCommState);
                    Global.Log.Information("Powering off");
                }
                else
                {
                    Global.Log.Information("Forcing power off");
                }

                wigig.Power = false;

            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                if (!DeviceException.HandleBadDeviceError(exception))
                    DeviceException.ShowError(this, exception);

                this.InternalStateChanged((uint)oldState);

                result = false;
            }

            Global.Log.TraceOut("Returning: {0}", result);

            return result;
        }

        
        /// <summary>
        /// Returns true when there is no service object, since nothing was attempted, and false
        /// only when the service call throws.
        /// </summary>
        public bool RefreshPolicies()
        {
            bool result = true;

            if (wigig != null)
            {
                try
                {
                    wigig.RefreshPolicies();
                }
                catch (Exception exception)
                {
                    Global.Log.Error(exception.Message);
                    DeviceException.HandleBadDeviceError(exception);
                    
                    result = false;
                }
            }

            return result;
        }
 
        /// <summary>
        /// Only the six listed states count as allowed in airplane mode; every other state,
        /// including On and Connected, returns false.
        /// </summary>
        public override bool StateIsAllowableInAirplaneMode(DeviceState state)
        {
            bool result = false;

            switch (state)
            {
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.PoweringOff:
                    result = true;
                    break;
                default:
                    break;
            }

            return result;
        }


        public bool FireUiPrompt(UiPromptType type)
        {
            bool uiPromptHandled = false;

            Global.Log.Verbose("FireUiPrompt: " + type);

            // The thread check applies only while an Application exists; callers off its
            // dispatcher thread get an exception instead of a prompt.
            if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
            {
                throw new Exception("FireUiPrompt called by asynchronous thread");
            }

            // The callback runs while the lock is held, so a concurrent register or unregister
            // waits until it returns.
            lock (_uiPromptCallbackLock)
            {
                // With no handler registered, the prompt counts as not handled and false is
                // returned.
                if (_uiPromptCallback != null)
                {
                    uiPromptHandled = _uiPromptCallback(type);
                }
            }

            return uiPromptHandled;
        }

        public void RegisterUiPromptCallback(UiPromptHandler handler)
        {
            lock (_uiPromptCallbackLock)
            {
                // Replaces any earlier handler; only one callback is kept at a time.
                _uiPromptCallback = handler;
            }
        }

        public void UnregisterUiPromptCallback()
        {
            lock (_uiPromptCallbackLock)
            {
                _uiPromptCallback = null;
            }
        }

        private void InitializeInternalProperties()
        {
            Global.Log.TraceIn();
            if (wigig != null)
            {
                try
                {
                    // The service's state value is cast directly to DeviceState; if reading it
                    // throws, State becomes Unknown.
                    State = (DeviceState)wigig.State;
                }
                catch (Exception exception)
                {
                    Global.Log.Error(exception.Message);
                    if (!DeviceException.HandleBadDeviceError(exception))
                        DeviceException.ShowError(this, exception);

                    State = DeviceState.Unknown;
                }
            }

            UpdateProperties();
            Global.Log.TraceOut();
        }

        private void UpdateProperties()
        {
        }
        
        private void InternalStateChanged(uint newState)
        {
            Global.Log.TraceIn();

            // The new state is logged on the calling thread before the assignment is handed off.
            Global.Log.Information(
                "Device: {0}, State changed: {1}",
                this.Name,
                (DeviceState)newState);

            //Move State to a thread that fits our component model
            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                // Setting State raises the PowerDevice change notifications and recomputes Power
                // and IsPowerEnabled.
                this.State = (DeviceState)newState;
                this.UpdateProperties();
            });

            Global.Log.TraceOut();
        }

        private void PolicyChanged(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                // Only AllowWiGig changes trigger a refresh; the result of RefreshPolicies is
                // ignored here, since its failures are already logged there.
                case "AllowWiGig":
                    RefreshPolicies();
                    break;
                default:
                    break;
            }
        }
    }
}
