using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;

using prireLor;
using hpUIFramework;

using IXVEVO.Mobile;
using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;

using Microsoft.WindowsAPICodePack.Taskbar;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for ActivationDialog.xaml
    /// </summary>
    public partial class ActivationDialog : StyleWindow
    {
        private const Int32 _threadSleepTimer = 250;
        private const Int32 _resetTimeout = 30000;
        private const Int32 _powerOffTime = 2000;

        private Boolean _isSprint = false;
        private Boolean _isVerizon = false;

        private AutoResetEvent _stateEvent = new AutoResetEvent(false);

        private volatile Boolean _isRunning;
        private Thread _activationThread;

        private volatile Boolean _activationSuccessful = false;
        private Boolean _isOneTouch = false;
        private volatile Wwan.ActivationSessionState _activationSessionState;

        private volatile Int32 _pctComplete;
        private String _statusText;
        private volatile Boolean _resetDone;

        private Stopwatch statusStopwatch = null;
        private System.Threading.Timer statusTimer = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ActivationDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();

            this.FlowDirection = ResourceHelper.FlowDirection;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method called when the window is initialized
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void ActivationDialog_Loaded(Object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // In the event ActivationSessionStateChanged is registered, but in IXVEVO.Mobile.Devices it is not,
            // an exception will be thrown, and must be caught.
            try
            {
                // The subscription is wrapped because, as the comment above notes, it can throw.
                // In that case one-touch completion states never arrive, and the one-touch wait
                // ends only by timeout.
                Wwan.Instance.ActivationSessionStateChanged += ActivationSessionStateChangeHandler;
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception instantiating IXVEVO.Mobile.Devices.Wwan: " + ex.Message);
            }

            // find out what wireless provider we're working with
            GetProvider();

            // set the dialog strings from the resource files
            LoadData();

            // set the controls' enabled status based on current state
            EnableControls();

            // initialize the radio buttons (none are checked)
            radioButtonOnline.IsChecked = radioButtonOneTouch.IsChecked = radioButtonManual.IsChecked = false;

            // figure out which radio button to default check
            if (radioButtonOnline.IsEnabled)
            {
                radioButtonOnline.IsChecked = true;
            }
            else if (radioButtonOneTouch.IsEnabled)
            {
                radioButtonOneTouch.IsChecked = true;
            }
            else if (radioButtonManual.IsEnabled)
            {
                radioButtonManual.IsChecked = true;
            }

            // activate the controls based on what was checked
            EnableControls();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Determines who the provider is and sets the appropriate flags
        /// </summary>
        private void GetProvider()
        {
            Global.Log.TraceIn();

            // Both flags are cleared first. An unrecognised provider then leaves both false, and
            // LoadData falls back to the Verizon Wireless strings.
            _isSprint = false;
            _isVerizon = false;

            // get the wireless provider
            String provider = Wwan.Instance.ProviderName;

            // decide which provider
            _isSprint = (provider == "Sprint");
            _isVerizon = (provider == "Verizon Wireless");

            // Impossible... there's an error in the logic somewhere
            if (!(_isSprint) && !(_isVerizon))
            {
                Global.Log.Error("The impossible has happened: this dialog was " +
                    "invoked, yet the wireless provider is neither Sprint nor Verizon");
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the dialog strings from the resource files
        /// </summary>
        private void LoadData()
        {
            Global.Log.TraceIn();

            // Set the radio buttons' strings
            radioButtonOnline.Content = _isSprint ? Strings.ActivationDialogRadioButtonSprintOnline :
                Strings.ActivationDialogRadioButtonVerizonOnline;

            radioButtonOneTouch.Content = _isSprint ? Strings.ActivationDialogRadioButtonSprintOneTouch :
                Strings.ActivationDialogRadioButtonVerizonOneTouch;

            radioButtonManual.Content = _isSprint ? Strings.ActivationDialogRadioButtonSprintManual :
                Strings.ActivationDialogRadioButtonVerizonManual;

            // Set the labal
            labelPleaseChoose.Content = _isSprint ? Strings.ActivationDialogLabelSprintPleaseChoose :
                Strings.ActivationDialogLabelVerizonPleaseChoose;

            // set the text blocks for the instructions associated with each button
            textBlockOnline.Text = _isSprint ? Strings.ActivationDialogTextBlockSprintOnline :
                Strings.ActivationDialogTextBlockVerizonOnline;

            textBlockOneTouch.Text = _isSprint ? Strings.ActivationDialogTextBlockSprintOneTouch :
                Strings.ActivationDialogTextBlockVerizonOneTouch;

            textBlockManual.Text = _isSprint ? Strings.ActivationDialogTextBlockSprintManual :
                Strings.ActivationDialogTextBlockVerizonManual;

            textBlockActivateByPhone.Text = Strings.ActivationDialogTextBlockActivateByPhone;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the dialog's various controls to the appropriate state
        /// </summary>
        private void EnableControls()
        {
            Global.Log.TraceIn();

            // Worker threads call this too, so off the UI thread it re-enters through a blocking
            // Invoke, and the controls are updated before the worker continues.
            if (Dispatcher.CheckAccess())
            {
                EnableRadioButtons();
                EnableText();
                EnableProgressBar();
                EnableCommandButtons();
            }
            else
            {
                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    EnableControls();
                }));
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the progress bar and associated status control to the appropriate state
        /// </summary>
        private void EnableProgressBar()
        {
            Global.Log.TraceIn();

            // set visibility
            progressBar.Visibility = statusText.Visibility = _isRunning ?
                Visibility.Visible : Visibility.Hidden;

            if (SystemHelper.IsWin7OrLater())
            {
                // set the state of the progress bar (normal (green), paused (yellow), error (red) or none)
                TaskbarProgressBarState tbpbs = progressBar.Visibility != Visibility.Visible ? TaskbarProgressBarState.NoProgress :
                    progressBar.IsIndeterminate ? TaskbarProgressBarState.Indeterminate :
                    TaskbarProgressBarState.Normal;

                TaskbarManager.Instance.SetProgressState(tbpbs);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the text as enabled or disabled depending on the corresponding radio button's state
        /// </summary>
        private void EnableText()
        {
            Global.Log.TraceIn();

            textBlockOnline.IsEnabled = radioButtonOnline.IsEnabled;
            textBlockOneTouch.IsEnabled = radioButtonOneTouch.IsEnabled;
            textBlockManual.IsEnabled = radioButtonManual.IsEnabled;

            textBlockManual.Visibility = radioButtonManual.Visibility;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the radio buttons as enabled or disabled based on whether the WWAN is supported and
        /// whether or not the app is in the performing an activation or reset operation
        /// </summary>
        private void EnableRadioButtons()
        {
            Global.Log.TraceIn();

            // One-touch and On-line are alway available
            radioButtonOnline.IsEnabled = radioButtonOneTouch.IsEnabled = !(_isRunning) && WwanIsSupported();

            // Manual is only available when supported on line is selected
            radioButtonManual.IsEnabled = !(_isRunning) && radioButtonOnline.IsEnabled && _isSprint;

            // Manual and Fone numbers only available on Sprint
            radioButtonManual.Visibility = _isSprint ? Visibility.Visible : Visibility.Hidden;

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets the "Next" and "Cancel" buttons as (not) enabled
        /// </summary>
        private void EnableCommandButtons()
        {
            Global.Log.TraceIn();

            // enable/disable the Cancel button
            buttonCancel.IsEnabled = !(_isRunning);

            // enable/disable the "Next" button
            buttonNext.IsEnabled = !(_isRunning) && ((radioButtonOnline.IsEnabled &&
                   (radioButtonOnline.IsChecked == true)) || (radioButtonOneTouch.IsEnabled &&
                   (radioButtonOneTouch.IsChecked == true)) || (radioButtonManual.IsEnabled &&
                   (radioButtonManual.IsChecked == true)));

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Closes the dialog if Cancel is clicked
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            CloseDialog();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Executes the appropriate activation method based on selected radio button
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            Boolean result;

            Global.Log.TraceIn();

            // The checks run in order and only the first failure is reported: wired, then wireless
            // LAN, then WWAN presence, power and connection state. Activation starts only when all
            // pass.
            if (Lan.Instance.State == DeviceState.Connected || Lan.Instance.State == DeviceState.Connecting)
            {
                MessageNotification.Show(String.Format(Strings.ActivationDialogMustDisconnectDevice, Strings.DeviceNameLan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (Wlan.Instance.State == DeviceState.Connected || Wlan.Instance.State == DeviceState.Connecting)
            {
                MessageNotification.Show(String.Format(Strings.ActivationDialogMustDisconnectDevice, Strings.DeviceNameWlan),
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if(!Wwan.Instance.IsPresent)
            {
                MessageNotification.Show(String.Format(Strings.ActivationDialogWwanCannotBeFound, Strings.ShortDeviceNameWwan), 
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (!Wwan.Instance.Power)
            {
                MessageNotification.Show(String.Format(Strings.ActivationDialogWwanMustHavePower, Strings.ShortDeviceNameWwan), 
                    Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (Wwan.Instance.State == DeviceState.Connected || Wwan.Instance.State == DeviceState.Connecting)
            {
                MessageNotification.Show(String.Format(Strings.ActivationDialogWwanCannotBeConnected,
                    Strings.ShortDeviceNameWwan), Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                if (radioButtonOneTouch.IsChecked == true)
                {
                    // display a wait message
                    if (MessageNotification.Show(Strings.OperationTakesSeveralMinutes, Strings.ApplicationName,
                        MessageBoxButton.YesNo, MessageBoxImage.Warning))
                    {
                        // perform the one-touch activation
                        result = true;

                        if (Wwan.Instance.ProviderName == "Sprint")
                        {
                            Global.AppUsage.MBBActivationMethod = OBRANOAppUsage.AttributeValues.Sprint_OneTouch;
                        }
                        else if (Wwan.Instance.ProviderName == "Verizon Wireless")
                        {
                            Global.AppUsage.MBBActivationMethod = OBRANOAppUsage.AttributeValues.Verizon_OneTouch;
                        }
                        else
                        {
                            Global.Log.Error("The impossible has happened... ActivationDialog was invoked but the wireless provider " +
                            "is neither Sprint nor Verizon");

                            result = false;
                        }

                        if (result)
                        {
                            StartOneTouchActivation();
                        }
                    }
                }
                else if (radioButtonOnline.IsChecked == true)
                {
                    // perform the on-line activation
                    result = true;

                    if (Wwan.Instance.ProviderName == "Sprint")
                    {
                        Global.AppUsage.MBBActivationMethod = OBRANOAppUsage.AttributeValues.Sprint_Online;
                    }
                    else if (Wwan.Instance.ProviderName == "Verizon Wireless")
                    {
                        Global.AppUsage.MBBActivationMethod = OBRANOAppUsage.AttributeValues.Verizon_Online;
                    }
                    else
                    {
                        Global.Log.Error("The impossible has happened... ActivationDialog was invoked but the wireless provider " +
                        "is neither Sprint nor Verizon");

                        result = false;
                    }

                    if (result)
                    {
                        StartOnlineActivation();
                    }
                }
                else if (radioButtonManual.IsChecked == true)
                {
                    // perform the manual activation

                    // set the statistic as requested
                    Global.AppUsage.MBBActivationMethod = OBRANOAppUsage.AttributeValues.Sprint_Manual;

                    // invoke the manual dialog
                    new ManualActivationDialog() { Owner = this }.ShowDialog();

                    // close the activation dialog
                    CloseDialog();
                }
                else
                {
                    // impossible
                    Global.Log.Error("The impossible has happened: none of the radio buttons are checked, yet the \"Next\" button " +
                        "was enabled and clicked");
                }
            }

            Global.Log.TraceOut();
        }

        // it is helpful to have these separately since state can sometimes be PowerOff or NotActivated
        // and yet the device can be present and supported

        /// <summary>
        /// Determines whether or not the radio technology is supported
        /// </summary>
        /// <returns>True if the technology is supported and false otherwise</returns>
        private Boolean WwanTechnologyIsSupported()
        {
            Global.Log.TraceIn();

            Boolean isSupported = false;

            Wwan.TechnologyType tech = Wwan.Instance.Technology;

            // Only the two radio technologies listed are supported. Every other value falls
            // through as unsupported.
            switch (tech)
            {
                case Wwan.TechnologyType.WCDMA:
                case Wwan.TechnologyType.CDMA:
                    isSupported = true;
                    break;
            }

            Global.Log.TraceOut("Returning {0}", isSupported);
            return isSupported;
        }

        /// <summary>
        /// Determines whether or not the provider is supported
        /// </summary>
        /// <returns>True if the provider is supported and false otherwise</returns>
        private Boolean WwanProviderIsSupported()
        {
            Global.Log.TraceIn();

            Boolean isSupported = false;

            String provider = Wwan.Instance.ProviderName;

            // A null provider name counts as unsupported.
            if (provider != null)
            {
                switch (provider)
                {
                    case "Sprint":
                    case "Verizon Wireless":
                        isSupported = true;
                        break;
                }
            }

            Global.Log.TraceOut("Returning {0}", isSupported);
            return isSupported;
        }

        /// <summary>
        /// Determines whether or not the module is supported
        /// </summary>
        /// <returns>True if the module is supported and false otherwise</returns>
        private Boolean WwanDeviceIsSupported()
        {
            Global.Log.TraceIn();

            // Only the module family recognised by WwanHelper.IsGobiModule is supported.
            Boolean isSupported = WwanHelper.IsGobiModule(Wwan.Instance.Module);

            Global.Log.TraceOut("Returning {0}", isSupported);
            return isSupported;
        }

        /// <summary>
        /// Determines whether or not the WWAN device is present and in a supported state
        /// </summary>
        /// <returns>True if the device is present and of a supported state and false otherwise</returns>
        private Boolean WwanDeviceIsPresent()
        {
            Global.Log.TraceIn();

            // Each check runs only if the previous one passed, so the power properties are not
            // read for a module that is absent.
            Boolean result = true;

            if (result)
            {
                result &= Wwan.Instance.IsPresent;
            }

            // if power can be enabled, it must be present and on
            if (result)
            {
                // The module must report that power can be enabled and that it is powered on.
                result &= (Wwan.Instance.IsPowerEnabled && Wwan.Instance.Power);
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Determines whether or not the supported technology, device and provider are supported
        /// </summary>
        /// <returns>True if all three above items are supported and false otherwise</returns>
        private Boolean WwanIsSupported()
        {
            Global.Log.TraceIn();

            Boolean result = true;

            // The checks short-circuit in order: presence, then module type, then provider.
            if (result)
            {
                result &= WwanDeviceIsPresent();
            }

            if (result)
            {
                result &= WwanDeviceIsSupported();
            }

            if (result)
            {
                result &= WwanProviderIsSupported();
            }

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Method called when the window is closed
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parmeter not used</param>
        private void ActivationDlg_Unloaded(Object sender, RoutedEventArgs e)
        {
            if (_activationThread != null)
            {
                if (_activationSuccessful)
                {
                    Global.AppUsage.MBBActivationResult = OBRANOAppUsage.AttributeValues.ActivationResult_Success;
                }
                else
                {
                    Global.AppUsage.MBBActivationResult = OBRANOAppUsage.AttributeValues.ActivationResult_Fail;
                }

                // Clearing _isRunning lets the worker loops exit. The thread then gets 250 ms to
                // stop before it is aborted.
                _isRunning = false;

                // Join and Abort run on the UI thread, so a worker blocked in Dispatcher.Invoke
                // cannot be joined and is aborted.
                if (!_activationThread.Join(_threadSleepTimer))
                {
                    _activationThread.Abort();
                }

                _activationThread = null;

                Thread.Sleep(100);

                // A module left in the activating state by an interrupted session is told to end
                // activation through the service's COM object. Only COM failures are caught here.
                if (Wwan.Instance.State == DeviceState.Activating)
                {
                    try
                    {
                        WWAN wwan = new WWAN();
                        wwan.EndActivation();
                    }
                    catch (COMException ex)
                    {
                        Global.Log.Error("Exception from prireLor.WWAN.EndActivation:" + ex.Message);
                    }
                }
            }

            // The handler is detached here because it was attached in Loaded. Without this the
            // Wwan singleton would keep the closed dialog alive and keep calling it.
            Wwan.Instance.ActivationSessionStateChanged -= ActivationSessionStateChangeHandler;
        }

        /// <summary>
        /// Method called when a radio button is clicked
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void RadioButtonClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Kicks off an online activation thread
        /// </summary>
        private void StartOnlineActivation()
        {
            // only start the thread if its not already running
            if (_activationThread == null)
            {
                // The online path has no elapsed-time estimate, so the bar runs indeterminate.
                progressBar.IsIndeterminate = true;

                _isRunning = true;
                EnableControls();

                _activationThread = new Thread(new ThreadStart(this.OnlineActivationThread));
                _activationThread.IsBackground = true;
                _activationThread.Start();
            }
        }

        /// <summary>
        /// Method that watches for the WWAN device to go into one of two WWAN states: Ready or NotActivated
        /// </summary>
        private void ReadyOrNotActivatedStateWatcher(Device device)
        {
            Global.Log.TraceIn("device.State = {0}", device.State);

            switch (device.State)
            {
                case DeviceState.Ready:
                case DeviceState.NotActivated:
                    _stateEvent.Set();
                    break;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Waits for the WWAN device to go into one of two WWAN states: Ready or NotActivated
        /// </summary>
        /// <returns>The new device state</returns>
        private DeviceState WaitForReadyOrNotActivatedState()
        {
            Global.Log.TraceIn("WWAN state is {0}", Wwan.Instance.State);

            DeviceState state = Wwan.Instance.State;

            switch (state)
            {
                case DeviceState.Ready:
                case DeviceState.NotActivated:
                    break;
                default:
                    // The event is cleared before subscribing, so a signal left over from an
                    // earlier wait does not end this one at once. A change that happens between
                    // reading State and subscribing is caught only by the 30 s timeout.
                    _stateEvent.Reset();
                    Wwan.Instance.StateChanged += this.ReadyOrNotActivatedStateWatcher;
                    // The timeout result is ignored. The state is read again, so callers must
                    // check the returned state rather than assume it is ready.
                    _stateEvent.WaitOne(_resetTimeout);
                    state = Wwan.Instance.State;
                    Wwan.Instance.StateChanged -= this.ReadyOrNotActivatedStateWatcher;
                    break;
            }

            Global.Log.TraceOut("Returning: {0}", state);
            return state;
        }

        /// <summary>
        /// Method that watches for the WWAN device to go into the WWAN state: Ready
        /// </summary>
        private void ReadyStateWatcher(Device device)
        {
            Global.Log.TraceIn("device.State = {0}", device.State);

            switch (device.State)
            {
                case DeviceState.Ready:
                    _stateEvent.Set();
                    break;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Waits for the WWAN device to go into the WWAN state: Ready
        /// </summary>
        /// <returns>The new device state</returns>
        private DeviceState WaitForReadyState()
        {
            Global.Log.TraceIn("WWAN state is {0}", Wwan.Instance.State);

            DeviceState state = Wwan.Instance.State;

            switch (state)
            {
                case DeviceState.Ready:
                    break;
                default:
                    _stateEvent.Reset();
                    Wwan.Instance.StateChanged += this.ReadyStateWatcher;
                    // As in WaitForReadyOrNotActivatedState, the caller gets whatever state exists
                    // after at most 30 s.
                    _stateEvent.WaitOne(_resetTimeout);
                    state = Wwan.Instance.State;
                    Wwan.Instance.StateChanged -= this.ReadyStateWatcher;
                    break;
            }

            Global.Log.TraceOut("Returning: {0}", state);
            return state;
        }

        /// <summary>
        /// Performs the Sprint PRL update
        /// </summary>
        private bool SprintPrlUpdate()
        {
            Global.Log.TraceIn();

            // The wait result is ignored. The session is attempted whatever state the device
            // settled in.
            WaitForReadyOrNotActivatedState();

            UpdateProgressBar(0, 100);
            UpdateStatusText(Strings.UpdatePrlDialogTitle);

            bool result = SprintOneTouchActivation_PrlUpdateSession();

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// The online activation thread that does the actual work
        /// </summary>
        private void OnlineActivationThread()
        {
            Global.Log.TraceIn();

            Global.Log.Information("Starting Online Activation");

            Wwan.Instance.ActivateOnline();

            // If the device is Sprint on a Gobi2000 module, perform a PRL update
            if (_isSprint
            && Wwan.Instance.Module == Wwan.ModuleType.Gobi2000)
            {
                // After ActivateOnline, the module must settle into a ready or not-activated state
                // before a PRL session can run. Each wait ends after 30 s at most, even if no such
                // state arrives.
                DeviceState state = WaitForReadyOrNotActivatedState();

                // A module still activating after the 30 s wait is reset once and waited on again.
                // Only the ready state leads on to the PRL update.
                if (state == DeviceState.Activating)
                {
                    Global.Log.Verbose("Device still in {0} state... resetting", state);
                    ResetDevice();
                    state = WaitForReadyOrNotActivatedState();
                }

                if (state == DeviceState.Ready)
                {
                    SprintPrlUpdate();
                }
            }

            _isRunning = false;
            EnableControls();
            CloseDialog();

            Global.Log.Information("Online Activation Completed");
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method called when the window is closed
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parmeter not used</param>
        private void ActivationDlg_Closing(Object sender, CancelEventArgs e)
        {
            Global.Log.TraceIn();

            // Closing is refused while work runs. Cancel is also disabled then, so the worker's
            // own CloseDialog call, made after it clears _isRunning, is the way the dialog ends.
            if (_isRunning)
            {
                e.Cancel = true;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Kicks off a thread to perform one-touch activaton
        /// </summary>
        private void StartOneTouchActivation()
        {
            Global.Log.TraceIn();

            // One-touch progress is time-based against a ceiling, so the bar is determinate.
            progressBar.IsIndeterminate = false;

            _isRunning = true;
            EnableControls();

            _activationThread = new Thread(new ThreadStart(this.OneTouchActivationThread));
            _activationThread.IsBackground = true;
            _activationThread.Start();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Performs the Sprint one-touch activation steps
        /// </summary>
        private void SprintOneTouchActivation()
        {
            // do the configuration update and, iff successful, move on to the PRL update 
            if (SprintConfigurationUpdate() && Wwan.Instance.Module == Wwan.ModuleType.Gobi2000)
            {
                WaitForReadyState();

                if (Wwan.Instance.State == DeviceState.Ready)
                {
                    SprintPrlUpdate();
                }
            }
        }

        /// <summary>
        /// Performs the Sprint configuration update
        /// </summary>
        private bool SprintConfigurationUpdate()
        {
            Global.Log.TraceIn();

            // As with the PRL update, the session is attempted whatever state the wait returned.
            WaitForReadyOrNotActivatedState();

            UpdateProgressBar(0, 100);
            UpdateStatusText(Strings.UpdateConfigDialogTitle);

            bool result = SprintOneTouchActivation_DeviceConfigurationSession();

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Update progress bar based on status timer
        /// </summary>
        /// <param name="state">a TimeSpan representing the total expected OMADM session time</param>
        private void OnStatusTimerTick(Object state)
        {
            // A state that is not a TimeSpan yields a total of 0, and UpdateProgressBar then
            // switches the bar to indeterminate instead of dividing by zero.
            long total = state is TimeSpan ? (long)((TimeSpan)state).TotalMilliseconds : 0;
            long elapsed = statusStopwatch == null ? 0 : statusStopwatch.ElapsedMilliseconds;
            UpdateProgressBar(elapsed, total);
        }

        /// <summary>
        /// Performs a Sprint device configuration session
        /// </summary>
        /// <returns>True if session succeeded and false otherwise</returns>
        private bool SprintOneTouchActivation_DeviceConfigurationSession()
        {
            Global.Log.TraceIn();

            IXVEVO.Mobile.Activation.OmaDmSession omadm = new IXVEVO.Mobile.Activation.OmaDmSession();
            omadm.OnIntermediateState += SprintOneTouchActivation_DeviceConfigurationSession_IntermediateState;

            TimeSpan sessionceilingspan = new TimeSpan(0, 6, 0);
            // Six minutes is 360000 ms, so the tick period is 3600 ms and the progress bar is
            // refreshed about 100 times over the full ceiling. The same 360000 ms is passed to Run
            // as its timeout, so the bar reaches 100 exactly when the session would time out.
            int sessionceilingticks = (int)(sessionceilingspan.TotalMilliseconds / 100);
            statusStopwatch = Stopwatch.StartNew();
            // The TimeSpan is handed to the timer as its state so OnStatusTimerTick can compute
            // the percentage without a field. The first tick waits one full period, so the bar
            // stays where the caller left it for the first 3600 ms.
            statusTimer = new System.Threading.Timer(OnStatusTimerTick,
                                                     sessionceilingspan, sessionceilingticks, sessionceilingticks);
            IXVEVO.Mobile.Activation.OmaDmSession.Result omaDmResult = omadm.Run(Wwan.OmaDmSessionType.DeviceConfig,
                                                                             (int)sessionceilingspan.TotalMilliseconds);
            // The timer is disposed before the result is examined so that no later tick can move
            // the bar after the outcome message is shown. Ticks already queued may still run once.
            statusTimer.Dispose();
            statusStopwatch.Stop();

            omadm.OnIntermediateState -= SprintOneTouchActivation_DeviceConfigurationSession_IntermediateState;

            // Every outcome shows a message on the UI thread through a blocking Invoke. The worker
            // waits until the user dismisses it, and only Success returns true.
            if (omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.RunError)
            {
                Global.Log.Error("Could not start OMADM session");
                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(Strings.ActivationDialogFailedToOpenOmaDmSession, Strings.ApplicationName,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
            else if (omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.Timeout)
            {
                Global.Log.Error("OMADM session timed out");

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(Strings.ActivationDialogActivationTimedOut, Strings.ApplicationName,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
            else if (omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.Success)
            {
                Global.Log.Information("OMADM session succeeded");

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(String.Format(Strings.ActivationDialogActivationCompleteText, Strings.Close),
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
                }));
            }
            else
            {
                Global.Log.Error("OMADM session failed: {0}", omadm.OmaDmSessionStateString);

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(String.Format(Strings.ActivationDialogActivationCompleteErrorText, omadm.OmaDmSessionStateString),
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }

            bool result = omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.Success;

            Global.Log.TraceOut("Returning: {0}", result);
            return result;
        }

        /// <summary>
        /// Method called by the OmaDmSession each time the session state advances
        /// </summary>
        /// <param name="omaDmSessionState">The new session state</param>
        private void SprintOneTouchActivation_DeviceConfigurationSession_IntermediateState(Wwan.OmaDmSessionState omaDmSessionState)
        {
            Global.Log.TraceIn("omadmSessionState={0} (0x{1:X8})", omaDmSessionState, (UInt32)omaDmSessionState);

            // The session raises this on its own thread, so the status update is marshalled to the
            // UI.
            Dispatcher.Invoke(new ThreadStart(delegate()
            {
                // Update the text
                UpdateStatusText(WwanHelper.GetOmaDmSessionStateString(omaDmSessionState));
            }));

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Performs a Sprint PRL update session
        /// </summary>
        /// <returns>True if session succeeded and false otherwise</returns>
        private bool SprintOneTouchActivation_PrlUpdateSession()
        {
            Global.Log.TraceIn();

            IXVEVO.Mobile.Activation.OmaDmSession omadm = new IXVEVO.Mobile.Activation.OmaDmSession();
            omadm.OnIntermediateState += SprintOneTouchActivation_PrlUpdateSession_IntermediateState;

            TimeSpan sessionceilingspan = new TimeSpan(0, 6, 0);
            int sessionceilingticks = (int)(sessionceilingspan.TotalMilliseconds / 100);
            statusStopwatch = Stopwatch.StartNew();
            statusTimer = new System.Threading.Timer(OnStatusTimerTick,
                                                     sessionceilingspan, sessionceilingticks, sessionceilingticks);
            IXVEVO.Mobile.Activation.OmaDmSession.Result omaDmResult = omadm.Run(Wwan.OmaDmSessionType.PrlUpdate,
                                                                             (int)sessionceilingspan.TotalMilliseconds);
            statusTimer.Dispose();
            statusStopwatch.Stop();

            omadm.OnIntermediateState -= SprintOneTouchActivation_PrlUpdateSession_IntermediateState;

            // Same outcome handling as the configuration session, but with the PRL update
            // messages.
            if (omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.RunError)
            {
                Global.Log.Error("Could not start OMADM session");

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(Strings.UpdatePrlDialogUpdateRequestFailed, Strings.ApplicationName,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
            else if (omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.Timeout)
            {
                Global.Log.Error("OMADM session timed out");

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(Strings.UpdatePrlDialogOperationTimedOut, Strings.ApplicationName,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
            else if (omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.Success)
            {
                Global.Log.Information("OMADM session succeeded");

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(String.Format(Strings.UpdatePrlDialogUpdateCompleteText, Strings.Close), 
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
                }));
            }
            else
            {
                Global.Log.Error("OMADM session failed: {0}", omadm.OmaDmSessionStateString);

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(String.Format(Strings.UpdatePrlDialogUpdateCompleteErrorText, omadm.OmaDmSessionStateString),
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }

            bool result = omaDmResult == IXVEVO.Mobile.Activation.OmaDmSession.Result.Success;

            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        /// <summary>
        /// Method called by the OmaDmSession each time the session state advances
        /// </summary>
        /// <param name="omaDmSessionState">The new session state</param>
        private void SprintOneTouchActivation_PrlUpdateSession_IntermediateState(Wwan.OmaDmSessionState omaDmSessionState)
        {
            Global.Log.TraceIn("omadmSessionState={0} (0x{1:X8})", omaDmSessionState, (UInt32)omaDmSessionState);

            Dispatcher.Invoke(new ThreadStart(delegate()
            {
                // Update the text
                UpdateStatusText(WwanHelper.GetOmaDmSessionStateString(omaDmSessionState));
            }));

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Performs Verizon one-touch activation, uses Gobi APIs instead of OMADM
        /// </summary>
        private void VerizonOneTouchActivation()
        {
            Global.Log.TraceIn();

            try
            {
                Global.Log.Information("Starting One-touch Activation (PRL Update) for Verizon");

                // These are reset before ActivateAutomatic starts so that the result of an earlier
                // session cannot be read as this one's.
                _activationSuccessful = false;
                _activationSessionState = Wwan.ActivationSessionState.NoState;
                
                // No Interrupt Needed for Verizon
                Wwan.Instance.ActivateAutomatic("*22899");

                TimeSpan ceilingSpan = new TimeSpan(0, 6, 0);
                Stopwatch stopwatch = Stopwatch.StartNew();

                // activation timer
                while (_isRunning && stopwatch.Elapsed < ceilingSpan)
                {
                    UpdateProgressBar(stopwatch.ElapsedMilliseconds, (long)ceilingSpan.TotalMilliseconds);
                    Thread.Sleep(_threadSleepTimer);
                }

                if (_isRunning)
                {
                    Global.Log.Error("Activation timed out");

                    Dispatcher.Invoke(new ThreadStart(delegate()
                    {
                        MessageNotification.Show(Strings.ActivationDialogActivationTimedOut, Strings.ApplicationName, 
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
                else if (_activationSuccessful)
                {
                    // success
                    Dispatcher.Invoke(new ThreadStart(delegate()
                    {
                        MessageNotification.Show(String.Format(Strings.ActivationDialogActivationCompleteText, Strings.Close), 
                            Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }));
                }
                else
                {
                    // failure
                    Dispatcher.Invoke(new ThreadStart(delegate()
                    {
                        MessageNotification.Show(String.Format(
                            Strings.ActivationDialogActivationCompleteErrorText,
                            WwanHelper.GetActivationSessionStateString(_activationSessionState)),
                            Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(ex.Message);

                Dispatcher.Invoke(new ThreadStart(delegate()
                {
                    MessageNotification.Show(String.Format(Strings.ActivationDialogExceptionDuringActivation, ex.Message), 
                        Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// The one-touch activation thread that does the actual work
        /// </summary>
        private void OneTouchActivationThread()
        {
            Global.Log.TraceIn();

            Global.Log.Information("Starting one-touch activation");

            // This flag makes ActivationSessionStateChangeHandler act on session events. The
            // handler clears it again on a final state.
            _isOneTouch = true;

            if (_isSprint)
            {
                SprintOneTouchActivation();
            }
            else
            {
                VerizonOneTouchActivation();
            }

            // The reset runs after either one-touch path, whatever the outcome. ResetDevice sets
            // _isRunning back to true, so Closing stays blocked until the reset finishes.
            ResetDevice();

            _isRunning = false;
            EnableControls();
            CloseDialog();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Method called for each activation session state changed event
        /// </summary>
        /// <param name="activationSessionState">The new activation session state</param>
        private void ActivationSessionStateChangeHandler(Wwan.ActivationSessionState activationSessionState)
        {
            Global.Log.TraceIn("activationSessionState = 0x{0:X8} ({1})", (UInt32)activationSessionState, activationSessionState.ToString());

            // State events are only acted on while a one-touch session runs. Events from the
            // online path, or those that arrive after completion, are only logged.
            if (!(_isRunning && _isOneTouch))
            {
                Global.Log.Verbose("Got event, but no session is in progress");
            }
            else if (activationSessionState == Wwan.ActivationSessionState.NoState)
            {
                // do nothing - driver sends this as initial event when call registered
                Global.Log.Verbose("activationSessionState == 0");
            }
            else if (((UInt32)activationSessionState & (UInt32)Wwan.ActivationSessionState.ERROR_BIT) != 0)
            {
                // probably don't need this code, but it doesn't hurt to ignore any future Verizon codes that might set the error bit
                Global.Log.Error("Error: activationSessionState = 0x{0:X8} ({1})", 
                                            (UInt32)activationSessionState, activationSessionState.ToString());
                _activationSessionState = activationSessionState;
                _activationSuccessful = false;
                _isRunning = false;
                _isOneTouch = false;
            }
            else if (activationSessionState == Wwan.ActivationSessionState.VERIZON_SUCCESS ||
                        activationSessionState == Wwan.ActivationSessionState.VERIZON_PREVIOUSLY_ACTIVATED ||
                        activationSessionState == Wwan.ActivationSessionState.VERIZON_ALREADY_ACTIVATED)
            {
                Global.Log.Information("Success: activationSessionState = 0x{0:X8} ({1})", 
                                            (UInt32)activationSessionState, activationSessionState.ToString());
                _activationSessionState = activationSessionState;
                _activationSuccessful = true;
                _isRunning = false;
                _isOneTouch = false;
            }
            else
            {
                Global.Log.Verbose("Update: activationSessionState = 0x{0:X8} ({1})",
                                            (UInt32)activationSessionState, activationSessionState.ToString());
                // Intermediate states are kept so that, if the session later ends without a
                // success state, the failure message can name the last state seen.
                _activationSessionState = activationSessionState;

                UpdateStatusText(WwanHelper.GetActivationSessionStateString(activationSessionState));
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Closes the dialog thread-safe
        /// </summary>
        private void CloseDialog()
        {
            Global.Log.TraceIn();

            if (Dispatcher.CheckAccess())
            {
                Close();
            }
            else
            {
                // BeginInvoke, not Invoke, lets the worker thread finish without waiting on the
                // UI. Close then reaches Unloaded, which joins that same thread.
                Dispatcher.BeginInvoke(new ThreadStart(delegate()
                {
                    CloseDialog();
                }));
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Resets the device while showing the progress bar
        /// </summary>
        private void ResetDevice()
        {
            Global.Log.TraceIn();

            // Setting _isRunning keeps the controls disabled and the window from closing while the
            // reset runs, even when the state handler has already cleared it. This Invoke blocks,
            // so ResetDevice must not be called on the UI thread.
            _isRunning = true;
            Dispatcher.Invoke(new ThreadStart(delegate()
            {
                progressBar.IsIndeterminate = false;
                EnableControls();
            }));

            Reset();

            _isRunning = false;
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Updates the status text thread-safe
        /// </summary>
        /// <param name="text">The text to display</param>
        private void UpdateStatusText(String text)
        {
            // Empty text and text equal to the last value shown are dropped before any dispatcher
            // hop, so state events that repeat the same string cost nothing.
            if (!String.IsNullOrEmpty(text) && text != _statusText)
            {
                if (Dispatcher.CheckAccess())
                {
                    if ((String)statusText.Content != text)
                    {
                        statusText.Content = _statusText = text;
                    }
                }
                else
                {
                    // BeginInvoke is used so a worker thread never blocks on the UI. Updates
                    // therefore arrive asynchronously, and the order among them is the
                    // dispatcher's queue order.
                    Dispatcher.BeginInvoke(new ThreadStart(delegate()
                    {
                        UpdateStatusText(text);
                    }));
                }
            }
        }

        /// <summary>
        /// Updates the progress bar thread-safe
        /// </summary>
        /// <param name="elapsed">The number of milliseconds that have transpired</param>
        /// <param name="total">The total number of milliseconds allotted</param>
        private void UpdateProgressBar(long elapsed, long total)
        {
            // calculate the percent complete
            Int32 pctComplete = Math.Max(0, Math.Min((Int32)(100.0 * elapsed / Math.Max(1, total)), 100));

            // The check uses the last value actually shown, so repeated calls within the same
            // percent do nothing and do not queue dispatcher work. Off the UI thread the call
            // re-posts itself with the raw elapsed and total, and the percentage is recomputed
            // there.
            if (_pctComplete != pctComplete)
            {
                if (Dispatcher.CheckAccess())
                {
                    // A total of 0 is how callers ask for an indeterminate bar. EnableControls is
                    // rerun so the taskbar state follows the change between indeterminate and
                    // normal.
                    if (progressBar.IsIndeterminate != (total == 0))
                    {
                        progressBar.IsIndeterminate = (total == 0);
                        EnableControls();
                    }

                    if (progressBar.Value != pctComplete)
                    {
                        progressBar.Value = _pctComplete = pctComplete;

                        if (SystemHelper.IsWin7OrLater())
                        {
                            TaskbarManager.Instance.SetProgressValue(pctComplete, (Int32)progressBar.Maximum);
                        }
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(new ThreadStart(delegate()
                    {
                        UpdateProgressBar(elapsed, total);
                    }));
                }
            }
        }

        /// <summary>
        /// Updates both the progress bar and satus thread-safe
        /// </summary>
        /// <param name="text">The text to display</param>
        /// <param name="elapsed">The number of milliseconds that have transpired</param>
        /// <param name="total">The total number of milliseconds allotted</param>
        private void UpdateStatus(String text, long elapsed, long total)
        {
            UpdateStatusText(text);
            UpdateProgressBar(elapsed, total);
        }

        /// <summary>
        /// Uses the appropriate method to reset the device
        /// </summary>
        private void Reset()
        {
            Global.Log.TraceIn();

            UpdateStatusText(Strings.ResettingDevice);

            _resetDone = false;
            Thread resetThread = new Thread(new ThreadStart(this.ResetThread));
            resetThread.IsBackground = true;
            resetThread.Start();

            TimeSpan ceilingSpan = new TimeSpan(0, 0, 10);
            Stopwatch stopwatch = Stopwatch.StartNew();

            // The wait is limited to 10 s, polled every 250 ms, so the bar advances about 40
            // times. The ResetThread comment gives the reason: Wwan.Reset may never return.
            while (!_resetDone && stopwatch.ElapsedMilliseconds <= ceilingSpan.TotalMilliseconds)
            {
                UpdateProgressBar(stopwatch.ElapsedMilliseconds, (long)ceilingSpan.TotalMilliseconds);
                Thread.Sleep(_threadSleepTimer);
            }

            // After the ceiling, the reset thread gets one more 250 ms to finish before it is
            // aborted.
            if (!resetThread.Join(_threadSleepTimer))
            {
                resetThread.Abort();
                resetThread = null;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// The method used to reset the device in an attempt to mitigate the problem of the
        /// call hanging forever if no response is sent back from the network
        /// </summary>
        private void ResetThread()
        {
            Global.Log.TraceIn();

            // _resetDone is cleared here as well as in Reset, and set only after Reset returns or
            // throws, so the polling loop stops early only on a real completion.
            _resetDone = false;

            try
            {
                Wwan.Instance.Reset();
            }
            catch (Exception e)
            {
                Global.Log.Error("Exception: {0}", e.Message);
            }

            _resetDone = true;
            Global.Log.TraceOut();
        }
     }
}
