/*
 * Carries out the command side of the WWAN device object. Most public methods forward one request
 * to the wwan object: connecting, resetting, PIN and PUK handling, SMS bookkeeping, activation,
 * network selection, OMA DM sessions, DNS and provisioning. Exceptions from those calls are
 * logged, passed to DeviceException.HandleBadDeviceError and, in many methods, shown through
 * ShowError when that call returns false. Connecting runs as a prompt chain: an already-connected
 * warning, then a roaming warning, then either a credentials prompt or a direct connect, and a
 * false answer from FireUiPrompt at any step ends the chain. Events keep their handlers in
 * delegate fields that are updated by a compare-and-swap loop, and the single UI prompt callback
 * is guarded by uiPromptCallbackLock.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.Speech.Synthesis;
using System.ServiceProcess;
using System.Threading;

using IXVEVO.Mobile.Account;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.ProviderProfiles;

using StringHelper = IXVEVO.Mobile.Helper.StringHelper;

using System.Windows;
namespace IXVEVO.Mobile.Devices
{
    public partial class Wwan : PowerDevice, IConnection, ISignal, IDisposable
    {
        #region Instance Methods
        /// <summary>
        /// Works on the shared Instance rather than on this object, and does nothing unless that
        /// instance is Ready. An active but unregistered prepaid data pass on a GSM device gets the
        /// registration prompt instead of a connection. Every other Ready case goes through
        /// Connect, which runs its own warning prompts.
        /// </summary>
        public void HandleMobileConnectReminder()
        {
            if (Instance.State == DeviceState.Ready)
            {
                // Example: IsActive true, IsRegistered false and Technology Gsm fire
                // RegisterGsmDataPass. The same unregistered pass on any other technology falls
                // through to Connect.
                if (Instance.DataPassPrepaid.IsActive && !Instance.DataPassPrepaid.IsRegistered && Instance.Technology == TechnologyType.Gsm)
                {
                    Instance.FireUiPrompt(UiPromptType.RegisterGsmDataPass);
                }
                else
                {
                    // Prompt user BEFORE connection attempt.
                    Connect();
                }
            }
        }
        #endregion



        /// <summary>
        /// Returns true when wwan is null, because nothing is attempted, so true means only that no
        /// exception was seen and not that a reset happened. A thrown exception is logged, handed
        /// to HandleBadDeviceError and turns the result false. No error dialog is shown here.
        /// </summary>
        public bool Reset()
        {
            Global.Log.TraceIn();
            bool result = true;

            if (wwan != null)
            {
                try
                {
                    Global.Log.Information("Reset");
                    wwan.Reset();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    result = false;
                }
            }

            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Turns power off only if it is currently on, then sleeps for the given delay on the
        /// calling thread, then always turns power on. A module that started switched off therefore
        /// ends up powered. Thread.Sleep throws for a negative value other than -1, and -1 waits
        /// forever. With a null wwan the method only writes its trace lines.
        /// </summary>
        public void PowerCycle(int milliSeconds)
        {
            Global.Log.TraceIn();
            if (wwan != null)
            {
                Global.Log.Information("Power cycling WWAN module with " + milliSeconds + " ms delay");
                if (wwan.Power)
                {
                    wwan.Power = false;
                }
                System.Threading.Thread.Sleep(milliSeconds);
                wwan.Power = true;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// User-facing entry point, acting only in the Ready state. startUserPromptFlow holds the
        /// answer of the latest prompt. When the network is already available, the
        /// already-connected warning decides whether to go on. When roaming and the policy does not
        /// suppress it, the roaming warning decides next. Only if neither prompt returned false
        /// does ConnectWithoutConfirm run.
        /// </summary>
        public void Connect()
        {
            if (State == DeviceState.Ready)    // has to check, otherwise crashes on Connect() call
            {
                bool startUserPromptFlow = true;

                // Do already connected warning check
                if (All.Instance.IsNetworkAvailable)
                {
                    // The prompt's return value is taken as permission to continue; false stops
                    // the flow before the roaming check is reached.
                    startUserPromptFlow = FireUiPrompt(UiPromptType.AlreadyConnectedWarning);
                }

                if (startUserPromptFlow == true)
                {
                    // Do roaming warning check
                    if (IsRoaming)
                    {
                        // This policy flag skips only the roaming prompt. With it set, a roaming
                        // connect proceeds exactly as if the user had confirmed it.
                        if (!Global.obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning)
                        {
                            startUserPromptFlow = FireUiPrompt(UiPromptType.ConnectRoamingWarning);
                        }
                    }

                    if (startUserPromptFlow)
                    {
                        ConnectWithoutConfirm();
                    }
                }
            }
        }

        /// <summary>
        /// Skips the warning prompts. If the provider profile asks for credentials, it fires the
        /// username/password prompt and returns without connecting; the prompt's return value is
        /// not used here. A null profile, or one without that flag, connects straight away with no
        /// credentials.
        /// </summary>
        public void ConnectWithoutConfirm()
        {
            if (State == DeviceState.Ready)    // has to check, otherwise crashes on Connect() call
            {
                // Bitwise test against the CarrierOptions flags: any nonzero result means the
                // PromptForUserNameAndPassword bit is set, whatever other bits are present.
                if ((ProviderProfile != null) && (ProviderProfile.CarrierOptions & CarrierOptionsFlags.PromptForUserNameAndPassword) != 0)
                {
                    FireUiPrompt(UiPromptType.ConnectUsernamePassword);
                }
                else
                {
                    Connect(false, null, null);
                }
            }
        }
        
        /// <summary>
        /// deprecated - use ConnectWithoutConfirm()
        /// </summary>
        public bool Connect(bool useUsernamePassword, string username, string password)
        {
            // Returns true as soon as wwan.Connect returns without throwing; it does not wait for
            // the Connected state. Unlike the parameterless overloads, it checks neither State nor
            // wwan before calling.
            bool result = false;

            // Reads the internalIsRoaming field directly. When roaming is disabled in preferences
            // this only logs a warning, and the connect attempt below still goes ahead.
            if (IXVEVO.Mobile.Preferences.MobileBroadbandPreferences.Instance.IsRoamingEnabled.Value == false && internalIsRoaming == true)
            {
                Global.Log.Warning("Attempt to connect during roaming, when roaming is disabled");
            }

            try
            {
                Global.Log.Information("Perform connect");
                wwan.Connect(useUsernamePassword, username, password);
                result = true;
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);

                // The generic error dialog appears only when HandleBadDeviceError returns false.
                // An exception that call handles therefore produces no second message.
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the state was Connected and wwan.Disconnect did not throw. In any
        /// other state it does nothing and returns false, so false does not by itself mean an error
        /// occurred.
        /// </summary>
        public bool Disconnect()
        {
            bool result = false;

            if (wwan != null)
            {
                try
                {
                    if (State == DeviceState.Connected)
                    {
                        Global.Log.Information("Perform disconnect");
                        wwan.Disconnect();
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    if (DeviceException.HandleBadDeviceError(ex) == false)
                    {
                        DeviceException.ShowError(this, ex);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Converts the raw uint values from the device into PinType and PinState after the try
        /// block, so the conversion runs on the failure path too. In that case callers see the
        /// zero-valued members and cannot tell a failure apart from a genuine zero reading.
        /// </summary>
        public void GetPinState(
            out PinType pinType, out PinState pinState, out uint triesLeft)
        {
            // An out parameter must be definitely assigned on every path. The assignment inside
            // the try does not count once the catch path is considered, so triesLeft is set to 0
            // first.
            triesLeft = 0;

            uint pin = 0;
            uint state = 0;

            try
            {
                wwan.GetPinState(out pin, out state, out triesLeft);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }

            pinType = (PinType)pin;
            pinState = (PinState)state;
        }

        /// <summary>
        /// Subscription uses lock-free updates: the current delegate is read, a combined delegate
        /// is built, and Interlocked.CompareExchange stores it only if the field still holds the
        /// value that was read.
        /// </summary>
        public event PinPukCompletedHandler PinPukCompleted
        {
            add
            {
                PinPukCompletedHandler systemDelegate = ix;
                PinPukCompletedHandler sourceDelegate;

                // If another thread changes the field between the read and the exchange,
                // CompareExchange returns that newer delegate. It differs from sourceDelegate, so
                // the loop retries on top of it and neither subscription is lost.
                do
                {
                    sourceDelegate = systemDelegate;

                    // Delegate.Combine with a null source returns value itself, so the first
                    // subscriber works without a special case.
                    PinPukCompletedHandler targetDelegate = (PinPukCompletedHandler)Delegate.Combine(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref ix, targetDelegate, sourceDelegate);
                } while (systemDelegate != sourceDelegate);
            }

            remove
            {
                PinPukCompletedHandler systemDelegate = ix;
                PinPukCompletedHandler sourceDelegate;
                do
                {
                    sourceDelegate = systemDelegate;

                    // Delegate.Remove drops the last occurrence of value's invocation list. If
                    // value is not subscribed, the delegate is returned unchanged. Removing the
                    // only handler leaves null.
                    PinPukCompletedHandler targetDelegate = (PinPukCompletedHandler)Delegate.Remove(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref ix, targetDelegate, sourceDelegate);
                } while (systemDelegate != sourceDelegate);
            }
        }
        /// <summary>
        /// Uses the same compare-and-swap add/remove pattern as PinPukCompleted, applied to iy.
        /// </summary>
        public event ActivationSessionStateChangedHandler ActivationSessionStateChanged
        {
            add
            {
	            ActivationSessionStateChangedHandler systemDelegate = iy;
                ActivationSessionStateChangedHandler sourceDelegate;

                do
                {
                    sourceDelegate = systemDelegate;

                    ActivationSessionStateChangedHandler targetDelegate = (ActivationSessionStateChangedHandler)Delegate.Combine(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref iy, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }

            remove
            {
                ActivationSessionStateChangedHandler systemDelegate = iy;
                ActivationSessionStateChangedHandler sourceDelegate;
                do
                {
                    sourceDelegate = systemDelegate;

                    ActivationSessionStateChangedHandler targetDelegate = (ActivationSessionStateChangedHandler)Delegate.Remove(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref iy, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap add/remove pattern as PinPukCompleted, applied to iz.
        /// </summary>
        public event NotificationHandler Notifications
        {
            add
            {
                NotificationHandler systemDelegate = iz;
				NotificationHandler sourceDelegate;

                do
                {
                    sourceDelegate = systemDelegate;

					NotificationHandler targetDelegate = (NotificationHandler)Delegate.Combine(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref iz, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }

            remove
            {
                NotificationHandler systemDelegate = iz;
                NotificationHandler sourceDelegate;

                do
                {
                    sourceDelegate = systemDelegate;

					NotificationHandler targetDelegate = (NotificationHandler)Delegate.Remove(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref iz, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }
        }

        /// <summary>
        /// A null or empty password throws ArgumentException before the try block, so that
        /// exception reaches the caller rather than the local catch. The PinType is passed to the
        /// device as its uint value. Device errors are logged and possibly shown, never rethrown,
        /// and the method returns nothing to signal success.
        /// </summary>
        public void SendPin(PinType pinType, string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("password is null or empty");
            }

            try
            {
                wwan.SendPin((uint)pinType, password);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Validates puk before newPin, so a call with both empty reports puk. Both checks throw
        /// outside the try and so reach the caller.
        /// </summary>
        public void SendPuk(PinType pinType, string puk, string newPin)
        {
            if (string.IsNullOrEmpty(puk))
            {
                throw new ArgumentException("puk is null or empty");
            }
            if (string.IsNullOrEmpty(newPin))
            {
                throw new ArgumentException("newPin is null or empty");
            }

            try
            {
                wwan.SendPuk((uint)pinType, puk, newPin);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Requires both the old and the new PIN to be non-empty; oldPin is checked first. Device
        /// failures are logged and possibly shown but not reported back to the caller.
        /// </summary>
        public void ModifyPin(PinType pinType, string oldPin, string newPin)
        {
            if (string.IsNullOrEmpty(oldPin))
            {
                throw new ArgumentException("oldPin is null or empty");
            }
            if (string.IsNullOrEmpty(newPin))
            {
                throw new ArgumentException("newPin is null or empty");
            }

            try
            {
                wwan.ModifyPin((uint)pinType, oldPin, newPin);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// enablePin is preset to false, so a failed query reports protection as off. Callers
        /// cannot tell that apart from a real answer.
        /// </summary>
        public void GetPinProtection(PinType pinType, out bool enablePin)
        {
            enablePin = false;

            try
            {
                wwan.GetPinProtection((uint)pinType, out enablePin);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// The PIN is required whether protection is being enabled or disabled. An empty value
        /// throws before the device is contacted.
        /// </summary>
        public void SetPinProtection(PinType pinType, string pin, bool enablePin)
        {
            if (string.IsNullOrEmpty(pin))
            {
                throw new ArgumentException("pin is null or empty");
            }

            try
            {
                wwan.SetPinProtection((uint)pinType, pin, enablePin);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Passes the outbox record index to wwan.SendSms. A failure is logged and may show a
        /// dialog, but the caller gets no result.
        /// </summary>
        public void NotifyServiceAboutNewSmsInOutbox(uint smsRecordIndex)
        {
            try
            {
                wwan.SendSms(smsRecordIndex);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Forwards the conversation's display name to the device. Errors follow the same log,
        /// handle and show sequence, with nothing returned.
        /// </summary>
        public void NotifyServiceAboutDeletedSmsConversation(string displayName)
        {
            try
            {
                wwan.DeletedSmsConversation(displayName);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Passes both the record index and the display name for one deleted message. Errors are
        /// handled as in the other SMS notifications.
        /// </summary>
        public void NotifyServiceAboutDeletedSms(uint smsRecordIndex, string displayName)
        {
            try
            {
                wwan.DeletedSms(smsRecordIndex, displayName);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }
        /// <summary>
        /// Marks a whole conversation as read by display name. Failures are logged and possibly
        /// shown but not returned.
        /// </summary>
        public void NotifyServiceAboutReadSmsConversation(string displayName)
        {
            try
            {
                wwan.ReadSmsConversation(displayName);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }
        /// <summary>
        /// Marks one message, identified by index and display name, as read. Errors are handled in
        /// the same way as the other SMS notifications.
        /// </summary>
        public void NotifyServiceAboutReadSms(uint smsRecordIndex, string displayName)
        {
            try
            {
                wwan.ReadSms(smsRecordIndex, displayName);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }
        }

        /// <summary>
        /// Null arguments throw ArgumentNullException before any device check, while empty strings
        /// are accepted. Three gates then run in order: power, provider name and module type. The
        /// first one that fails shows an error message, logs it and leaves the result false. Only
        /// when all three pass does ManualActivation run, and true then means only that it did not
        /// throw.
        /// </summary>
        public bool ActivateManual(string msl, string mdn, string min)
        {
            Global.Log.TraceIn("msl={0}, mdn={1}, mdn={2}", StringHelper.NullProxy(msl), StringHelper.NullProxy(mdn), StringHelper.NullProxy(min));
            bool result = false;

            if (msl == null)
            {
                throw new ArgumentNullException("msl");
            }
            if (mdn == null)
            {
                throw new ArgumentNullException("mdn");
            }
            if (min == null)
            {
                throw new ArgumentNullException("min");
            }

            try
            {
                // Either IsPowerEnabled or Power being false blocks activation. Both are read
                // inside the try, so an exception from them is also caught below.
                if (IsPowerEnabled == false || Power == false)
                {
                    MessageNotification.Show(
                        String.Format(Resource.Properties.Strings.ActivationDialogWwanMustHavePower,
                                      Resource.Properties.Strings.ShortDeviceNameWwan), MessageBoxImage.Error);

                    Global.Log.Error("WWAN must have power");
                }
                else if (wwan.ProviderName != "Verizon Wireless" && wwan.ProviderName != "Sprint")
                {
                    // wwan.ProviderName must equal one of the two exact names tested above,
                    // compared with case-sensitive string equality. Any other provider is refused
                    // before the module check runs.
                    MessageNotification.Show(String.Format(Resource.Properties.Strings.ActivationDialogProviderNotSupported, ProviderName), MessageBoxImage.Error);
                    Global.Log.Error("Provider {0} is not supported for Manual Activation", ProviderName);
                }
                else if (!WwanHelper.IsGobiModule(Module))
                {
                    // The module must also pass WwanHelper.IsGobiModule; a module that fails this
                    // check is named in the error message by its enum text.
                    MessageNotification.Show(String.Format(Resource.Properties.Strings.ActivationDialogModuleNotSupported, Module.ToString()), MessageBoxImage.Error);
                    Global.Log.Error("Module type {0} is not supported for Manual Activation", Module);
                }
                else
                {
                    wwan.ManualActivation(msl, mdn, min);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Uses the same three gates as ActivateManual, in the same order, but logs nothing when a
        /// gate fails. Only msl is checked for null. true means AutomaticActivation returned
        /// without throwing.
        /// </summary>
        public bool ActivateAutomatic(string msl)
        {
            Global.Log.TraceIn("msl={0}", StringHelper.NullProxy(msl));
            bool result = false;

            if (msl == null)
            {
                throw new ArgumentNullException("msl");
            }

            try
            {
                if (IsPowerEnabled == false || Power == false)
                {
                    MessageNotification.Show(
                        String.Format(Resource.Properties.Strings.ActivationDialogWwanMustHavePower,
                                      Resource.Properties.Strings.ShortDeviceNameWwan), MessageBoxImage.Error);
                }
                else if (wwan.ProviderName != "Verizon Wireless" && wwan.ProviderName != "Sprint")
                {
                    MessageNotification.Show(String.Format(Resource.Properties.Strings.ActivationDialogProviderNotSupported, Name), MessageBoxImage.Error);
                }
                else if (!WwanHelper.IsGobiModule(Module))
                {
                    MessageNotification.Show(String.Format(Resource.Properties.Strings.ActivationDialogModuleNotSupported, Module.ToString()), MessageBoxImage.Error);
                }
                else
                {
                    wwan.AutomaticActivation(msl);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Passes the same power, provider and module gates, then calls OnlineActivation. Success
        /// is judged by State being Ready at the moment that call returns, not by the call itself.
        /// </summary>
        public bool ActivateOnline()
        {
            Global.Log.TraceIn();
            bool result = false;

            try
            {
                if (IsPowerEnabled == false || Power == false)
                {
                    MessageNotification.Show(
                        String.Format(Resource.Properties.Strings.ActivationDialogWwanMustHavePower,
                                      Resource.Properties.Strings.ShortDeviceNameWwan), MessageBoxImage.Error);
                }
                else if (wwan.ProviderName != "Verizon Wireless" && wwan.ProviderName != "Sprint")
                {
                    MessageNotification.Show(String.Format(Resource.Properties.Strings.ActivationDialogProviderNotSupported, Name), MessageBoxImage.Error);
                }
                else if (!WwanHelper.IsGobiModule(Module))
                {
                    MessageNotification.Show(String.Format(Resource.Properties.Strings.ActivationDialogModuleNotSupported, Module.ToString()), MessageBoxImage.Error);
                }
                else
                {
                    OnlineActivation();
                    result = (State == DeviceState.Ready);
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// The setter logs and raises PropertyChanged only when the value actually changes, so
        /// assigning the same module again is silent.
        /// </summary>
        public ModuleType Module
        {
            get { return _module; }
            set
            {
                if (value != _module)
                {
                    _module = value;
                    Global.Log.Verbose("Module: " + value.ToString());
                    OnPropertyChanged("Module");
                }
            }
        }

        /// <summary>
        /// The string != operator compares by value, so setting an equal string raises no
        /// PropertyChanged notification.
        /// </summary>
        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                if (value != _moduleName)
                {
                    _moduleName = value;
                    Global.Log.Verbose("ModuleName: " + value);
                    OnPropertyChanged("ModuleName");
                }
            }
        }

        /// <summary>
        /// characterCount is computed here as the string's UTF-16 length; for example, text "hello"
        /// gives 5. The segment boundary and segment count come from the device encoder. Null
        /// address or text becomes an empty string first, so the device never receives null. A
        /// failure is logged and passed to HandleBadDeviceError, with no dialog.
        /// </summary>
        public void SmsEncodedMessageLength(string address, string text, out uint characterCount, out uint segmentBoundary, out uint segmentCount)
        {
            characterCount = 0;
            segmentBoundary = 0;
            segmentCount = 0;

            if (address == null)
            {
                address = string.Empty;
            }
            if (text == null)
            {
                text = string.Empty;
            }


            if (!String.IsNullOrEmpty(text))
            {
                characterCount = (uint)text.Length;
            }

            try
            {
                wwan.SmsEncodedMessageLength(address, text, out segmentBoundary, out segmentCount);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }
        }

        /// <summary>
        /// Splits the device's comma-separated list: "A,B" gives two entries and an empty string
        /// gives one empty entry. A null list makes Split throw inside the try, and any failure
        /// yields the empty array created first.
        /// </summary>
        public string[] FirmwareList
        {
            get
            {
                string[] result = new string[0];

                try
                {
                    string firmwareList = wwan.FirmwareList;
                    Global.Log.Verbose("Firmware list: " + firmwareList);
                    result = firmwareList.Split(',');
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Does nothing while NetworkSelectionScanning is already true. The flag is set only after
        /// the start call returns without throwing, so a failed start leaves it false and a later
        /// call can try again.
        /// </summary>
        public void NetworkSelectionStartScan()
        {
            Global.Log.TraceIn();

            if (!NetworkSelectionScanning)
            {
                try
                {
                    wwan.NetworkSelectionStartScan();
                    NetworkSelectionScanning = true;
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// The parameters are logged before the call. true is returned unless either the device
        /// call or the following settings refresh throws. The DataClassType is passed to the device
        /// as its uint value.
        /// </summary>
        public bool NetworkSelectionSet(bool automatic, string plmn, string name, DataClassType dataClass)
        {
            Global.Log.TraceIn();
            bool result = true;

            try
            {
                Global.Log.Information("NetworkSelectionSet: Mode:" + (automatic ? "Automatic" : "Manual") +
                    " PLMN:" + plmn + " Name:" + name + " DataClass:" + dataClass.ToString());
                wwan.NetworkSelectionSet(automatic, plmn, name, (uint)dataClass);

                // Runs only after the selection call succeeds. Because it sits inside the same
                // try, a failure here also sets the result false and goes through the error
                // handling.
                UpdateConnectionSettings();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
                result = false;
            }

            Global.Log.TraceOut();
            return result;
        }

        /// <summary>
        /// Uses the same compare-and-swap add/remove pattern as the other events, applied to ja.
        /// </summary>
        public event NetworkSelectionScanResultHandler NetworkSelectionScanResult
        {
            add
            {
                NetworkSelectionScanResultHandler systemDelegate = ja;
                NetworkSelectionScanResultHandler sourceDelegate;

                do
                {
                    sourceDelegate = systemDelegate;

                    NetworkSelectionScanResultHandler targetDelegate = (NetworkSelectionScanResultHandler)Delegate.Combine(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref ja, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }

            remove
            {
                NetworkSelectionScanResultHandler systemDelegate = ja;
                NetworkSelectionScanResultHandler sourceDelegate;
                do
                {
                    sourceDelegate = systemDelegate;

                    NetworkSelectionScanResultHandler targetDelegate = (NetworkSelectionScanResultHandler)Delegate.Remove(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref ja, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }
        }

        /// <summary>
        /// The trace line records the session type both by name and by numeric value. true is
        /// returned unless the device call throws, and a thrown call may also show a dialog.
        /// </summary>
        public bool OmaDmStartSession(OmaDmSessionType omaDmSessionType)
        {
            Global.Log.TraceIn("omaDmSessionType={0} ({1})", omaDmSessionType.ToString(), (uint)omaDmSessionType);
            bool result = true;

            try
            {
                wwan.OmaDmStartSession((uint)omaDmSessionType);
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                if (DeviceException.HandleBadDeviceError(ex) == false)
                {
                    DeviceException.ShowError(this, ex);
                }
                result = false;
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Cancellation failures are only logged and passed to HandleBadDeviceError; no dialog is
        /// shown and nothing is returned.
        /// </summary>
        public void OmaDmCancelSession()
        {
            Global.Log.TraceIn();
            try
            {
                wwan.OmaDmCancelSession();
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// This event occurs when the OMA DM is run.  
        /// the state lets you know if it is beginning and ending, or continuing.  
        /// the code lets you know if it was successful.
        /// the source tells you if it was updating the firmware and then what operation was done.
        /// </summary>
        public event OmaDmSessionStateChangedHandler OmaDmSessionStateChanged
        {
            // Uses the same compare-and-swap add/remove pattern as the other events, applied to
            // jb.
            add
            {
                OmaDmSessionStateChangedHandler systemDelegate = jb;
                OmaDmSessionStateChangedHandler sourceDelegate;

                do
                {
                    sourceDelegate = systemDelegate;

                    OmaDmSessionStateChangedHandler targetDelegate = (OmaDmSessionStateChangedHandler)Delegate.Combine(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref jb, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);
            }

            remove
            {
                OmaDmSessionStateChangedHandler systemDelegate = jb;
                OmaDmSessionStateChangedHandler sourceDelegate;
                do
                {
                    sourceDelegate = systemDelegate;

                    OmaDmSessionStateChangedHandler targetDelegate = (OmaDmSessionStateChangedHandler)Delegate.Remove(sourceDelegate, value);

                    systemDelegate = Interlocked.CompareExchange(ref jb, targetDelegate, sourceDelegate);
                }
                while (systemDelegate != sourceDelegate);

            }
        }

        /// <summary>
        /// Returns an empty string when wwan is null or the call throws, and "Unknown" for an index
        /// outside 0 to 20. The radio interface and latency outputs are read but not used.
        /// </summary>
        public string GetActiveFrequencyBand()
        {
            Global.Log.TraceIn();
            string result = "";
            try
            {
                if (wwan != null)
                {
                    uint currentBand;
                    uint radioIf;
                    uint latency;
                    wwan.GetActiveFrequencyBand(out radioIf, out currentBand, out latency);

                    // Fixed table from band index to display label. For example, 9 gives "900 MHz
                    // Band" and 20 gives "L-Band".
                    switch (currentBand)
                    {
                        case 0:
                            result = "800 MHz Band";
                            break;
                        case 1:
                            result = "1900 MHz Band";
                            break;
                        case 2:
                            result = "TACS Band";
                            break;
                        case 3:
                            result = "JTACS Band";
                            break;
                        case 4:
                            result = "Korean PCS Band";
                            break;
                        case 5:
                            result = "450 MHz Band";
                            break;
                        case 6:
                            result = "2 GHz Band";
                            break;
                        case 7:
                            result = "Upper 700 MHz Band";
                            break;
                        case 8:
                            result = "1800 MHz Band";
                            break;
                        case 9:
                            result = "900 MHz Band";
                            break;
                        case 10:
                            result = "Secondary 800 MHz Band";
                            break;
                        case 11:
                            result = "400 MHz European PAMR Band";
                            break;
                        case 12:
                            result = "800 MHz PAMR Band";
                            break;
                        case 13:
                            result = "2.5 GHz IMT-2000 Extension Band";
                            break;
                        case 14:
                            result = "US PCS 1.9GHz Band";
                            break;
                        case 15:
                            result = "AWS Band";
                            break;
                        case 16:
                            result = "US 2.5GHz Band";
                            break;
                        case 17:
                            result = "US 2.5GHz Forward Link Only Band";
                            break;
                        case 18:
                            result = "700 MHz Public Safety Band";
                            break;
                        case 19:
                            result = "Lower 700 MHz Band";
                            break;
                        case 20:
                            result = "L-Band";
                            break;
                        default:
                            result = "Unknown";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }
            Global.Log.TraceOut();
            return result;
        }

        #region UI driving methods
        /// <summary>
        /// Holds a single callback, so registering replaces any previous handler rather than adding
        /// to it. The lockTaken pattern makes Monitor.Exit run only if the lock was actually
        /// acquired. HandleFireUiPromptOnState runs after the lock is released and after the new
        /// handler is stored.
        /// </summary>
        public void RegisterUiPromptCallback(UiPromptHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(uiPromptCallbackLock, ref lockTaken);
                uiPromptCallback = handler;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(uiPromptCallbackLock);
                }
            }

            HandleFireUiPromptOnState();
        }

        /// <summary>
        /// Clears the callback under the same lock as registration. Unlike registration, it fires
        /// no prompt.
        /// </summary>
        public void UnregisterUiPromptCallback()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(uiPromptCallbackLock, ref lockTaken);
                uiPromptCallback = null;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(uiPromptCallbackLock);
                }
            }
        }

        /// <summary>
        /// Works only for GSM with a non-empty IMSI; otherwise it returns false with an empty list
        /// and index -1. It reads every carrier record, keeps those whose mccmnc matches the IMSI
        /// and inserts them in ascending ProfileOrder. A database failure is only logged, and
        /// success stays true with whatever list was built before the failure.
        /// </summary>
        public bool GetMatchingProfileConnectionSettingList(out List<ProviderProfile> profileConnectionSettingsList, out int selectedProfileIndex)
        {
            bool success = true;
            profileConnectionSettingsList = new List<ProviderProfile>();
            selectedProfileIndex = -1;

            if (Technology != TechnologyType.Gsm)
            {
                success = false;
            }

            if (success && String.IsNullOrEmpty(Imsi))
            {
                success = false;
            }

            if (success)
            {
                try
                {
                    var ApnDBQuery = new ApnDatabaseQueries();
                    List<cynotroCarrier> carrierList = ApnDBQuery.GetRecords();

                    foreach (cynotroCarrier carrierRecord in carrierList)
                    {
                        if (!String.IsNullOrEmpty(carrierRecord.mccmnc) && ImsiMatchesMccMncList(Imsi, carrierRecord.mccmnc))
                        {
                            // See where we should insert this new entry in the list to keep it sorted by ProfileOrder attribute

                            int insertIndex = 0;

                            // Finds the first entry whose order is strictly greater than the new
                            // one, so equal orders keep database order. Example: with orders
                            // [1,3,3], a new 3 is inserted at index 3 and a new 2 at index 1. A
                            // missing profileorder counts as 0.
                            for (insertIndex = 0; insertIndex < profileConnectionSettingsList.Count; insertIndex++)
                            {
                                if ((long)profileConnectionSettingsList[insertIndex].ProfileOrder > carrierRecord.profileorder.GetValueOrDefault())
                                {
                                    break;
                                }
                            }

                            profileConnectionSettingsList.Insert(insertIndex, new ProviderProfile(carrierRecord));
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Error(e.Message);
                }

                // Custom profiles are never preselected. Otherwise the index points at the first
                // list entry whose ProviderName and OperatorName both match the current profile,
                // and it stays -1 when none does.
                if (ProviderProfile != null && ProviderProfile.CustomProfile == false)  // If user has selected a predefined profile then
                {
                    for (int index = 0; index < profileConnectionSettingsList.Count; index++)
                    {
                        if (ProviderProfile.ProviderName == profileConnectionSettingsList[index].ProviderName &&
                            ProviderProfile.OperatorName == profileConnectionSettingsList[index].OperatorName)
                        {
                            selectedProfileIndex = index;
                            break;
                        }
                    }
                }
            }

            return success;
        }
        #endregion

        /// <summary>
        /// Like Reset, returns true when wwan is null, and false only when RefreshPolicies throws.
        /// Failures are logged and passed to HandleBadDeviceError without a dialog.
        /// </summary>
        public bool RefreshPolicies()
        {
            bool result = true;

            if (wwan != null)
            {
                try
                {
                    wwan.RefreshPolicies();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// A null argument returns false with no device call. Both home agent addresses are sent as
        /// strings along with the shared secret and credentials. After a fixed delay the module is
        /// reset. success is true once that sequence runs without throwing, whatever Reset returns.
        /// Exceptions are only logged here, not passed to HandleBadDeviceError.
        /// </summary>
        public bool FinalizeProvisioning(IXVEVO.Mobile.Account.DataPass.FinalizeProvisioning finalizeProvisioning)
        {
            Global.Log.TraceIn();
            bool success = false;

            if (finalizeProvisioning != null)
            {
                try
                {
                    wwan.FinalizeProvisioning(
                        finalizeProvisioning.PrimaryHomeAgentIpAddress.ToString(),
                        finalizeProvisioning.SecondaryHomeAgentIpAddress.ToString(),
                        finalizeProvisioning.HomeAgentSharedSecret,
                        finalizeProvisioning.Username,
                        finalizeProvisioning.Password);

                    // Blocks the calling thread for
                    // _delayAfterFinalizeProvisioningBeforeResetingModule before the reset is
                    // issued.
                    System.Threading.Thread.Sleep(_delayAfterFinalizeProvisioningBeforeResetingModule);

                    this.Reset(); // after finalizing provisioning the module must be reset
                    success = true;
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                }
            }

            Global.Log.TraceOut();
            return success;
        }

        /// <summary>
        /// Returns true only for the first group of cases: the disabled, off and powering-off
        /// states plus Initializing, Searching and Disconnecting. Every other state, including
        /// Unknown, returns false.
        /// </summary>
        public override bool StateIsAllowableInAirplaneMode(DeviceState state)
        {
            Global.Log.TraceIn("state={0}", state);
            bool result = false;

            switch (state)
            {
                // added Initializing, since otherwise, states will go from: Initializing -> AirplaneMode
                case DeviceState.Disabled:
                case DeviceState.DisabledByBIOS:
                case DeviceState.DisabledByWirelessButton:
                case DeviceState.Off:
                case DeviceState.PoweredOff:
                case DeviceState.DisabledBySimCardAccess:
                case DeviceState.DisabledByDeviceManager:
                case DeviceState.PoweringOff:
                case DeviceState.Initializing:
                case DeviceState.Searching:         // added so that if you reinstall driver while PowerSwitch is in between reinstall and enabling power will not send you a false FailureEncountered Notification
                case DeviceState.Disconnecting:     // Added to ensure that the device is switched off before having airplanemode turned on.
                    result = true;
                    break;

                // these just clarify for developer that the state is allowable in airplanemode but there is no action taken
                case DeviceState.On:                        // WWAN can never really have just On as its state
                // These cases break with result still false, so they are treated exactly like
                // states not listed at all.
                case DeviceState.DisabledByLanWanSwitching: // WWAN cannot have this state, but LAN can
                case DeviceState.Disconnected:
                case DeviceState.Connected:
                case DeviceState.Ready:
                case DeviceState.Connecting:

                    break;
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Reads the raw module state, casts it to DeviceState, passes it through ModifyState and
        /// stores it. A failure sets State to Unknown. ProcessState then always runs as a
        /// transition from Unknown; with a null wwan it uses whatever State already holds.
        /// </summary>
        private void InitializeInternalProperties()
        {
            Global.Log.TraceIn();

            if (wwan != null)
            {
                try
                {
                    State = ModifyState((DeviceState)wwan.State);
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    if (DeviceException.HandleBadDeviceError(ex) == false)
                    {
                        DeviceException.ShowError(this, ex);
                    }
                    State = DeviceState.Unknown;
                }
            }

            ProcessState(DeviceState.Unknown, State);

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Before Windows 7 it returns true without doing anything. Otherwise it refreshes the
        /// connection settings first so the profile's DNS values are current. It sends DNS only
        /// when a primary server is set, with the secondary passed as it is. A failure returns
        /// false, and when HandleBadDeviceError returns false it shows a try-later message instead
        /// of ShowError.
        /// </summary>
        private bool UpdateDnsSettings()
        {
            Global.Log.TraceIn();

            bool success = true;

            // DNS is only supported on Win7 & up
            if (Environment.OSVersion.Version >= SystemHelper.Windows7Version)
            {
                UpdateConnectionSettings();

                if (ProviderProfile != null)
                {
                    Global.Log.Verbose("Done with UpdateConnectionSettings(). PrimaryDns = '{0}'; SecondaryDns = '{1}'", ProviderProfile.PrimaryDns, ProviderProfile.SecondaryDns);
                    if (!String.IsNullOrEmpty(ProviderProfile.PrimaryDns))
                    {
                        try
                        {
                            wwan.SetDns(ModuleName, ProviderProfile.PrimaryDns, ProviderProfile.SecondaryDns);
                        }
                        catch (Exception ex)
                        {
                            success = false;
                            Global.Log.Error(ex.Message);
                            bool bExRecognized = DeviceException.HandleBadDeviceError(ex);
                            if (bExRecognized == false)
                            {
                                MessageNotification.Show(Resource.Properties.Strings.FailedToConnectTryLater, MessageBoxImage.Error);
                            }
                        }
                    }
                }
            }

            Global.Log.TraceOut("Completed with result = {0}", success);
            return success;
        }
    }
}
