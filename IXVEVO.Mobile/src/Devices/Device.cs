/*
 * Defines the common base for devices: it holds a device state, turns every state change into
 * property-change notifications, refreshed localized descriptions and a StateChanged callback, and
 * creates the service object that backs a device. The protected State setter drives everything.
 * When the value changes it records the time, raises PropertyChanged for State and the properties
 * derived from it, recomputes the full and short texts through the two static mapping methods, and
 * then runs the StateChanged handlers. Subscriptions to StateChanged are added and removed with a
 * lock-free compare-and-swap loop. GetServiceInterfaceFromType makes up to five attempts to create
 * the object for a device type, with a pause after each failure, and throws a COMException if
 * every attempt fails.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

using prireLor;

namespace IXVEVO.Mobile.Devices
{
    using Resource = IXVEVO.Mobile.Resource.Properties.Strings;

    /// <summary>
    /// Derived classes supply Type and may override Name, ShortName and Description, which return
    /// empty strings here. A state change raises notifications only when it goes through the State
    /// setter; writing the protected state field directly skips the notifications, the timestamp
    /// and the handlers.
    /// </summary>
    public abstract class Device : ViewModelBase
    {
        /// <summary>
        /// Pause in milliseconds after each failed attempt in GetServiceInterfaceFromType.
        /// </summary>
        private const int SleepTimeBetweenServiceInterfaceTrail = 2000;
        /// <summary>
        /// Maximum number of creation attempts. With five attempts and a 2000 ms pause after every
        /// failure, a device type that never succeeds waits about 10 seconds before the exception
        /// is thrown.
        /// </summary>
        private const int ServiceInterfaceTrials = 5;
        /// <summary>
        /// HRESULT placed in the ErrorCode of the COMException thrown when no service object could
        /// be created; unchecked is needed because the value does not fit a positive int.
        /// </summary>
        private const int RpcServerUnavailable = unchecked((int)0x800706BA);

        /// <summary>
        /// Names of the device properties whose changes the view models follow.
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// The "State" and "IsPresent" values equal the literals that the State setter passes
            /// to OnPropertyChanged, so listeners can compare against these constants. Renaming one
            /// side without the other silently breaks those listeners.
            /// </summary>
            public const string PropertyName_Name = "Name";
            public const string PropertyName_ShortName = "ShortName";
            public const string PropertyName_State = "State";
            public const string PropertyName_Description = "Description";
            public const string PropertyName_IsPresent = "IsPresent";
        }

        /// <summary>
        /// Delegate called when device changes its state 
        /// </summary>
        public delegate void StateChangedHandler(Device device);

        /// <summary>
        /// An enum identifying the device type.
        /// </summary>
        public abstract DeviceType Type { get; }

        /// <summary>
        /// Gets device state.
        /// </summary>
        public virtual DeviceState State
        {
            get
            {
                return this.state;
            }
            protected set
            {
                // Setting the same state again does nothing, so repeated updates from a device
                // produce no duplicate notifications and do not reset the timestamp.
                if (this.state != value)
                {
                    this.state = value;
                    // The time is stored before any notification, so handlers that read
                    // TimeElapsedSinceLastStateChange see a value near zero.
                    this.stateChangedAt = DateTime.Now;
                    base.OnPropertyChanged("State");
                    // IsPresent and IsPresentVisibility are computed from state and have no
                    // setters of their own, so their changes must be announced here.
                    base.OnPropertyChanged("IsPresent");
                    base.OnPropertyChanged("IsPresentVisibility");
                    // The description setters raise PropertyChanged only when the text differs.
                    // For example, going from Off to PoweredOff changes State but maps to the same
                    // text, so no StateDescription notification follows.
                    this.StateDescription = CommStateToString(this.state);
                    this.ShortStateDescription = DeviceStateToShortString(this.state);
                    // The handlers run last, so they see the new state together with the updated
                    // description texts.
                    FireStateChanges();
                }
            }
        }

        /// <summary>
        /// Indicates, whether device is enabled or disabled.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                // Only the seven Disabled* states return false. Off, PoweredOff, NotPresent and
                // Unknown all count as enabled.
                bool _retVal = true;

                // Test for disabled states
                switch (this.state)
                {
                    case DeviceState.Disabled:
                    case DeviceState.DisabledByBIOS:
                    case DeviceState.DisabledByWirelessButton:
                    case DeviceState.DisabledByLanWanSwitching:
                    case DeviceState.DisabledBySimCardAccess:
                    case DeviceState.DisabledByDeviceManager:
                    case DeviceState.DisabledByMobilityCenter:
                        _retVal = false;
                        break;
                }
                return _retVal;
            }
        }


        /// <summary>
        /// Converts specified device state into text 
        /// </summary>
        /// <returns>Textual representation of a state.</returns>
        public static string CommStateToString(DeviceState state)
        {
            string _retVal = null;

            // Several states share a text: Off and PoweredOff, PinRequired and SimLocked,
            // Searching and ImsiSwitching, and SimNetworkReject and ImsiSwitchingFailed.
            switch (state)
            {
                case DeviceState.Unknown:
                    _retVal = Resource.CommStateUnknown;
                    break;
                case DeviceState.NotPresent:
                    _retVal = Resource.CommStateNotPresent;
                    break;
                case DeviceState.Disabled:
                    _retVal = Resource.CommStateDisabled;
                    break;
                case DeviceState.DisabledByBIOS:
                    _retVal = Resource.CommStateDisabledByBios;
                    break;
                case DeviceState.DisabledByWirelessButton:
                    _retVal = Resource.CommStateDisabledByWirelessButton;
                    break;
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    _retVal = Resource.CommStateOff;
                    break;
                case DeviceState.On:
                    _retVal = Resource.CommStateOn;
                    break;
                case DeviceState.DisabledByLanWanSwitching:
                    _retVal = Resource.CommStateDisabledByLanWanSwitching;
                    break;
                case DeviceState.DisabledBySimCardAccess:
                    _retVal = Resource.CommStateDisabledBySimCardAccess;
                    break;
                case DeviceState.Disconnected:
                    _retVal = Resource.CommStateDisconnected;
                    break;
                case DeviceState.Connected:
                    _retVal = Resource.CommStateConnected;
                    break;
                case DeviceState.SystemPowerDown:
                    _retVal = Resource.CommStateSystemPowerDown;
                    break;
                case DeviceState.InvalidDriver:
                    _retVal = Resource.CommStateInvalidDriver;
                    break;
                case DeviceState.PoweringOff:
                    _retVal = Resource.CommStatePoweringOff;
                    break;
                case DeviceState.PoweringOn:
                    _retVal = Resource.CommStatePoweringOn;
                    break;
                case DeviceState.Initializing:
                    _retVal = Resource.CommStateInitializing;
                    break;
                case DeviceState.Searching:
                    _retVal = Resource.CommStateSearching;
                    break;
                case DeviceState.Ready:
                    _retVal = Resource.CommStateReady;
                    break;
                case DeviceState.Connecting:
                    _retVal = Resource.CommStateConnecting;
                    break;
                case DeviceState.Disconnecting:
                    _retVal = Resource.CommStateDisconnecting;
                    break;
                case DeviceState.NoSim:
                    _retVal = Resource.CommStateNoSim;
                    break;
                case DeviceState.PinRequired:
                    _retVal = Resource.CommStatePinRequired;
                    break;
                case DeviceState.SimLocked:
                    // A locked SIM is shown with the same text as a state that needs the PIN.
                    _retVal = Resource.CommStatePinRequired;
                    break;
                case DeviceState.PukRequired:
                    _retVal = Resource.CommStatePukRequired;
                    break;
                case DeviceState.NotActivated:
                    _retVal = Resource.CommStateNotActivated;
                    break;
                case DeviceState.NoConfiguration:
                    _retVal = Resource.CommStateNoConfiguration;
                    break;
                case DeviceState.GeneralModuleException:
                    _retVal = Resource.CommStateGeneralModuleException;
                    break;
                case DeviceState.GeneralSimException:
                    _retVal = Resource.CommStateGeneralSimException;
                    break;
                case DeviceState.FirmwareSwitching:
                    _retVal = Resource.CommStateFirmwareSwitching;
                    break;
                case DeviceState.ImsiSwitching:
                    // ImsiSwitching is shown as searching, so the user sees no separate text while
                    // the switch runs.
                    _retVal = Resource.CommStateSearching;
                    break;
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitchingFailed:
                    _retVal = Resource.CommStateSimNetworkReject;
                    break;
                case DeviceState.DisabledByDeviceManager:
                    _retVal = Resource.CommStateDisabledByDeviceManager;
                    break;
                case DeviceState.DisabledByMobilityCenter:
                    _retVal = Resource.CommStateDisabledByMobilityCenter;
                    break;
                case DeviceState.Activation:
                    _retVal = Resource.CommStateActivation;
                    break;
                case DeviceState.InternalActivation:
                    _retVal = Resource.CommStateInternalActivation;
                    break;
                case DeviceState.OmaDmDeviceConfigure:
                    _retVal = Resource.CommStateOmaDmDeviceConfigure;
                    break;
                case DeviceState.OmaDmPrlUpdate:
                    _retVal = Resource.CommStateOmaDmPrlUpdate;
                    break;
                case DeviceState.OmaDmHandsFreeActivation:
                    _retVal = Resource.CommStateOmaDmHandsFreeActivation;
                    break;
                case DeviceState.NoService:
                    _retVal = Resource.CommStateNoService;
                    break;
                case DeviceState.Associating:
                    _retVal = Resource.CommStateAssociating;
                    break;
                case DeviceState.Discovering:
                    _retVal = Resource.CommStateDiscovering;
                    break;
                case DeviceState.Authenticating:
                    _retVal = Resource.CommStateAuthenticating;
                    break;
                case DeviceState.AdhocFormed:
                    _retVal = Resource.CommStateAdhocFormed;
                    break;
                case DeviceState.NotReady:
                    _retVal = Resource.CommStateNotReady;
                    break;
                case DeviceState.Starting:
                    _retVal = Resource.CommStateStarting;
                    break;
                case DeviceState.Started:
                    _retVal = Resource.CommStateStarted;
                    break;
                case DeviceState.Stopping:
                    _retVal = Resource.CommStateStopping;
                    break;
                case DeviceState.Stopped:
                    _retVal = Resource.CommStateStopped;
                    break;
                default:
                    // A state with no case falls back to its enum name, which is not localized, so
                    // a new DeviceState member shows its raw identifier until a case is added
                    // here.
                    _retVal = state.ToString();
                    break;
            }

            return _retVal;
        }

        /// <summary>
        /// Short counterpart of CommStateToString that the State setter uses for
        /// ShortStateDescription. It groups the states in the same way and falls back to the enum
        /// name in the same way.
        /// </summary>
        public static string DeviceStateToShortString(DeviceState state)
        {
            string _retVal = null;

            switch (state)
            {
                case DeviceState.Unknown:
                    _retVal = Resource.ShortCommStateUnknown;
                    break;
                case DeviceState.NotPresent:
                    _retVal = Resource.ShortCommStateNotPresent;
                    break;
                case DeviceState.Disabled:
                    _retVal = Resource.ShortCommStateDisabled;
                    break;
                case DeviceState.DisabledByBIOS:
                    _retVal = Resource.ShortCommStateDisabledByBios;
                    break;
                case DeviceState.DisabledByWirelessButton:
                    _retVal = Resource.ShortCommStateDisabledByWirelessButton;
                    break;
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                    _retVal = Resource.ShortCommStateOff;
                    break;
                case DeviceState.On:
                    _retVal = Resource.ShortCommStateOn;
                    break;
                case DeviceState.DisabledByLanWanSwitching:
                    _retVal = Resource.ShortCommStateDisabledByLanWanSwitching;
                    break;
                case DeviceState.DisabledBySimCardAccess:
                    _retVal = Resource.ShortCommStateDisabledBySimCardAccess;
                    break;
                case DeviceState.Disconnected:
                    _retVal = Resource.ShortCommStateDisconnected;
                    break;
                case DeviceState.Connected:
                    _retVal = Resource.ShortCommStateConnected;
                    break;
                case DeviceState.SystemPowerDown:
                    _retVal = Resource.ShortCommStateSystemPowerDown;
                    break;
                case DeviceState.InvalidDriver:
                    _retVal = Resource.ShortCommStateInvalidDriver;
                    break;
                case DeviceState.PoweringOff:
                    _retVal = Resource.ShortCommStatePoweringOff;
                    break;
                case DeviceState.PoweringOn:
                    _retVal = Resource.ShortCommStatePoweringOn;
                    break;
                case DeviceState.Initializing:
                    _retVal = Resource.ShortCommStateInitializing;
                    break;
                case DeviceState.Searching:
                    _retVal = Resource.ShortCommStateSearching;
                    break;
                case DeviceState.Ready:
                    _retVal = Resource.ShortCommStateReady;
                    break;
                case DeviceState.Connecting:
                    _retVal = Resource.ShortCommStateConnecting;
                    break;
                case DeviceState.Disconnecting:
                    _retVal = Resource.ShortCommStateDisconnecting;
                    break;
                case DeviceState.NoSim:
                    _retVal = Resource.ShortCommStateNoSim;
                    break;
                case DeviceState.PinRequired:
                    _retVal = Resource.ShortCommStatePinRequired;
                    break;
                case DeviceState.SimLocked:
                    _retVal = Resource.ShortCommStatePinRequired;
                    break;
                case DeviceState.NotActivated:
                    _retVal = Resource.ShortCommStateNotActivated;
                    break;
                case DeviceState.NoConfiguration:
                    _retVal = Resource.ShortCommStateNoConfiguration;
                    break;
                case DeviceState.GeneralModuleException:
                    _retVal = Resource.ShortCommStateGeneralModuleException;
                    break;
                case DeviceState.GeneralSimException:
                    _retVal = Resource.ShortCommStateGeneralSimException;
                    break;
                case DeviceState.FirmwareSwitching:
                    _retVal = Resource.ShortCommStateFirmwareSwitching;
                    break;
                case DeviceState.ImsiSwitching:
                    _retVal = Resource.ShortCommStateSearching;
                    break;
                case DeviceState.SimNetworkReject:
                case DeviceState.ImsiSwitchingFailed:
                    _retVal = Resource.ShortCommStateSimNetworkReject;
                    break;
                case DeviceState.DisabledByDeviceManager:
                    _retVal = Resource.ShortCommStateDisabledByDeviceManager;
                    break;
                case DeviceState.DisabledByMobilityCenter:
                    _retVal = Resource.ShortCommStateDisabledByMobilityCenter;
                    break;
                case DeviceState.Activation:
                    _retVal = Resource.ShortCommStateActivation;
                    break;
                case DeviceState.PukRequired:
                    _retVal = Resource.ShortCommStatePukRequired;
                    break;
                case DeviceState.InternalActivation:
                    _retVal = Resource.ShortCommStateInternalActivation;
                    break;
                case DeviceState.OmaDmDeviceConfigure:
                    _retVal = Resource.ShortCommStateOmaDmDeviceConfigure;
                    break;
                case DeviceState.OmaDmPrlUpdate:
                    _retVal = Resource.ShortCommStateOmaDmPrlUpdate;
                    break;
                case DeviceState.OmaDmHandsFreeActivation:
                    _retVal = Resource.ShortCommStateOmaDmHandsFreeActivation;
                    break;
                case DeviceState.NoService:
                    _retVal = Resource.ShortCommStateNoService;
                    break;
                case DeviceState.Associating:
                    _retVal = Resource.ShortCommStateAssociating;
                    break;
                case DeviceState.Discovering:
                    _retVal = Resource.ShortCommStateDiscovering;
                    break;
                case DeviceState.Authenticating:
                    _retVal = Resource.ShortCommStateAuthenticating;
                    break;
                case DeviceState.AdhocFormed:
                    _retVal = Resource.ShortCommStateAdhocFormed;
                    break;
                case DeviceState.NotReady:
                    _retVal = Resource.CommStateNotReady;
                    break;
                case DeviceState.Starting:
                    _retVal = Resource.ShortCommStateStarting;
                    break;
                case DeviceState.Started:
                    _retVal = Resource.ShortCommStateStarted;
                    break;
                case DeviceState.Stopping:
                    _retVal = Resource.ShortCommStateStopping;
                    break;
                case DeviceState.Stopped:
                    _retVal = Resource.ShortCommStateStopped;
                    break;
                default:
                    // As in the long form, an unmapped state appears as its raw, unlocalized enum
                    // name.
                    _retVal = state.ToString();
                    break;
            }

            return _retVal;
        }

        /// <summary>
        /// Starts with the Unknown text to match the initial value of the state field. Because the
        /// setter ignores a state equal to the current one, this text stays until the state really
        /// changes.
        /// </summary>
        private string _stateDescription = Device.CommStateToString(DeviceState.Unknown);

        /// <summary>
        /// Full textual representation of the state that is perhaps more verbose than needed for UI.
        /// </summary>
        public virtual string StateDescription
        {
            get { return _stateDescription; }
            protected set
            {
                // Notifies only when the text actually changes.
                if (_stateDescription != value)
                {
                    _stateDescription = value;
                    OnPropertyChanged("StateDescription");
                }
            }
        }

        /// <summary>
        /// Starts with the short Unknown text for the same reason as _stateDescription.
        /// </summary>
        private string _shortStateDescription = Device.DeviceStateToShortString(DeviceState.Unknown);

        /// <summary>
        /// Short textual representation of the state that is suitable for UI.
        /// </summary>
        public virtual string ShortStateDescription
        {
            get { return _shortStateDescription; }
            protected set
            {
                // Notifies only when the short text actually changes.
                if (_shortStateDescription != value)
                {
                    _shortStateDescription = value;
                    OnPropertyChanged("ShortStateDescription");
                }
            }
        }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        public virtual string Name { get { return string.Empty; } }

        /// <summary>
        /// Gets the device short name.
        /// </summary>
        public virtual string ShortName { get { return string.Empty; } }

        /// <summary>
        /// Gets description of the connection.
        /// </summary>
        public virtual string Description { get { return string.Empty; } }

        /// <summary>
        /// Device change state event.
        /// </summary>
        public virtual event StateChangedHandler StateChanged
        {
            add
            {
                // Delegates are immutable, so the combined list is built separately and published
                // only if the field still holds the value that was read. Concurrent subscribers
                // therefore cannot overwrite each other.
                StateChangedHandler handler = this.stateChangedHandler;
                StateChangedHandler handler3;
                do
                {
                    handler3 = handler;
                    StateChangedHandler handler4 = (StateChangedHandler)Delegate.Combine(handler3, value);
                    // If another thread replaced the field between the read and the exchange,
                    // CompareExchange returns that newer value. It differs from handler3, so the
                    // loop runs again and combines with it.
                    handler = Interlocked.CompareExchange<StateChangedHandler>(ref this.stateChangedHandler, handler4, handler3);
                }
                while (handler != handler3);
            }
            remove
            {
                StateChangedHandler handler = this.stateChangedHandler;
                StateChangedHandler handler3;
                do
                {
                    handler3 = handler;
                    // Removing a handler that is not subscribed returns the same list, so the
                    // exchange succeeds and the loop ends after one pass.
                    StateChangedHandler handler4 = (StateChangedHandler)Delegate.Remove(handler3, value);
                    // Retries in the same way as add whenever another thread changed the list
                    // first.
                    handler = Interlocked.CompareExchange(ref this.stateChangedHandler, handler4, handler3);
                }
                while (handler != handler3);
            }
        }

        /// <summary>
        /// Indicates, whether device is present in the computer.
        /// </summary>
        public virtual bool IsPresent
        {
            // Every state except NotPresent counts as present, including Unknown before the first
            // update.
            get { return (this.state != DeviceState.NotPresent); }
        }

        /// <summary>
        /// Indicates, whether device is present in the computer for UI.
        /// </summary>
        public virtual System.Windows.Visibility IsPresentVisibility
        {
            // Collapsed rather than Hidden, so in WPF an absent device also gives up its layout
            // space.
            get { return (this.state == DeviceState.NotPresent) ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Volatile, so a read on any thread sees the latest write. Derived classes may read it,
        /// but they should assign through State so that the notifications fire.
        /// </summary>
        protected volatile DeviceState state = DeviceState.Unknown;

        /// <summary>
        /// Holds the construction time until the first real state change.
        /// </summary>
        private DateTime stateChangedAt = DateTime.Now;

        /// <summary>
        /// How long the device has been in its present state.
        /// </summary>
        public TimeSpan TimeElapsedSinceLastStateChange
        {
            // Uses the local wall clock, so a change to the system time can make the result jump
            // or turn negative.
            get { return DateTime.Now - this.stateChangedAt; }
        }

        /// <summary>
        /// Creates the service object for deviceType. On any failure it retries until it has a
        /// non-null object or has made ServiceInterfaceTrials attempts. It never returns null: it
        /// either returns an object or throws.
        /// </summary>
        protected object GetServiceInterfaceFromType(DeviceType deviceType)
        {
            object _retVal = null;
            try
            {
                int trialsCount = 0;
                do
                {
                    try
                    {
                        // A device type with no case leaves the result null, so that type goes
                        // through every attempt and every pause and then ends in the COMException.
                        switch (deviceType)
                        {
                            case DeviceType.WiGig: _retVal = new prireLor.WiGig(); break;
                            case DeviceType.HotSpot: _retVal = new prireLor.HotSpot(); break;
                            case DeviceType.Bluetooth: _retVal = new prireLor.Bluetooth(); break;
                            case DeviceType.Wwan: _retVal = new WWAN(); break;
                            case DeviceType.Wlan: _retVal = new WLAN(); break;
                            case DeviceType.Wimax: _retVal = new prireLor.Wimax(); break;
                            case DeviceType.Gps: _retVal = new GPS(); break;
                        }
                    }
                    catch (Exception ex)
                    { Global.Log.Error("Iteration: {0} Class:{1} Error: {2}", trialsCount.ToString(), deviceType.ToString(), ex.Message); }

                    if (_retVal == null)
                    {
                        // The pause also follows the last failed attempt, so five failures cost
                        // five pauses before the loop ends.
                        Thread.Sleep(SleepTimeBetweenServiceInterfaceTrail);
                    }

                    ++trialsCount;
                } while ((_retVal == null) && (trialsCount < ServiceInterfaceTrials));

            }
            catch (Exception ex)
            {
                // Anything that escapes the loop is logged, and because the result is still null
                // the COMException below is thrown.
                Global.Log.Error(ex.Message);
            }

            if (_retVal == null)
            {
                // Callers receive a COMException rather than null and can check its ErrorCode
                // against RpcServerUnavailable.
                throw new COMException("Service is not available", RpcServerUnavailable);
            }
            return _retVal;

        }

        /// <summary>
        /// Called to fire state changed handlers 
        /// </summary>
        protected void FireStateChanges()
        {
            // Handlers run synchronously, in subscription order, on whichever thread set State, so
            // a slow or throwing handler delays or aborts the rest of the setter's caller.
            if (this.stateChangedHandler != null)
            {
                this.stateChangedHandler(this);
            }
        }

        /// <summary>
        /// Backing list for the StateChanged event. It is only ever replaced as a whole by the
        /// compare-and-swap loops.
        /// </summary>
        private StateChangedHandler stateChangedHandler;

        /// <summary>
        /// Protected, so only derived device classes can be constructed.
        /// </summary>
        protected Device() { }
    }
}
