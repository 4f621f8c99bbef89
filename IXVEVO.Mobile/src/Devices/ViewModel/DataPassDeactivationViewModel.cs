using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Input;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;
using Wwan = IXVEVO.Mobile.Devices.Wwan;

namespace IXVEVO.Mobile.Devices.ViewModel
{
    /// <summary>
    /// Drives the data pass deactivation dialog: the provider takes the deactivation online, then
    /// the device's profile drops its registration. Deactivating needs the Internet but not the
    /// mobile broadband connection, which must be down.
    /// </summary>
    public class DataPassDeactivationViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Written only inside the UI-thread delegate in UpdateState, and read from the background
        /// thread in ProcessState.
        /// </summary>
        private DeactivationState _state;

        private string _statusText;
        private string _actionButtonText;
        private bool _isActionButtonEnabled;

        public string StatusText
        {
            get
            {
                return _statusText;
            }

            private set
            {
                if (value != _statusText)
                {
                    _statusText = value;
                    OnPropertyChanged("StatusText");
                }
            }
        }

        public string ActionButtonText
        {
            get
            {
                return _actionButtonText;
            }

            private set
            {
                if (value != _actionButtonText)
                {
                    _actionButtonText = value;
                    OnPropertyChanged("ActionButtonText");
                }
            }
        }

        public bool IsActionButtonEnabled
        {
            get
            {
                return _isActionButtonEnabled;
            }

            private set
            {
                if (value != _isActionButtonEnabled)
                {
                    _isActionButtonEnabled = value;
                    OnPropertyChanged("IsActionButtonEnabled");
                }
            }
        }

        private RelayCommand actionButtonCommand;
        public ICommand ActionButtonCommand
        {
            get
            {
                // Created lazily on first read. If creating it throws, the error is logged and
                // null is returned, so the next read tries again.
                try
                {
                    if (actionButtonCommand == null)
                    {
                        actionButtonCommand = new RelayCommand(param => ButtonAction_Click());
                    }
                }
                catch (Exception ex)
                {
                    actionButtonCommand = null;
                    Global.Log.Error(ex.Message);
                }
                return actionButtonCommand;
            }
        }

        /// <summary>
        /// The dialog refuses to close while this is false, so a deactivation once started is not
        /// left between its online and device steps.
        /// </summary>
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
        private bool _isCancelEnabled = true;

        private UiActionHandler _uiActionCallback = null;
        private readonly object _uiActionCallbackLock = new object();

        /// <summary>
        /// Subscribes to the singletons' events; Dispose must be called to unsubscribe.
        /// </summary>
        public DataPassDeactivationViewModel()
        {
            All.Instance.PropertyChanged += All_PropertyChanged;

            Wwan.Instance.StateChanged += Wwan_StateChanged;

            UpdateState(GetReadyState());
        }

        /// <summary>
        /// Exceptions while unsubscribing are swallowed so disposal never throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                All.Instance.PropertyChanged -= All_PropertyChanged;

