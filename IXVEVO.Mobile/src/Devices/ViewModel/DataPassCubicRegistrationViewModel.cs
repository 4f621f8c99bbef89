/*
 * Drives a DataPass registration dialog as a small state machine: each RegistrationState decides
 * the texts, button enablement and wait indicator the view binds to, and button clicks or WWAN
 * state changes move it to the next state. UpdateState queues every transition onto the UI thread,
 * refreshes the bound properties there, then runs ProcessState on a background thread, which for
 * the webpage state asks the view to open the signup page. The view hears such requests only
 * through the callback it registers. The constructor subscribes to the Wwan singleton's
 * StateChanged event and Dispose unsubscribes, so Dispose must run to stop those callbacks.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;
using IXVEVO.Mobile.Resource.Properties;
using Wwan = IXVEVO.Mobile.Devices.Wwan;

namespace IXVEVO.Mobile.Devices.ViewModel
{
    public class DataPassCubicRegistrationViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Assigned inside the UI-thread work queued by UpdateState (and directly in
        /// HandleRegisterAction); read by the click handlers, ProcessState and Wwan_StateChanged.
        /// </summary>
        private RegistrationState _state = RegistrationState.NeedRegistration;

        public Visibility WaitIndicatorVisibility
        {
            get { return _waitIndicatorVisibility; }
            private set
            {
                // Each bound property raises PropertyChanged only when its value actually changes.
                if (value != _waitIndicatorVisibility)
                {
                    _waitIndicatorVisibility = value;
                    OnPropertyChanged("WaitIndicatorVisibility");
                }
            }
        }
        private Visibility _waitIndicatorVisibility = Visibility.Hidden;

        private string _stateText;
        public string StateText
        {
            get { return _stateText; }
            private set
            {
                if (value != _stateText)
                {
                    _stateText = value;
                    OnPropertyChanged("StateText");
                }
            }
        }

        private string _statusText;
        public string StatusText
        {
            get { return _statusText; }
            private set
            {
                if (value != _statusText)
                {
                    _statusText = value;
                    OnPropertyChanged("StatusText");
                }
            }
        }

        public Uri SignupUrl
        {
            get
            {
                // When the URL is null, asks DataPassPrepaid to refresh its URLs and then reads it
                // again; the result may still be null, which CompleteRegisterAction treats as
                // registration unavailable. Every read that finds null triggers another refresh.
                if (Wwan.Instance.DataPassPrepaid.SignupUrl == null)
                {
                    Wwan.Instance.DataPassPrepaid.RefreshUrls();
                }
                return Wwan.Instance.DataPassPrepaid.SignupUrl;
            }
        }

        private string _actionButtonText;
        public string ActionButtonText
        {
            get { return _actionButtonText; }
            private set
            {
                if (value != _actionButtonText)
                {
                    _actionButtonText = value;
                    OnPropertyChanged("ActionButtonText");
                }
            }
        }

        private bool _isActionButtonEnabled;
        public bool IsActionButtonEnabled
        {
            get { return _isActionButtonEnabled; }
            private set
            {
                if (value != _isActionButtonEnabled)
                {
                    _isActionButtonEnabled = value;
                    OnPropertyChanged("IsActionButtonEnabled");
                }
            }
        }
        private RelayCommand _actionButtonCommand;
        public ICommand ActionButtonCommand
        {
            get {
                try {
                // The command is created on first read and cached; if creation throws, the error
                // is logged and null is returned, so the next read tries again.
                if (_actionButtonCommand == null)
                {
                    _actionButtonCommand = new RelayCommand((param) => this.ButtonAction_Click());
                }
                }catch(Exception ex){
                    _actionButtonCommand = null;
                    Global.Log.Error(ex.Message);
                }
                return _actionButtonCommand; 
            }
        }

        private RelayCommand _cancelButtonCommand;
        public ICommand CancelButtonCommand
        { get {
                    try {
                        if (_cancelButtonCommand == null)
                        {
                            _cancelButtonCommand = new RelayCommand((param) => this.ButtonCancel_Click());
                        }
                    }
                    catch (Exception ex)
                    {
                        _cancelButtonCommand = null;
                        Global.Log.Error(ex.Message);
                    }
                    return _cancelButtonCommand;
                }
        }

        private bool _isCancelEnabled = true;
        public bool IsCancelEnabled
        {
            get { return _isCancelEnabled; }
            private set
            {
                if (value != _isCancelEnabled)
                {
                    _isCancelEnabled = value;
                    OnPropertyChanged("IsCancelEnabled");
                }
            }
        }

        /// <summary>
        /// Guards _uiActionCallback so that registering or clearing the callback cannot interleave
        /// with the null check and call in FireUiAction.
        /// </summary>
        private readonly object _uiActionCallbackLock = new object();
        private UiActionHandler _uiActionCallback;

        public DataPassCubicRegistrationViewModel()
        {
            // Listen for Wwan status change
            Wwan.Instance.StateChanged += Wwan_StateChanged;

            // Set up initial registration state
            RegistrationState state = GetRegistrationState();
            // A missing network at open is shown as NeedRegistration, so the user gets the
            // Register button; clicking it goes through HandleRegisterAction, which checks
            // internet access again and may start a WWAN connection.
            if (state == RegistrationState.NeedInternetConnection)
            {
                state = RegistrationState.NeedRegistration;
            }
            UpdateState(state);
        }

        public void Dispose()
        {
        	try{
            	// make sure we did not miss to un-register event handler for any reason
            	Wwan.Instance.StateChanged -= Wwan_StateChanged;
            } catch {}
        }

        public void RegisterUiActionCallback(UiActionHandler callback)
        {
            lock (_uiActionCallbackLock)
            {
                _uiActionCallback = callback;
            }
        }

        public void UnregisterUiActionCallback()
        {
            lock (_uiActionCallbackLock)
            {
                _uiActionCallback = null;
            }
        }

        private void UpdateProperties()
        {
            // Starts from defaults (OK text, action disabled, cancel enabled, wait hidden, no
            // status), lets the current state override them, then assigns all six properties
            // together, so StatusText is cleared on every update.
            string state = null;
            string status = null;
            string buttonText = Strings.OK;
            Visibility waitVisibility = Visibility.Hidden;
            bool buttonEnabled = false;
            bool cancelEnabled = true;
            switch (_state)
            {
                case RegistrationState.NeedInternetConnection:
                    state = Strings.DataPassRegistrationStateNeedInternetConnection;
                    buttonText = Strings.Retry;
                    buttonEnabled = true;
                    break;
                case RegistrationState.NeedRegistration:
                    state = Strings.DataPassRegistrationStateNeedRegistration;
                    buttonText = Strings.ActionButtonRegister;
                    buttonEnabled = true;
                    break;
                case RegistrationState.RegistrationUnavailable:
                    state = Strings.DataPassRegistrationStateRegistrationUnavailable;
                    buttonText = Strings.ActionButtonRegister;
                    buttonEnabled = true;
                    break;
                case RegistrationState.LaunchRegistrationWebpage:
                    state = Strings.DataPassRegistrationStateLaunchRegistrationWebpage;
                    buttonText = Strings.DataPassActivate;
                    buttonEnabled = true;
                    break;
                case RegistrationState.Complete:
                    state = Strings.DataPassRegistrationStateComplete;
                    buttonText = Strings.DoneString;
                    buttonEnabled = true;
                    break;
                // While connecting, the current state and button texts are kept, both buttons are
                // disabled and the wait indicator is shown, so the user cannot act until
                // Wwan_StateChanged moves the state on.
                case RegistrationState.WwanConnectionInProgress:
                    cancelEnabled = false;
                    state = StateText;
                    buttonText = ActionButtonText;
                    waitVisibility = Visibility.Visible;
                    break;
                case RegistrationState.Unknown:
                // Unknown and any other value leave the action button disabled with OK text.
                default:
                    state = Strings.DataPassRegistrationStateUnknown;
                    break;
            }

            StateText = state;
            StatusText = status;
            ActionButtonText = buttonText;
            WaitIndicatorVisibility = waitVisibility;
            IsActionButtonEnabled = buttonEnabled;
            IsCancelEnabled = cancelEnabled;
        }

        /// <summary>
        /// Runs on the background thread started by UpdateState; only LaunchRegistrationWebpage has
        /// an effect, which is posted back to the UI thread.
        /// </summary>
        private void ProcessState()
        {
            Global.Log.Information("Process state: " + _state);
            switch (_state)
            {
                case RegistrationState.LaunchRegistrationWebpage:
                    ProcessHelper.UiThreadBeginInvoke(() => FireUiAction(UiActionType.LaunchRegistrationWebpage));
                    break;
            }
        }

        /// <summary>
        /// Returns before the transition takes effect, because _state changes only when the UI
        /// thread runs the queued work; a caller that reads _state right after this call still sees
        /// the old value.
        /// </summary>
        private void UpdateState(RegistrationState newState)
        {
            Global.Log.TraceIn();
            ProcessHelper.UiThreadBeginInvoke(() =>
            {
                Global.Log.Information("New registration state: " + newState);
                _state = newState;

                UpdateProperties();

                Thread thread = new Thread(ProcessState);
                thread.IsBackground = true;
                thread.Start();
            });

            Global.Log.TraceOut();
        }

        private void CheckRegistrationState()
        {
            CheckIsRegistered();
        }

        /// <summary>
        /// Checks in order: any network available, whether DataPassPrepaid could refresh its
        /// registration status, then the registered flag. Each branch queues its matching state,
        /// and the method returns true only for Complete.
        /// </summary>
        private bool CheckIsRegistered()
        {
            Global.Log.TraceIn();
            bool isRegistered = false;
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                UpdateState(RegistrationState.NeedInternetConnection);
            }
            else if (!Wwan.Instance.DataPassPrepaid.RefreshIsRegistered())
            {
                UpdateState(RegistrationState.RegistrationUnavailable);
            }
            else if (Wwan.Instance.DataPassPrepaid.IsRegistered)
            {
                // This user is registered to DataPass
                UpdateState(RegistrationState.Complete);
                isRegistered = true;
            }
            else
            {
                UpdateState(RegistrationState.NeedRegistration);
            }
            Global.Log.TraceOut("Return={0}", isRegistered);

            return isRegistered;
        }

        private RegistrationState GetRegistrationState()
        {
            Global.Log.TraceIn();
            // Every branch below overwrites this initial value; unlike CheckIsRegistered, this
            // only computes the state and queues nothing.
            RegistrationState state = RegistrationState.NeedInternetConnection;
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                state = RegistrationState.NeedInternetConnection;
            }
            else if (!Wwan.Instance.DataPassPrepaid.RefreshIsRegistered())
            {
                state = RegistrationState.RegistrationUnavailable;
            }
            else if (Wwan.Instance.DataPassPrepaid.IsRegistered)
            {
                // This user is registered to DataPass
                state = RegistrationState.Complete;
            }
            else
            {
                state = RegistrationState.NeedRegistration;
            }
            Global.Log.TraceOut("Resitration State={0}", state);

            return state;
        }

        private void HandleRegisterAction()
        {
            Global.Log.TraceIn();
            // With internet reachable, goes straight to CompleteRegisterAction without a second
            // check. Without it, the hot-SIM policy with a Ready WWAN device starts a connection
            // and leaves the rest to Wwan_StateChanged; any other case asks for an internet
            // connection.
            if (!WinInetHelper.IsInternetAvailable())
            {
                if (WwanPolicies.Instance.UseHotSimRegistration)
                {
                    if (Wwan.Instance.State == DeviceState.Ready)
                    {
                        // Set directly as well as through UpdateState, so a StateChanged event
                        // raised by Connect before the queued update runs already finds
                        // WwanConnectionInProgress and is handled.
                        _state = RegistrationState.WwanConnectionInProgress;
                        UpdateState(RegistrationState.WwanConnectionInProgress);
                        Wwan.Instance.Connect();
                    }
                    else
                    {
                        UpdateState(RegistrationState.NeedInternetConnection);
                    }
                }
                else
                {
                    UpdateState(RegistrationState.NeedInternetConnection);
                }
            }
            else
            {
                CompleteRegisterAction(false);
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// checkInternetConnection is true only when called after a WWAN connect, to confirm the
        /// new link actually reaches the internet; HandleRegisterAction passes false because it has
        /// just checked. A null SignupUrl takes precedence over the internet check.
        /// </summary>
        private void CompleteRegisterAction(bool checkInternetConnection)
        {
            Global.Log.TraceIn();
            RegistrationState state = RegistrationState.LaunchRegistrationWebpage;


            if (SignupUrl == null)
            {
                Global.Log.Error("Unable to get SignupUrl");
                state = RegistrationState.RegistrationUnavailable;
            }
            else if (checkInternetConnection && !WinInetHelper.CheckInternetAvailability())
            {
                state = RegistrationState.NeedInternetConnection;
            }

            UpdateState(state);
            Global.Log.TraceOut();
        }

        private void CheckRegistrationAfterLaunchRegistrationWebpage()
        {
            // CheckIsRegistered has already queued its own state; this queues a second update
            // after it.
            if (CheckIsRegistered())
            {
                UpdateState(RegistrationState.Complete);
            }
            else
            {
                UpdateState(RegistrationState.NeedRegistration);
            }
        }

        private void Wwan_StateChanged(Device device)
        {
            // Power loss closes the dialog whatever the registration state.
            if (!Wwan.Instance.Power)
            {
                FireUiAction(UiActionType.CloseDialog);
            }

            if (WwanPolicies.Instance.UseHotSimRegistration)
            {
                // Only a pending hot-SIM connection is acted on: Connected goes on to the signup
                // step, Disconnected or Ready re-checks registration, and other device states
                // leave the dialog waiting.
                if (_state == RegistrationState.WwanConnectionInProgress)
                {
                    switch (device.State)
                    {
                        case DeviceState.Connected:
                            CompleteRegisterAction(true);
                            break;
                        case DeviceState.Disconnected:
                        case DeviceState.Ready:
                            CheckRegistrationState();
                            break;
                    }
                }
            }
        }

        private void FireUiAction(UiActionType uiAction)
        {
            // The callback is read under the lock when the queued work runs, so an action fired
            // while no callback is registered is dropped.
            ProcessHelper.UiThreadBeginInvoke(() =>
            {
                lock (_uiActionCallbackLock)
                {
                    if (_uiActionCallback != null)
                    {
                        _uiActionCallback(uiAction);
                    }
                }
            });
        }

        /// <summary>
        /// Requests the registered view is expected to carry out.
        /// </summary>
        public enum UiActionType
        {
            LaunchRegistrationWebpage,
            CloseDialog
        }

        public delegate void UiActionHandler(UiActionType uiAction);

        private enum RegistrationState
        {
            Unknown,
            NeedInternetConnection,
            NeedRegistration,
            RegistrationUnavailable,
            LaunchRegistrationWebpage,
            Complete,
            WwanConnectionInProgress
        }

        #region Event Handler
        public virtual void ButtonCancel_Click()
        {
            // Make sure we're not connected
            if (WwanPolicies.Instance.UseHotSimRegistration && Wwan.Instance.State == DeviceState.Connected)
            {
                Wwan.Instance.Disconnect();
            }

            // Just close
            FireUiAction(UiActionType.CloseDialog);
        }

        public virtual void ButtonAction_Click()
        {
            Global.Log.Information("Action button clicked: " + ActionButtonText);
            // Dispatches on the current state; WwanConnectionInProgress and Unknown do nothing,
            // matching their disabled button. In LaunchRegistrationWebpage the button is pressed
            // after the signup page has been opened and re-checks registration.
            switch (_state)
            {
                case RegistrationState.NeedInternetConnection:
                    CheckRegistrationState();
                    break;
                case RegistrationState.NeedRegistration:
                case RegistrationState.RegistrationUnavailable:
                    HandleRegisterAction();
                    break;
                case RegistrationState.Complete:
                    FireUiAction(UiActionType.CloseDialog);
                    break;
                case RegistrationState.LaunchRegistrationWebpage:
                    CheckRegistrationAfterLaunchRegistrationWebpage();
                    break;
            }
        }
        #endregion
    }
}
