namespace IXVEVO.Mobile.AirplaneMode
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using IXVEVO.Mobile.Devices;
    using Devices = IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.Preferences;
    using IXVEVO.Mobile.Resource.Properties;
    using MessageBoxImage = System.Windows.MessageBoxImage;

    /// <summary>
    /// This class orchestrates all phases of entering and exiting Airplane Mode.
    /// </summary>
    public class AirplaneModeManager : ViewModelBase, IDisposable
    {
        /// <summary>
        /// A singleton is used instead of a static class.
        /// The singleton is used by XAML to bind the airplane mode view image
        /// as well as the commands to the UI View code.
        /// </summary>
        public static readonly AirplaneModeManager Instance = new AirplaneModeManager();

        /// <summary>
        /// This private class tracks the power-off and power-on status of all power devices.
        /// </summary>
        private class PowerOperationTracker
        {
            /// <summary>
            /// An enum can be used to identify a specific power operation.
            /// </summary>
            public enum Operation
            {
                /// <summary>
                /// Used with PowerOperationTracker methods to identify a power-off operation.
                /// </summary>
                PowerOff = 0,

                /// <summary>
                /// Used with PowerOperationTracker methods to identify a power-on operation.
                /// </summary>
                PowerOn
            }

            /// <summary>
            /// PowerOperationStatus is a private class that tracks whether a power operation
            /// for a device is pending. Since the PowerOperationTracker is itself a private
            /// class, the space for accidentally misusing PowerOperationStatus is exceedingly
            /// small; therefore, the AccessModifier will not be specified for the nested
            /// PowerOperationStatus class, the DeviceType and power operation pending status
            /// members, or their properties
            /// </summary>
            private class PowerOperationStatus
            {
                /// <summary>
                /// DeviceType backing field
                /// </summary>
                private IXVEVO.Mobile.Devices.DeviceType _deviceType;

                /// <summary>
                /// Power on pending backing field
                /// </summary>
                private bool _powerOnPending;

                /// <summary>
                /// Power off pending backing field
                /// </summary>
                private bool _powerOffPending;

                /// <summary>
                /// DeviceType public property
                /// </summary>
                public IXVEVO.Mobile.Devices.DeviceType DeviceType
                {
                    get
                    {
                        return this._deviceType;
                    }

                    private set
                    {
                        if (this._deviceType != value)
                        {
                            this._deviceType = value;
                        }
                    }
                }

                /// <summary>
                /// PowerOnPending public property
                /// </summary>
                public bool PowerOnPending
                {
                    get
                    {
                        return this._powerOnPending;
                    }

                    set
                    {
                        if (this._powerOnPending != value)
                        {
                            this._powerOnPending = value;
                        }
                    }
                }

                /// <summary>
                /// PowerOffPending public property
                /// </summary>
                public bool PowerOffPending
                {
                    get
                    {
                        return this._powerOffPending;
                    }

                    set
                    {
                        if (this._powerOffPending != value)
                        {
                            this._powerOffPending = value;
                        }
                    }
                }

                /// <summary>
                /// IsPending public property
                /// </summary>
                public bool IsPending
                {
                   get
                   {
                       return this.PowerOnPending || this.PowerOffPending;
                   }
                }

                /// <summary>
                /// Constructor for the PowerOperationStatus class
                /// </summary>
                /// <param name="deviceType">Device type</param>
                public PowerOperationStatus(IXVEVO.Mobile.Devices.DeviceType deviceType)
                {
                    this.DeviceType = deviceType;
                }

                /// <summary>
                /// ToString of the PowerOperationStatus
                /// </summary>
                /// <returns>String representation of the PowerOperationStatus</returns>
                public override string ToString()
                {
                    return string.Format("DeviceType={0}, PowerOnPending={1}, PowerOffPending={2}", this.DeviceType, this.PowerOnPending, this.PowerOffPending);            
                }
            }

            /// <summary>
            /// The tracker maintains a list of power operation statuses, one per possible power device
            /// </summary>
            private List<PowerOperationStatus> _statuses = new List<PowerOperationStatus>();

            /// <summary>
            /// Constructor for the PowerOperationTracker class
            /// </summary>
            public PowerOperationTracker()
            {
                this._statuses.Clear();
                // The tracker holds one status for each device in PowerDeviceList at the time it
                // is built. A device type not in that list has no status, so Set and Get calls for
                // it log an error and return false.
                foreach (IXVEVO.Mobile.Devices.Device device in IXVEVO.Mobile.Devices.All.Instance.PowerDeviceList)
                {
                    this._statuses.Add(new PowerOperationStatus(device.Type));
                }
            }

            /// <summary>
            /// Log logs the list of power operation statuses
            /// </summary>
            public void Log()
            {
                Global.Log.Verbose("Current list of power operation statuses:");

                foreach (PowerOperationStatus status in this._statuses)
                {
                    Global.Log.Verbose("DeviceType={0}, PowerOnPending={1}, PowerOffPending={2}", status.DeviceType, status.PowerOnPending, status.PowerOffPending);
                }          
            }

            /// <summary>
            /// The Clear method sets all power-on pending and power-ff pending
            /// values to false in all power operation statuses in the tracker
            /// </summary>
            public void Clear()
            {
                foreach (PowerOperationStatus status in this._statuses)
                {
                    status.PowerOffPending = status.PowerOnPending = false;
                }
            }

            /// <summary>
            /// GetStatus returns the power operation status for the specified device type
            /// </summary>
            /// <param name="deviceType">The device type to get the statis for</param>
            /// <returns>The status corresponding to deviceType</returns>
            private PowerOperationStatus GetStatus(IXVEVO.Mobile.Devices.DeviceType deviceType)
            {
                // If the list holds duplicate device types, only the first match is ever used.
                PowerOperationStatus status = null;

                foreach (PowerOperationStatus current in this._statuses)
                {
                    if (deviceType == current.DeviceType)
                    {
                        status = current;
                        break;
                    }
                }

                return status;
            }

            /// <summary>
            /// SetPowerOnPending sets the power-on pending status for the specified device
            /// </summary>
            /// <param name="deviceType">The device type to set the power-on pending status for</param>
            /// <param name="pending">True sets the pending status to true; false sets the pending status to false</param>
            public void SetPowerOnPending(IXVEVO.Mobile.Devices.DeviceType deviceType, bool pending)
            {
                this.SetPending(deviceType, IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.PowerOperationTracker.Operation.PowerOn, pending);
            }

            /// <summary>
            /// GetPowerOnPending returns the power-on operation pending status for the specified device type
            /// </summary>
            /// <param name="deviceType">The device type to get the pending status for</param>
            /// <returns>True if power-on pending is true for the specified device type; false otherwise</returns>
            public bool GetPowerOnPending(IXVEVO.Mobile.Devices.DeviceType deviceType)
            {
                return this.GetPending(deviceType, IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.PowerOperationTracker.Operation.PowerOn);
            }
            
            /// <summary>
            /// SetPowerOffPending sets the power-off pending status for the specified device
            /// </summary>
            /// <param name="deviceType">The device type to set the power-off pending status for</param>
            /// <param name="pending">True sets the pending status to true; false sets the pending status to false</param>
            public void SetPowerOffPending(IXVEVO.Mobile.Devices.DeviceType deviceType, bool pending)
            {
                this.SetPending(deviceType, IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.PowerOperationTracker.Operation.PowerOff, pending);
            }

            /// <summary>
            /// GetPowerOffPending returns the power-off operation pending status for the specified device type
            /// </summary>
            /// <param name="deviceType">The device type to get the pending status for</param>
            /// <returns>True if power-off pending is true for the specified device type; false otherwise</returns>
            public bool GetPowerOffPending(IXVEVO.Mobile.Devices.DeviceType deviceType)
            {
                return this.GetPending(deviceType, IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.PowerOperationTracker.Operation.PowerOff);
            }

            /// <summary>
            /// SetPending sets the pending power operation status for the specified device type
            /// </summary>
            /// <param name="deviceType">The device type to set the pending status for</param>
            /// <param name="isPowerOnOperation">True indicates that the pending status
            /// being set is the power-on status; false indicates that the pending
            /// status being set is the power-off status</param>
            /// <param name="pending">Sets the pending status</param>
            /// <returns>True if the status was changed; false otherwise</returns>
            public bool SetPending(IXVEVO.Mobile.Devices.DeviceType deviceType, bool isPowerOnOperation, bool pending)
            {
                // This maps true to PowerOn and false to PowerOff, so callers can pass a device's
                // current power reading to mark the operation that reading completes.
                return this.SetPending(deviceType, isPowerOnOperation ? PowerOperationTracker.Operation.PowerOn : PowerOperationTracker.Operation.PowerOff,  pending);
            }

            /// <summary>
            /// SetPending sets the pending power operation status for the specified device type
            /// </summary>
            /// <param name="deviceType">The device type to set the pending status for</param>
            /// <param name="operation">The operation to set the pending status for</param>
            /// <param name="pending">Sets the pending status</param>
            /// <returns>True if the status was changed; false otherwise</returns>
            public bool SetPending(IXVEVO.Mobile.Devices.DeviceType deviceType, PowerOperationTracker.Operation operation, bool pending)
            {
                bool changed = false;
                PowerOperationStatus status = this.GetStatus(deviceType);

                // A missing status reports "not changed" rather than throwing, so a caller cannot
                // tell a missing device from a value that was already set.
                if (status == null)
                {
                    Global.Log.Error("Power operation status for device type {0} not found", deviceType);
                }
                else if (operation == PowerOperationTracker.Operation.PowerOn)
                {
                    if (pending != status.PowerOnPending)
                    {
                        status.PowerOnPending = pending;
                        changed = true;
                    }
                }
                else if (operation == PowerOperationTracker.Operation.PowerOff)
                {
                    if (pending != status.PowerOffPending)
                    {
                        status.PowerOffPending = pending;
                        changed = true;
                    }
                }
                else
                {
                    Global.Log.Error("Invalid operation value {0}", operation);
                }
                
                return changed;
            }

            /// <summary>
            /// GetPending gets the pending power operation status for the specified device
            /// </summary>
            /// <param name="deviceType">The device type to get the pending status for</param>
            /// <param name="operation">The operation to get the pending status for</param>
            /// <returns>The pending power operation status</returns>
            public bool GetPending(IXVEVO.Mobile.Devices.DeviceType deviceType, PowerOperationTracker.Operation operation)
            {
                bool pending = false;
                PowerOperationStatus status = this.GetStatus(deviceType);

                // A missing device reads as not pending. A state change from such a device is
                // therefore never ignored.
                if (status == null)
                {
                    Global.Log.Error("Power operation status for device type {0} not found", deviceType);
                }
                else if (operation == PowerOperationTracker.Operation.PowerOn)
                {
                    pending = status.PowerOnPending;
                }
                else if (operation == PowerOperationTracker.Operation.PowerOff)
                {
                    pending = status.PowerOffPending;
                }
                else
                {
                    Global.Log.Error("Invalid operation {0}", operation);
                }

                return pending;
            }

            /// <summary>
            /// GetPending gets the pending power operation status for the specified device
            /// </summary>
            /// <param name="deviceType">The device type to get the pending status for</param>
            /// <returns>The pending power operation status</returns>
            public bool GetPending(IXVEVO.Mobile.Devices.DeviceType deviceType)
            {
                bool pending = false;
                PowerOperationStatus status = this.GetStatus(deviceType);

                if (status == null)
                {
                    Global.Log.Error("Power operation status for device type {0} not found", deviceType);
                }
                else
                {
                    pending = status.IsPending;
                }

                return pending;
            }

            /// <summary>
            /// IsPending gets the pending status for any power operation
            /// </summary>
            public bool IsPending
            {
                // This is true if any device has either flag set. A single stuck device keeps
                // airplane mode from being changed until the timeout clears all flags.
                get
                {
                    Global.Log.TraceIn();
                    bool pending = false;

                    foreach (PowerOperationStatus status in this._statuses)
                    {
                        if (status.IsPending)
                        {
                            pending = true;
                            break;
                        }
                    }

                    Global.Log.TraceOut("Returning {0}", pending);
                    return pending;
                }
            }
        }

        /// <summary>
        /// Long-running enter and exit AirplaneMode operations timeout after 1 minute
        /// </summary>
        private const int _operationTimeoutSeconds = 60;

        /// <summary>
        ///  The AirplaneMode variable set state
        /// </summary>
        private volatile bool _airplaneMode = IXVEVO.Mobile.Preferences.General.Instance.AirplaneMode;

        /// <summary>
        /// True when the manager is monitoring device state changes; otherwise it is false
        /// </summary>
        private volatile bool _started;

        /// <summary>
        /// True when every power device sends state changed events to this class; otherwise it is false.
        /// </summary>
        private volatile bool _subscribed;

        /// <summary>
        /// True when airplane mode can change; false when it is not possible to change
        /// airplane mode, for example because a power operations is pending.
        /// </summary>
        private volatile bool _isAirplaneModeEnabled;

        /// <summary>
        /// Singleton ctor
        /// </summary>
        private AirplaneModeManager()
        {
            Global.Log.TraceIn();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Creates a timer that will timeout and restore the GUI to the proper state if certain operations
        /// take too long.
        /// </summary>
        private System.Threading.Timer _timeoutTimer;

        /// <summary>
        /// containst the status of power operations for all power devices.
        /// </summary>
        private PowerOperationTracker _powerOperationStatus = new PowerOperationTracker();

        /// <summary>
        /// Disposes the manager by stopping it
        /// </summary>
        public void Dispose()
        {
            Global.Log.TraceIn();
            // Dispose only unsubscribes. A running timeout timer is not disposed here and can
            // still fire.
            Stop();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// This method starts the manager by subscribing to all power device state
        /// changes. If the AirplaneMode preference (restored from a preferences file
        /// when Preferences.General is instantiated) is true, the device is entered into
        /// airplane mode.
        /// </summary>
        public bool Start()
        {
            Global.Log.TraceIn();
            if (!this._started)
            {
                // Subscribing happens before entering the mode so that the power-off events it
                // starts are received. Otherwise the pending flags would never clear and the
                // timeout would fire.
                this.SubscribeForDeviceStateChanges();

                // The stored preference is read here, not the _airplaneMode field. Because
                // _airplaneMode is initialized from the same preference, the AirplaneMode setter
                // sees no change on this path and raises no PropertyChanged.
                if (IXVEVO.Mobile.Preferences.General.Instance.AirplaneMode)
                {
                    this.EnterAirplaneMode(false);
                }

                // _started is set only after the enter call. UpdateProperties inside
                // EnterAirplaneMode therefore still reports the mode as not changeable.
                this._started = true;
                this.UpdateProperties();
                Global.Log.Verbose("AirplaneModeManager started");
            }

            Global.Log.TraceOut("Returning {0}", this._started);
            return this._started;
        }

        /// <summary>
        /// This method stop the manager by unsubscribing to all power device state changes
        /// </summary>
        public bool Stop()
        {
            Global.Log.TraceIn();
            if (this._started)
            {
                // Stopping does not leave airplane mode or restore power. The mode and the saved
                // preferences stay as they are for the next Start.
                this.UnsubscribeFromDeviceStateChanges();
                this._started = false;
                Global.Log.Verbose("AirplaneModeManager stopped");
            }

            Global.Log.TraceOut("Returning {0}", !this._started);
            return !this._started;
        }

        /// <summary>
        /// IsAirplaneModeEnabled has protected set access and public get access
        /// </summary>
        public virtual bool IsAirplaneModeEnabled
        {
            get
            {
                Global.Log.TraceIn();
                bool result = this._isAirplaneModeEnabled;
                Global.Log.TraceOut("Returning {0}", result);
                return result;
            }

            protected set
            {
                Global.Log.TraceIn("value={0}", value);
                if (this._isAirplaneModeEnabled != value)
                {
                    this._isAirplaneModeEnabled = value;

                    // raise an event that IsAirplaneModeEnabled property has changed
                    this.OnPropertyChanged("IsAirplaneModeEnabled");
                }
                Global.Log.TraceOut();
            }
        }

        /// <summary>
        /// This is the actual AirplaneMode variable also used to carry the previous set state
        /// </summary>
        public bool AirplaneMode
        {
            get
            {
                Global.Log.TraceIn();
                Global.Log.TraceOut("Returning: {0}", this._airplaneMode);
                return this._airplaneMode;
            }

            private set
            {
                Global.Log.TraceIn("value={0}", value);
                if (this._airplaneMode != value)
                {
                    // The new value is also written to the persisted preference, so Start
                    // re-enters airplane mode on the next launch. Change notification fires only
                    // on a real change.
                    this._airplaneMode = Preferences.General.Instance.AirplaneMode = value;
                    Global.Log.Information("Airplane Mode: {0}", this._airplaneMode ? "ON" : "OFF");

                    // raise an event that AirplaneMode property has changed
                    this.OnPropertyChanged("AirplaneMode");
                }

                Global.Log.TraceOut();
            }
        }

        /// <summary>
        /// UpdateProperties updates the dependent properties
        /// </summary>
        public void UpdateProperties()
        {
            Global.Log.TraceIn();

            IXVEVO.Mobile.Devices.DeviceState wwanState = IXVEVO.Mobile.Devices.Wwan.Instance.State;
            Global.Log.Verbose("wwanState is {0}", wwanState);

            // The mode can be changed only when all four conditions hold: the manager is started,
            // Wwan is not in the middle of connecting or disconnecting, at least one power button
            // is enabled, and no power operation is pending. Any one of them failing disables the
            // control.
            bool isAirplaneModeEnabled = this._started;
            isAirplaneModeEnabled &= !(wwanState == IXVEVO.Mobile.Devices.DeviceState.Connecting);
            isAirplaneModeEnabled &= !(wwanState == IXVEVO.Mobile.Devices.DeviceState.Disconnecting);
            isAirplaneModeEnabled &= this.AnyPowerButtonEnabled;
            isAirplaneModeEnabled &= !this.IsPending;
            this.IsAirplaneModeEnabled = isAirplaneModeEnabled;
            Global.Log.Verbose("AirplaneModeManager.IsAirplaneModeEnabled is now {0}", this.IsAirplaneModeEnabled);

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Launches a background thread to set the airplane mode state to the specified value.
        /// 
        /// A background thread is used because setting airplane mode can take several seconds,
        /// and this delay needs to not freeze the UI thread.
        /// </summary>
        /// <param name="on">The desired airplane mode state</param>
        public void SetAirplaneModeOnNewThread(bool on)
        {
            Global.Log.TraceIn("on={0}", on);
            // Each call starts its own thread, and nothing here serializes two such threads.
            Thread thread = new Thread(SetAirplaneModeThreadProc);
            thread.Start(on);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the airplane mode state
        /// </summary>
        /// <param name="on">The desired airplane mode state</param>
        public void SetAirplaneMode(bool on)
        {
            Global.Log.TraceIn("on={0}", on);
            // Asking for the current mode does nothing, so power states are not saved again and no
            // timer is started. Two requests for the same mode therefore do not overwrite the
            // saved normal power states with the all-off state.
            if (this.AirplaneMode != on)
            {
                Global.Log.Verbose("SetAirplaneMode: " + on);
                if (on)
                {
                    this.EnterAirplaneMode(true);
                }
                else
                {
                    this.ExitAirplaneMode();
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Used by StartTimeoutTimer to start the timeout timer. When the timer reaches its due time,
        /// this method is called to log additional information and restore the UI to the correct state.
        /// </summary>
        /// <param name="state">This param is ignored</param>
        private void TimeoutTimerCallback(object state)
        {
            Global.Log.TraceIn("state={0}", (state != null) ? state.ToString() : StringHelper.NullProxy((string)null));
            Global.Log.Error("Airplane mode power operation(s) timed out");
            this._powerOperationStatus.Log();
            this.StopTimeoutTimer();

            // The timeout ends airplane mode only when something is still powered. If every radio
            // reached power-off but an event was missed, the mode stays on and only the pending
            // flags are cleared.
            if (this.AirplaneMode && Devices.All.Instance.AnyPowerOn)
            {
                this.AirplaneMode = false;
                MessageNotification.Show(Resource.Properties.Strings.AirplaneModeTimedOut, MessageBoxImage.Hand);
            }

            // Flags are cleared after the check above so a stalled operation cannot keep
            // IsAirplaneModeEnabled false forever. Without this, the user could never toggle
            // airplane mode again after a timeout.
            this._powerOperationStatus.Clear();
            this.UpdateProperties();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Used by EnterAirplaneMode do instantiate the timeout timer if necessary and
        /// start it.
        /// </summary>
        private void StartTimeoutTimer()
        {
            Global.Log.TraceIn();
            // Stopping first disposes any running timer, so the null check below always creates a
            // new one. Each new enter or exit operation therefore restarts the full 60-second
            // window instead of inheriting what remains of an older one.
            this.StopTimeoutTimer();

            if (this._timeoutTimer == null)
            {
                this._timeoutTimer = new System.Threading.Timer(this.TimeoutTimerCallback);
                // A period of 0 makes the timer fire once, 60 * 1000 = 60000 ms after it starts.
                // It does not repeat.
                this._timeoutTimer.Change(_operationTimeoutSeconds * 1000, 0);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Used to stop the timeout timer and release it.
        /// </summary>
        private void StopTimeoutTimer()
        {
            Global.Log.TraceIn();
            
            if (this._timeoutTimer != null)
            {
                this._timeoutTimer.Dispose();
                this._timeoutTimer = null;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// SubscribeForDeviceStateChanges subscribes to State propertyChanged events
        /// on all power-capable devices.
        /// </summary>
        private void SubscribeForDeviceStateChanges()
        {
            Global.Log.TraceIn();
            if (!this._subscribed)
            {
                foreach (IXVEVO.Mobile.Devices.Device device in IXVEVO.Mobile.Devices.All.Instance.PowerDeviceList)
                {
                    // Monitor the state property
                    device.StateChanged += this.DeviceStateChangedHandler;

                    // Also monitor the power property
                    device.PropertyChanged += this.DevicePropertyChangedHandler; 
                }

                this._subscribed = true;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// UnsubscribeFromDeviceStateChanges unsubscribes from State propertyChanged events
        /// on all power-capable devices.
        /// </summary>
        private void UnsubscribeFromDeviceStateChanges()
        {
            Global.Log.TraceIn();
            if (this._subscribed)
            {
                foreach (IXVEVO.Mobile.Devices.Device device in IXVEVO.Mobile.Devices.All.Instance.PowerDeviceList)
                {
                    device.StateChanged -= this.DeviceStateChangedHandler;
                    device.PropertyChanged -= this.DevicePropertyChangedHandler;
                }

                this._subscribed = false;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Monitors changes to Device.Power and Device.State
        /// </summary>
        private void DevicePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            else if (!(sender is IXVEVO.Mobile.Devices.Device))
            {
                throw new ArgumentException("sender must be a Device object");
            }
            else if (!(sender is IXVEVO.Mobile.Devices.IPower))
            {
                throw new ArgumentException("sender must implement the IPower interface");
            }
            else if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            else
            {
                // Both property names route to the same handler. All other property changes are
                // ignored.
                switch (e.PropertyName)
                {
                    case "Power":
                        this.DeviceStateOrPropertyChangeHandler(sender as IXVEVO.Mobile.Devices.Device);
                        break;
                    case "State":
                        this.DeviceStateOrPropertyChangeHandler(sender as IXVEVO.Mobile.Devices.Device);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// DeviceStateChangedHandler is a handler for the StateChanged event,
        /// which tells us that a device state has changed
        /// </summary>
        /// <param name="device">The device whose state has changed</param>
        private void DeviceStateChangedHandler(IXVEVO.Mobile.Devices.Device device)
        {
            // The log call checks for null before the throw below, so a null device is logged as
            // the null proxy rather than failing inside the trace.
            Global.Log.TraceIn("device.Type={0}, device.State={1}", device != null ? device.Type.ToString() : StringHelper.NullProxy((string)null), device != null ? device.State.ToString() : StringHelper.NullProxy((string)null));
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (!(device is IXVEVO.Mobile.Devices.IPower))
            {
                throw new ArgumentException("device must implement the IPower interface");
            }

            this.DeviceStateOrPropertyChangeHandler(device);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// This handler is common code for Device.State and Device.Power changes.
        /// </summary>
        private void DeviceStateOrPropertyChangeHandler(IXVEVO.Mobile.Devices.Device device)
        {
            Global.Log.TraceIn("device.Type={0}, device.State={1}", device != null ? device.Type.ToString() : StringHelper.NullProxy((string)null), device != null ? device.State.ToString() : StringHelper.NullProxy((string)null));

            bool power = false;
            IXVEVO.Mobile.Devices.DeviceState state = DeviceState.Unknown;
            Global.Log.Verbose("Airplane Mode is {0}", this.AirplaneMode ? "On" : "Off");

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (!(device is IXVEVO.Mobile.Devices.IPower))
            {
                throw new ArgumentException("device must implement the IPower interface");
            }

            if (!(device is IXVEVO.Mobile.Devices.PowerDevice))
            {
                throw new ArgumentException("device must derive from PowerDevice");
            }

            // Only null or a device without IPower makes this fail, and both throw first. So the
            // error branch is not reached from this caller.
            if (!GetDevicePowerAndState(device, out power, out state))
            {
                Global.Log.Error("Failed to get device power and state (should never happen)");
            }
            else
            {
                // The tracker's bool overload maps power=true to the PowerOn flag, so this clears
                // only the operation the new power value completes. A pending operation in the
                // other direction stays set, and the event is then ignored below until that one
                // completes too.
                this._powerOperationStatus.SetPending(device.Type, power, false);
                // While any operation for this device is still pending, intermediate state changes
                // must not end airplane mode. Powering off can pass through states that look like
                // a power-on, and acting on them would exit the mode we are entering.
                if (this._powerOperationStatus.GetPending(device.Type))
                {
                    Global.Log.Verbose("Ignoring device {0} state changes until power operation(s) complete", device.Type);
                }
                else
                {
                    // The timeout timer is stopped only once no device has an operation pending.
                    // UpdateProperties below still reports the mode as not changeable while any
                    // flag remains set.
                    if (!this.IsPending)
                    {
                        this.StopTimeoutTimer();
                    }

                    if (!this.AirplaneMode)
                    {
                        Global.Log.Verbose("Not in Airplane Mode");
                    }
                    else if (!power)
                    {
                        Global.Log.Verbose("Device {0} does not have power, staying in Airplane Mode", device.Type);
                    }
                    else if (!(device as IXVEVO.Mobile.Devices.PowerDevice).StateIsAllowableInAirplaneMode(state))
                    {
                        Global.Log.Information("Exiting Airplane Mode due to {0} power on, state {1}", device.Type, state);
                        // This path does not restore the saved normal power states. It only
                        // records that airplane mode is off, because the user or the system has
                        // already powered a radio on.
                        this.AirplaneMode = false;
                    }
                    else
                    {
                        Global.Log.Verbose("Staying in Airplane Mode, Device: {0}, State: {1}, Power: On", device.Type, state);
                    }

                    this.UpdateProperties();
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Used by DeviceStateOrPropertyChangeHandler to get the power and state values associated with
        /// the specified device.
        /// </summary>
        /// <param name="device">The device to get the power and state for</param>
        /// <param name="power">Receives the power status of the device</param>
        /// <param name="state">Receives the state of the device</param>
        /// <returns>True if the power and state values were successfully retrieved; false otherwise</returns>
        private static bool GetDevicePowerAndState(IXVEVO.Mobile.Devices.Device device, out bool power, out DeviceState state)
        {
            Global.Log.TraceIn("device.Type={0}", (device != null) ? device.Type.ToString() : "null");

            bool success = false;
            power = false;
            state = DeviceState.Unknown;

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (!(device is IXVEVO.Mobile.Devices.IPower))
            {
                throw new ArgumentException("device must implement the IPower interface");
            }

            power = ((IXVEVO.Mobile.Devices.IPower)device).Power;
            state = ((IXVEVO.Mobile.Devices.Device)device).State;
            success = true;

            Global.Log.TraceOut("Returning {0}, [out] power={1}, [out] state={2}", success, power, state);
            return success;
        }

        /// <summary>
        /// This property returns true if any power operations are taking place
        /// on any power-capable device.
        /// </summary>
        private bool IsPending
        {
            get
            {
                Global.Log.TraceIn();

                bool isPending = this._powerOperationStatus.IsPending;

                Global.Log.TraceOut("Returning {0}", isPending);
                return isPending;
            }
        }

        /// <summary>
        /// This read-only property is true if there is at least one visible, enabled power button
        /// and so the user can change the power state of at least one device; otherwise it is false
        /// if the user could not change the power state of any power device.
        /// </summary>
        private bool AnyPowerButtonEnabled
        {
            get
            {
                Global.Log.TraceIn();

                bool anyPowerButtonEnabled = false;

                // With no device list, this returns false, and UpdateProperties then disables
                // airplane mode changes.
                if ((Devices.All.Instance != null) && (Devices.All.Instance.PowerDeviceList != null))
                {
                    foreach (IXVEVO.Mobile.Devices.Device device in Devices.All.Instance.PowerDeviceList)
                    {
                        // This cast assumes every device in PowerDeviceList implements IPower. A
                        // device that does not would make the cast yield null, and the member
                        // access would throw.
                        if ((device as IXVEVO.Mobile.Devices.IPower).IsPowerEnabled)
                        {
                            anyPowerButtonEnabled = true;
                            break;
                        }
                    }
                }

                Global.Log.TraceOut("Returning: {0}", anyPowerButtonEnabled);
                return anyPowerButtonEnabled;
            }
        }

        /// <summary>
        /// This is the main method engaged by SetAirplaneMode to enter airplane mode. It
        /// saves the current power setting for all power-capable devices, sets AirplaneMode,
        /// and powers off all devices.
        /// </summary>
        /// <param name="savePowerStates">True to save the current power-on or power-off
        /// state of each power-capable device before entering airplane mode; false otherwise</param>
        private void EnterAirplaneMode(bool savePowerStates)
        {
            Global.Log.TraceIn("savePowerStates={0}", savePowerStates);

            // Normal power states will need to be restored when
            // airplane mode is turned off; conserve them
            if (savePowerStates)
            {
                // Saving must come before powering off; otherwise the saved normal states would
                // all read as off. The Start path passes false so the values already stored in the
                // preferences are kept, because at startup the radios may already be off from the
                // previous session.
                SavePowerStatesToRegistry();
            }

            // AirplaneMode is set before any device is powered off. A power-off event that arrives
            // during SetAllPowerOff therefore already sees the mode on and is handled by the
            // pending-flag logic.
            this.AirplaneMode = true;
            SetAllPowerOff();
            UpdateProperties();

            Global.Log.Information("Airplane mode is now ON.");

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Powers off all power devices ahead of entering airplane mode.
        /// </summary>
        private void SetAllPowerOff()
        {
            Global.Log.TraceIn();

            // Turn off power to all power-capable devices
            foreach (IXVEVO.Mobile.Devices.Device device in IXVEVO.Mobile.Devices.All.Instance.PowerDeviceList)
            {
                SetDevicePower(device, false);
            }

            // Start the timeout timer if a power operation is pending
            if (IsPending)
            {
                StartTimeoutTimer();
            }

            Global.Log.TraceOut();
        }
            
        /// <summary>
        /// This is the main method engaged by SetAirplaneMode to exit airplane mode. It
        /// sets AirplaneMode, restores the normal power states for all power-capable devices,
        /// and updates UI as required.
        /// </summary>
        private void ExitAirplaneMode()
        {
            Global.Log.TraceIn();

            // The flag is cleared before the radios are powered back on, so the power-on events do
            // not look like a radio leaving airplane mode. With the mode already off, those events
            // log "Not in Airplane Mode" and change nothing.
            this.AirplaneMode = false;
            RestorePowerStatesFromRegistry();
            UpdateProperties();

            Global.Log.Information("Airplane mode is now OFF.");

            Global.Log.TraceOut();
        }

        /// <summary>
        /// When exitign airplane mode, this function restores the power states
        /// of all power-capable devices, which were conserved in the reigstry
        /// when airplane mode was entered.
        /// </summary>
        private void RestorePowerStatesFromRegistry()
        {
            Global.Log.TraceIn();

            // Restore power states
            foreach (IXVEVO.Mobile.Devices.Device device in IXVEVO.Mobile.Devices.All.Instance.PowerDeviceList)
            {
                // If a device type has no matching preference, GetNormalPower returns false and
                // that device is powered off or left off.
                SetDevicePower(device, GetNormalPower(device.Type));
            }

            // Start the timeout timer if a power operation is pending
            if (IsPending)
            {
                StartTimeoutTimer();
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// When entering airplane mode, this function conserves the current
        /// power states of all power-capable devices in the registry.
        /// </summary>
        private void SavePowerStatesToRegistry()
        {
            Global.Log.TraceIn();
            foreach (IXVEVO.Mobile.Devices.Device device in IXVEVO.Mobile.Devices.All.Instance.PowerDeviceList)
            {
                this.SaveNormalPower(device.Type, this.GetDevicePower(device));
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Gets the power status of the specified device type from the power status
        /// preference.
        /// </summary>
        /// <param name="deviceType">The device type</param>
        /// <returns>True if the device should be powered on, false if the device feature should be set off</returns>
        private bool GetNormalPower(IXVEVO.Mobile.Devices.DeviceType deviceType)
        {
            Global.Log.TraceIn("deviceType={0}", deviceType);
            bool power = false;

            // Only these five types have a saved normal power value.
            switch (deviceType)
            {
                case IXVEVO.Mobile.Devices.DeviceType.Wlan:
                    power = IXVEVO.Mobile.Preferences.General.Instance.NormalWlanPower;
                    break;
                case IXVEVO.Mobile.Devices.DeviceType.Wwan:
                    power = IXVEVO.Mobile.Preferences.General.Instance.NormalWwanPower;
                    break;
                case IXVEVO.Mobile.Devices.DeviceType.Wimax:
                    power = IXVEVO.Mobile.Preferences.General.Instance.NormalWimaxPower;
                    break;
                case IXVEVO.Mobile.Devices.DeviceType.Bluetooth:
                    power = IXVEVO.Mobile.Preferences.General.Instance.NormalBluetoothPower;
                    break;
                case IXVEVO.Mobile.Devices.DeviceType.WiGig:
                    power = IXVEVO.Mobile.Preferences.General.Instance.NormalWiGigPower;
                    break;
                default:
                    Global.Log.Error("Unsupported power device type {0}", deviceType);
                    break;
            }

            Global.Log.TraceOut("Returning {0}", power);
            return power;
        }

        /// <summary>
        /// Saves the specified device power status to the power status preference.
        /// </summary>
        /// <param name="deviceType">The device type</param>
        /// <param name="devicePower">True if the device should be powered on, false if the device feature should be set off</param>
        private void SaveNormalPower(IXVEVO.Mobile.Devices.DeviceType deviceType, bool devicePower)
        {
            Global.Log.TraceIn("deviceType{0}, power={1}", deviceType, devicePower);

            switch (deviceType)
            {
                case IXVEVO.Mobile.Devices.DeviceType.Wlan:
                    // The preference is written only when the value differs, so saving an
                    // unchanged state does not touch stored preferences.
                    if (IXVEVO.Mobile.Preferences.General.Instance.NormalWlanPower != devicePower)
                    {
                        IXVEVO.Mobile.Preferences.General.Instance.NormalWlanPower = devicePower;
                    }

                    break;
                case IXVEVO.Mobile.Devices.DeviceType.Wwan:
                    if (IXVEVO.Mobile.Preferences.General.Instance.NormalWwanPower != devicePower)
                    {
                        IXVEVO.Mobile.Preferences.General.Instance.NormalWwanPower = devicePower;
                    }

                    break;
                case IXVEVO.Mobile.Devices.DeviceType.Wimax:
                    if (IXVEVO.Mobile.Preferences.General.Instance.NormalWimaxPower != devicePower)
                    {
                        IXVEVO.Mobile.Preferences.General.Instance.NormalWimaxPower = devicePower;
                    }

                    break;
                case IXVEVO.Mobile.Devices.DeviceType.Bluetooth:
                    if (IXVEVO.Mobile.Preferences.General.Instance.NormalBluetoothPower != devicePower)
                    {
                        IXVEVO.Mobile.Preferences.General.Instance.NormalBluetoothPower = devicePower;
                    }

                    break;
                case IXVEVO.Mobile.Devices.DeviceType.WiGig:
                    if (IXVEVO.Mobile.Preferences.General.Instance.NormalWiGigPower != devicePower)
                    {
                        IXVEVO.Mobile.Preferences.General.Instance.NormalWiGigPower = devicePower;
                    }

                    break;
                default:
                    Global.Log.Error("Unsupported power device type {0}", deviceType);
                    break;
            }

            Global.Log.TraceOut();
        }
        
        /// <summary>
        /// GetDevicePower gets the power status of the specified device.
        /// </summary>
        /// <param name="device">The specified device</param>
        /// <returns>True if the device should be powered on; false otherwise</returns>
        private bool GetDevicePower(IXVEVO.Mobile.Devices.Device device)
        {
            Global.Log.TraceIn("device={0}", (device != null) ? device.Type.ToString() : StringHelper.NullProxy((string)null));

            bool power = false;
            
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (!(device is IXVEVO.Mobile.Devices.IPower))
            {
                throw new ArgumentException("device must implement the IPower interface");
            }

            power = (device as IXVEVO.Mobile.Devices.IPower).Power;
            Global.Log.TraceOut("Returning: {0}", power);
            return power;
        }

        /// <summary>
        /// Sets the power status of the specified device. The function does nothing if the
        /// device is already in the desired power state.
        /// </summary>
        /// <param name="device">The device to set the power status for</param>
        /// <param name="desiredPower">True if the specified device should be powered on; false if the device should be powered off</param>
        private void SetDevicePower(IXVEVO.Mobile.Devices.Device device, bool desiredPower)
        {
            Global.Log.TraceIn("device={0}, desiredPower={1}", (device != null) ? device.Type.ToString() : StringHelper.NullProxy((string)null), desiredPower);
            
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (!(device is IXVEVO.Mobile.Devices.IPower))
            {
                throw new ArgumentException("device must implement the IPower interface");
            }
            
            // The device is already in the desired state, so no operation is started and no
            // pending flag is set. For such a device, the timeout timer never starts on its
            // account.
            if (desiredPower == this.GetDevicePower(device))
            {
                Global.Log.Verbose("Power for device {0} is already {1}", device.Type, desiredPower);
            }
            else if (desiredPower)
            {
                Global.Log.Verbose("Powering on device {0}", device.Type);
                // The opposite flag is cleared before the new one is set, so a device is never
                // tracked as pending in both directions by this method. The pending flag is set
                // before PowerOn is called because the device may raise its change event before
                // the call returns. If the flag were set afterwards, that event would find nothing
                // pending and could end airplane mode on an intermediate state.
                this._powerOperationStatus.SetPowerOffPending(device.Type, false);
                this._powerOperationStatus.SetPowerOnPending(device.Type, true);
                (device as IXVEVO.Mobile.Devices.IPower).PowerOn();
            }
            else
            {
                Global.Log.Verbose("Powering off device {0}", device.Type);
                // The on-pending flag is cleared and the off-pending flag is set before PowerOff
                // is called, for the same ordering reason as the power-on branch above.
                this._powerOperationStatus.SetPowerOnPending(device.Type, false);
                this._powerOperationStatus.SetPowerOffPending(device.Type, true);
                (device as IXVEVO.Mobile.Devices.IPower).PowerOff();
            }

            // This runs even when no power change was made, so the enabled state is recalculated
            // after every device.
            UpdateProperties();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Thread proc used to set the current thread handling airplane mode to the indicated state.
        /// </summary>
        /// <param name="on">The airplane mode to set</param>
        private void SetAirplaneModeThreadProc(object on)
        {
            Global.Log.TraceIn("on={0}", on);
            SetAirplaneMode((bool)on);
            Global.Log.TraceOut();
        }
    }
}