                Wwan.Instance.StateChanged -= Wwan_StateChanged;
            }
            catch { }
        }

        public void RegisterUiActionCallback(UiActionHandler callback)
        {
            lock (_uiActionCallbackLock)
            {
                _uiActionCallback = callback;
            }
        }

        /// <summary>
        /// Sent to the registered callback to tell the view how to close the dialog:
        /// NoPendingActionBox without a deactivation, CanCloseDialogBox once it is complete.
        /// </summary>
        public enum UiActionType
        {
            NoPendingActionBox,
            CanCloseDialogBox
        }

        public delegate void UiActionHandler(UiActionType uiAction);

        private enum DeactivationState
        {
            Unknown,
            NeedInternet,
            WaitWhileConnecting,
            WaitWhileDisconnecting,
            DeactivationConfirmation,
            DeactivatingOnline,
            ProblemDeactivatingOnline,
            DeactivatingDevice,
            ProblemDeactivatingDevice,
            Complete
        }

        /// <summary>
        /// Maps the current state to every bound property at once. Each state starts from the
        /// defaults below (Deactivate text, button disabled, cancel enabled); only the two
        /// deactivating steps disable cancel.
        /// </summary>
        private void UpdateProperties()
        {
            string statusText = null;
            string actionButtonText = Strings.Deactivate;
            bool isActionButtonEnabled = false;
            bool isCancelEnabled = true;

            switch (_state)
            {
                default:
                case DeactivationState.Unknown:
                    statusText = Strings.DataPassRegistrationStateUnknown;
                    break;

                case DeactivationState.NeedInternet:
                    statusText = Strings.DataPassDeactivationStateNeedInternet;
                    break;

                // Both texts ask to reattempt once the connection is down, hence Retry.
                case DeactivationState.WaitWhileConnecting:
                    statusText = Strings.DataPassDeactivationStateWaitWhileConnecting;
                    actionButtonText = Strings.Retry;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.WaitWhileDisconnecting:
                    statusText = Strings.DataPassDeactivationStateWaitWhileDisconnecting;
                    actionButtonText = Strings.Retry;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.DeactivationConfirmation:
                    statusText = Strings.DataPassDeactivationStateConfirmation;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.DeactivatingOnline:
                    statusText = Strings.ActivationDialogLabelPleaseWait;
                    isCancelEnabled = false;
                    break;

                case DeactivationState.ProblemDeactivatingOnline:
                    statusText = Strings.DataPassDeactivationStateProblemDeactivatingOnline;
                    actionButtonText = Strings.Retry;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.DeactivatingDevice:
                    statusText = Strings.DataPassDeactivationStateDeactivatingDevice;
                    isCancelEnabled = false;
                    break;

                case DeactivationState.ProblemDeactivatingDevice:
                    statusText = Strings.DataPassDeactivationStateProblemDeactivatingDevice;
                    actionButtonText = Strings.Retry;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.Complete:
                    statusText = Strings.DataPassDeactivationStateComplete;
                    actionButtonText = Strings.Done;
                    isActionButtonEnabled = true;
                    break;
            }

            StatusText = statusText;
            ActionButtonText = actionButtonText;
            IsActionButtonEnabled = isActionButtonEnabled;
            IsCancelEnabled = isCancelEnabled;
        }

        private void ProcessState()
        {
            // Runs on a background thread started by UpdateState; only the two deactivating steps
            // have work to do.
            Global.Log.Information("Process state: " + _state);

            switch (_state)
            {
                case DeactivationState.DeactivatingOnline:
                    ProcessDeactivatingOnline();
                    break;

                case DeactivationState.DeactivatingDevice:
                    ProcessDeactivatingDevice();
                    break;
            }
        }

        private void UpdateState(DeactivationState newState)
        {
            // State changes are marshalled to the UI thread so the bound properties are raised
            // there; the caller returns before the new state is applied.
            ProcessHelper.UiThreadBeginInvoke(new ThreadStart(delegate
            {
                Global.Log.Information("New state: " + newState);

                _state = newState;

                UpdateProperties();

                // The account and device calls block, so they run off the UI thread.
                Thread processThread = new Thread(new ThreadStart(ProcessState));
                processThread.IsBackground = true;
                processThread.Start();
            }));
        }

        /// <summary>
        /// The state that holds the deactivation back (the mobile broadband connection up or going
        /// down, no Internet), or DeactivationConfirmation when nothing does.
        /// </summary>
        private DeactivationState GetReadyState()
        {
            switch (Wwan.Instance.State)
            {
                case DeviceState.Connecting:
                case DeviceState.Connected:
                    return DeactivationState.WaitWhileConnecting;

                case DeviceState.Disconnecting:
                    return DeactivationState.WaitWhileDisconnecting;
            }

            return NetworkInterface.GetIsNetworkAvailable() ? DeactivationState.DeactivationConfirmation : DeactivationState.NeedInternet;
        }

        /// <summary>
        /// Checked again at the start, as the connection may have changed since the confirmation.
        /// A refusal (or no answer) leaves the account as it was and offers Retry.
        /// </summary>
        private void ProcessDeactivatingOnline()
        {
            DeactivationState readyState = GetReadyState();
            if (readyState != DeactivationState.DeactivationConfirmation)
            {
                UpdateState(readyState);
                return;
            }

            if (!Wwan.Instance.DataPassPrepaid.UpdateAccount(IXVEVO.Mobile.Account.ActionCode.DeactivateDevice))
            {
                UpdateState(DeactivationState.ProblemDeactivatingOnline);
                return;
            }

            UpdateState(DeactivationState.DeactivatingDevice);
        }

        /// <summary>
        /// The device's profile is saved without its data pass registration; Retry from
        /// ProblemDeactivatingDevice repeats only this step, as the provider already took the
        /// deactivation.
        /// </summary>
        private void ProcessDeactivatingDevice()
        {
            ProviderProfile providerProfile = Wwan.Instance.ProviderProfile;
            if (providerProfile == null
                || !Wwan.Instance.ChangeProfile(new ProviderProfile(providerProfile) { DataPass = providerProfile.DataPass & ~DataPassFlags.Registered }))
            {
                UpdateState(DeactivationState.ProblemDeactivatingDevice);
                return;
            }

            UpdateState(DeactivationState.Complete);
        }

        private void All_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsNetworkAvailable":
                    // Only NeedInternet waits for the network.
                    if (_state == DeactivationState.NeedInternet)
                    {
                        DeactivationState readyState = GetReadyState();
                        if (readyState != DeactivationState.NeedInternet)
                        {
                            UpdateState(readyState);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Any wireless state change while the module's power is off closes the dialog with
        /// nothing done (unless a deactivating step holds it open).
        /// </summary>
        private void Wwan_StateChanged(Device device)
        {
            if (!Wwan.Instance.Power)
            {
                FireUiAction(UiActionType.NoPendingActionBox);
            }
        }

        /// <summary>
        /// The callback runs on the UI thread under the same lock as register, so it cannot be
        /// swapped halfway through a call. With no callback registered, the action is dropped.
        /// </summary>
        private void FireUiAction(UiActionType uiAction)
        {
            ProcessHelper.UiThreadBeginInvoke(new ThreadStart(delegate
                {
                    lock (_uiActionCallbackLock)
                    {
                        if (_uiActionCallback != null)
                        {
                            _uiActionCallback(uiAction);
                        }
                    }
                }));
        }

        public virtual void ButtonAction_Click()
        {
            Global.Log.Information("Action button clicked: " + ActionButtonText);

            // Clicks in the states whose button is disabled are ignored.
            switch (_state)
            {
                case DeactivationState.WaitWhileConnecting:
                case DeactivationState.WaitWhileDisconnecting:
                    UpdateState(GetReadyState());
                    break;

                case DeactivationState.DeactivationConfirmation:
                case DeactivationState.ProblemDeactivatingOnline:
                    UpdateState(DeactivationState.DeactivatingOnline);
                    break;

                case DeactivationState.ProblemDeactivatingDevice:
                    UpdateState(DeactivationState.DeactivatingDevice);
                    break;

                case DeactivationState.Complete:
                    FireUiAction(UiActionType.CanCloseDialogBox);
                    break;
            }
        }
    }
}
