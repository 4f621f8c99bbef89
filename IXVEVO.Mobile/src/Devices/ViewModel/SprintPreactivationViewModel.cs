/*
 * Drives a dialog that deactivates the device's account online, as a small state machine over
 * DeactivationState. UpdateState switches to the UI thread, stores the new state, refreshes the
 * bound texts and flags through UpdateProperties, and then starts a background thread that runs
 * ProcessState. Only DeactivatingOnline does work there: it calls UpdateAccount and moves to
 * Complete, ProblemDeactivatingOnline or NeedInternet. Button clicks, network-availability changes
 * and Wwan state changes feed the machine. Outcomes that close the dialog reach the view through a
 * single registered callback. Dispose must be called to detach the event subscriptions.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Threading;

using System.Xml.Serialization;
using System.Windows;
using System.Windows.Input;

using IXVEVO.Mobile.Helper;
using Wwan = IXVEVO.Mobile.Devices.Wwan;
using IXVEVO.Mobile.Resource.Properties;
using System.Diagnostics;

using IXVEVO.Mobile.Devices;
using System.IO.Pipes;
namespace IXVEVO.Mobile.Devices.ViewModel
{
    public class SprintPreactivationViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Stays Unknown until the update queued by CheckInitialState runs on the UI thread. It is
        /// only written inside UpdateState's UI-thread delegate.
        /// </summary>
        private DeactivationState _state;

        private string _statusText;
        private string _actionButtonText;
        private bool _isActionButtonEnabled;

        public Visibility WaitIndicatorVisibility
        {
            get { return _waitIndicatorVisibility; }
            private set
            {
                if (value != _waitIndicatorVisibility)
                {
                    _waitIndicatorVisibility = value;
                    OnPropertyChanged("WaitIndicatorVisibility");
                }
            }
        }
        private Visibility _waitIndicatorVisibility = Visibility.Hidden;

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
        /// <summary>
        /// Created on first read and then reused. Every execution goes to ButtonAction_Click, which
        /// ignores clicks in states that have no action.
        /// </summary>
        public ICommand ActionButtonCommand
        {
            get
            {
                try
                {
                    if (actionButtonCommand == null)
                    {
                        actionButtonCommand = new RelayCommand(param => ButtonAction_Click());
                    }
                }
                catch (Exception ex)
                {
                    // On failure null is returned, and the next read tries to create the command
                    // again.
                    actionButtonCommand = null;
                    Global.Log.Error(ex.Message);
                }
                return actionButtonCommand;
            }
        }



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
        /// Cancel stays available in every state except Complete.
        /// </summary>
        private bool _isCancelEnabled = true;

        /// <summary>
        /// A single slot: registering a new callback replaces the old one. Reads and writes go
        /// through _uiActionCallbackLock, so a callback cannot be swapped while it runs.
        /// </summary>
        private UiActionHandler _uiActionCallback = null;
        private readonly object _uiActionCallbackLock = new object();

        public SprintPreactivationViewModel()
        {
            // Both subscriptions are to shared instances and keep this view model reachable until
            // Dispose removes them.
            All.Instance.PropertyChanged += All_PropertyChanged;

            Wwan.Instance.StateChanged += Wwan_StateChanged;

            // The initial state is applied asynchronously on the UI thread, so the bound
            // properties keep their defaults until that queued call runs.
            CheckInitialState();
        }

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

        public void UnregisterUiActionCallback()
        {
            lock (_uiActionCallbackLock)
            {
                _uiActionCallback = null;
            }
        }

        public enum UiActionType
        {
            CloseDialogFail,
            CloseDialogSuccess
        }

        public delegate void UiActionHandler(UiActionType uiAction);

        private enum DeactivationState
        {
            Unknown,
            NeedInternet,
            DeactivationConfirmation,
            DeactivatingOnline,
            ProblemDeactivatingOnline,
            Complete
        }

        /// <summary>
        /// Computes every value for the current state into locals first and then assigns them. Each
        /// setter raises PropertyChanged only for a value that actually changed. Unknown and any
        /// unlisted state show the unknown text with the action button disabled.
        /// </summary>
        private void UpdateProperties()
        {
            string statusText = null;
            string actionButtonText = Strings.OK;
            Visibility waitIndicatorVisibility = Visibility.Hidden;
            bool isActionButtonEnabled = false;
            bool isCancelEnabled = true;

            switch (_state)
            {
                default:
                case DeactivationState.Unknown:
                    statusText = Strings.DataPassRegistrationStateUnknown;
                    break;

                case DeactivationState.NeedInternet:
                    statusText = Strings.SprintPreactivationStateNeedInternet;
                    actionButtonText = Strings.Preactivate;
                    isActionButtonEnabled = false;
                    break;

                case DeactivationState.DeactivationConfirmation:
                    statusText = Strings.SprintPreactivationStateConfirmation;
                    actionButtonText = Strings.Preactivate;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.DeactivatingOnline:
                    statusText = Strings.ActivationDialogLabelPleaseWait;
                    actionButtonText = Strings.Preactivate;
                    isActionButtonEnabled = false;
                    waitIndicatorVisibility = Visibility.Visible;
                    break;

                case DeactivationState.ProblemDeactivatingOnline:
                    statusText = Strings.SprintPreactivationStateProblemDeactivatingOnline;
                    actionButtonText = Strings.Retry;
                    isActionButtonEnabled = true;
                    break;

                case DeactivationState.Complete:
                    statusText = Strings.SprintPreactivationStateComplete;
                    actionButtonText = Strings.Done;
                    isActionButtonEnabled = true;
                    isCancelEnabled = false;
                    break;

            }

            StatusText = statusText;
            ActionButtonText = actionButtonText;
            WaitIndicatorVisibility = waitIndicatorVisibility;
            IsActionButtonEnabled = isActionButtonEnabled;
            IsCancelEnabled = isCancelEnabled;
        }

        /// <summary>
        /// Runs on a background thread. States other than DeactivatingOnline have no work and
        /// simply wait for user or network events.
        /// </summary>
        private void ProcessState()
        {
            Global.Log.Information("Process state: " + _state);

            switch (_state)
            {
                case DeactivationState.DeactivatingOnline:
                    ProcessDeactivatingOnline();
                    break;
            }
        }

        private void UpdateState(DeactivationState newState)
        {
            // Each call is queued to the UI thread, so the state and bound properties change only
            // there, even when the request comes from a background thread.
            ProcessHelper.UiThreadBeginInvoke(new ThreadStart(delegate
            {
                Global.Log.Information("New state: " + newState);

                _state = newState;

                UpdateProperties();

                // A new background thread per transition keeps the blocking network call off the
                // UI thread. Marking it as a background thread means it does not keep the process
                // alive.
                Thread processThread = new Thread(new ThreadStart(ProcessState));
                processThread.IsBackground = true;
                processThread.Start();
            }));
        }

        private void CheckInitialState()
        {
            // An offline machine starts in NeedInternet with the button disabled; otherwise the
            // dialog asks for confirmation.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                UpdateState(DeactivationState.NeedInternet);
            }
            else
            {
                UpdateState(DeactivationState.DeactivationConfirmation);
            }
        }

        private void ProcessDeactivatingOnline()
        {
            // Rechecks the network at the moment of the attempt. If it dropped after confirmation,
            // the flow returns to NeedInternet and waits for the network event.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                UpdateState(DeactivationState.NeedInternet);
                return;
            }

            // Blocks until the account update returns. false leads to ProblemDeactivatingOnline
            // (Retry), and true leads to Complete (Done).
            if (!Wwan.Instance.DataPassPrepaid.UpdateAccount(IXVEVO.Mobile.Account.ActionCode.DeactivateDevice))
            {
                UpdateState(DeactivationState.ProblemDeactivatingOnline);
                return;
            }

            UpdateState(DeactivationState.Complete);
        }

        private void All_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsNetworkAvailable":
                    // Only a dialog waiting in NeedInternet reacts. Availability is read again
                    // from NetworkInterface rather than taken from the sender.
                    if (_state == DeactivationState.NeedInternet)
                    {
                        if (NetworkInterface.GetIsNetworkAvailable())
                        {
                            UpdateState(DeactivationState.DeactivationConfirmation);
                        }
                    }
                    break;
            }
        }

        private void Wwan_StateChanged(Device device)
        {
            // Any Wwan state change while the radio reports power off closes the dialog as failed,
            // whatever step the flow is in, including during the online call.
            if (!Wwan.Instance.Power)
            {
                FireUiAction(UiActionType.CloseDialogFail);
            }
        }


        private void FireUiAction(UiActionType uiAction)
        {
            // Runs on the UI thread under the lock. If no callback is registered, the action is
            // dropped and never replayed.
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


		/// <summary>
		/// Preactivate in DeactivationConfirmation and Retry in ProblemDeactivatingOnline both
		/// start the online step, and Done in Complete closes the dialog as successful. Clicks in
		/// other states are ignored, which also covers a click that arrives while the button is
		/// being disabled.
		/// </summary>
		public virtual void ButtonAction_Click()
		{
			Global.Log.Information("Action button clicked: " + ActionButtonText);

			switch (_state)
			{
				case DeactivationState.DeactivationConfirmation:
					UpdateState(DeactivationState.DeactivatingOnline);
					break;

				case DeactivationState.ProblemDeactivatingOnline:
					UpdateState(DeactivationState.DeactivatingOnline);
					break;

				case DeactivationState.Complete:
					FireUiAction(UiActionType.CloseDialogSuccess);
					break;
                default:
                    break;
			}
		}
    }
}
