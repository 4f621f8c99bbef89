/*
 * Lets the user turn PIN protection on or off for the device's SIM, or open ChangePinDialog to
 * change the PIN. Loaded subscribes to Wwan's PinPukCompleted and StateChanged events, then Init
 * reads the PIN type, state, retry count and current protection into fields shared by every
 * handler. Update recomputes the entry panel, the warning and the OK button from those fields and
 * the checkbox. OK starts SetPinProtection, and the result arrives later through PinPukCompleted,
 * which is dispatched to ProcessPinPukResult on the UI thread. That method either shows the done
 * panel or reports the retries left.
 */
using System;
using System.Threading;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using Microsoft.Win32;
using IXVEVO.Mobile.Policies;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for PinProtectionDialog.xaml
    /// </summary>
    public partial class PinProtectionDialog : hpUIFramework.StyleWindow
    {
        // state
        private Wwan.PinType pinType;
        /// <summary>
        /// Refreshed only by UpdatePinState; Update uses it to choose between the blocked panel,
        /// normal entry and an unhandled-state message.
        /// </summary>
        private Wwan.PinState pinState;
        /// <summary>
        /// Init treats 0 and uint.MaxValue as "unknown", while ProcessPinPukResult treats only 0
        /// that way.
        /// </summary>
        private uint triesLeft;
        /// <summary>
        /// The protection state read in Init, used as the baseline for deciding whether the
        /// checkbox was changed.
        /// </summary>
        private bool currentPinEnabled;

        public PinProtectionDialog()
        {
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
        }

        /// <summary>
        /// updates the pin state by getting it from the device.
        /// </summary>
        /// <returns>true if properly updated</returns>
        private bool UpdatePinState()
        {
            bool ok = true;
            try
            {
                // None and OperatorLock are mapped to Sim, so labels and later protection calls
                // always name a concrete PIN type.
                Wwan.Instance.GetPinState(out pinType, out pinState, out triesLeft);
                if (pinType == Wwan.PinType.None || pinType == Wwan.PinType.OperatorLock)
                {
                    pinType = Wwan.PinType.Sim;
                }
            }
            catch (Exception ex)
            {
                // Returning false tells callers to skip their follow-up work, leaving the error
                // text just set in place.
                ok = false;
                // update the control with the error
                imageIcon.Source = ResourceHelper.GetImage(System.Windows.MessageBoxImage.Error);
                textBlockStatus.Text = "Error: " + ex.Message;

                Global.Log.Error("wwan.GetPinState failed: " + ex.Message);
            }

            return ok;
        }

        private void Init()
        {
            Global.Log.TraceIn();

            // Matches the 4 to 8 digit range checked in EnableOkButton and
            // passwordBoxPin_PasswordChanged.
            passwordBoxPin.MaxLength = 8;

            if (UpdatePinState())
            {
                // get the pin protection
                try
                {
                    Wwan.Instance.GetPinProtection(pinType, out currentPinEnabled);
                    // Change PIN is offered only while protection is already on.
                    checkBoxEnablePin.IsChecked = buttonChangePin.IsEnabled = currentPinEnabled;

                    // OBRANO 6.2
                    // If AllowSIMPINChange policy is false, disable the Change Pin button and display a tooltip stating that.
                    if (WwanPolicies.Instance.AllowSIMPINChange.Equals(false))
                    {
                        // The policy check runs after the line above, so it disables the button
                        // even when protection is on. ShowOnDisabled is needed because WPF does
                        // not show tooltips on disabled controls by default.
                        buttonChangePin.IsEnabled = false;
                        buttonChangePin.IsEnabled = false;
                        ToolTip hpTooltip = new ToolTip();
                        hpTooltip.Content = Strings.OBRANOPolicyMessage;
                        ToolTipService.SetToolTip(buttonChangePin, hpTooltip);
                        ToolTipService.SetShowOnDisabled(buttonChangePin, true);

                        Global.Log.Verbose("HKLM Policy AllowSimPinChange is false, hence Change Pin button is disabled");
                    }
                }
                catch (Exception ex)
                {
                    // If this read fails, currentPinEnabled keeps its default of false, so the
                    // checkbox comparison uses false as the baseline.
                    Global.Log.Error("wwan.GetPinProtection failed: " + ex.Message);
                }

                // Only Disabled and Enabled get the entry prompt; other states are handled by
                // Update.
                switch (pinState)
                {
                    case Wwan.PinState.Disabled:
                    case Wwan.PinState.Enabled:
                        // kick off the operation
                        imageIcon.Source = ResourceHelper.GetImage(System.Windows.MessageBoxImage.Information);
                        labelEnterPin.Content = string.Format(Strings.PinPukLabelEnterPin, Wwan.PinTypeToString(pinType));
                        // Example: triesLeft 3 shows the count 3, 1 shows the one-try text, and 0
                        // or uint.MaxValue shows the unknown text.
                        if (triesLeft == uint.MaxValue || triesLeft == 0)
                        {
                            textBlockStatus.Text = Strings.PinPukPinTriesLeftUnknown;
                        }
                        else if (triesLeft == 1)
                        {
                            textBlockStatus.Text = string.Format(Strings.PinPukPinOneTryLeft);
                        }
                        else
                        {
                            textBlockStatus.Text = string.Format(Strings.PinPukPinTriesLeft, triesLeft);
                        }
                        break;
                }

                // Reached only when the PIN state was read successfully.
                Update();
            }

            Global.Log.TraceOut();
        }

        private void UpdateEnablePin()
        {
            // IsChecked is a nullable bool, so an indeterminate checkbox compares unequal to
            // currentPinEnabled and counts as a change, which enables entry.
            if (checkBoxEnablePin.IsChecked == currentPinEnabled && checkBoxEnablePin.IsChecked != null)
            {
                displayEnterPin.IsEnabled = false;
                displayWarning.Visibility = Visibility.Hidden;
            }
            else
            {
                displayEnterPin.IsEnabled = true;
                passwordBoxPin.Focus();
                displayWarning.Visibility = Visibility.Visible;
            }
        }

        private bool EnableOkButton
        {
            get
            {
                // Example: protection on, checkbox cleared, "1234" typed gives true; "123" gives
                // false; if the checkbox matches currentPinEnabled, the result is false whatever
                // was typed.
                return (checkBoxEnablePin.IsChecked != currentPinEnabled || checkBoxEnablePin.IsChecked == null) && passwordBoxPin.IsEnabled && passwordBoxPin.Password.Length >= 4 && passwordBoxPin.Password.Length <= 8;
            }
        }

        private void ShowDone(string message, System.Windows.MessageBoxImage messageBoxImage)
        {
            imageDoneIcon.Source = ResourceHelper.GetImage(messageBoxImage);
            textBlockDone.Text = message;

            // Swaps the entry panel for the result panel, whose Done button closes the dialog with
            // true.
            displayEnablePin.Visibility = Visibility.Collapsed;
            displayDone.Visibility = Visibility.Visible;
        }

        private void Update()
        {
            UpdateEnablePin();

            // do the state machine
            bool pinOkEnabled = EnableOkButton;

            switch (pinState)
            {
                case Wwan.PinState.BlockedRetryWithPuk:
                    // A PIN needing the PUK ends the flow here with the error panel.
                    ShowDone(string.Format(Strings.PinPukPinBlocked, Wwan.PinTypeToString(pinType)), System.Windows.MessageBoxImage.Error);
                    break;
                case Wwan.PinState.Disabled:
                case Wwan.PinState.Enabled:
                    break;
                default:
                    textBlockStatus.Text = "Unhandled Pin State: " + pinState.ToString();
                    pinOkEnabled = false;
                    break;
            }

            buttonOk.IsEnabled = pinOkEnabled;
        }

        /// <summary>
        /// the callback from the wwan api.
        /// </summary>
        /// <param name="triesLeft">tries left</param>
        /// <param name="pinPukResult">result of operation</param>
        private void PinPukCompleted(uint triesLeft, Wwan.PinPukResult pinPukResult)
        {
            Global.Log.TraceIn("[triesLeft:{0}][pinPukResult:{1}]", triesLeft, pinPukResult);

            // callback is on a different thread, so synchronize it with the ui
            Dispatcher.BeginInvoke(new ThreadStart(() => ProcessPinPukResult(pinPukResult)));

            Global.Log.TraceOut();
        }

        // process the results on the ui
        private void ProcessPinPukResult(Wwan.PinPukResult pinPukResult)
        {
            Global.Log.TraceIn("[pinPukResult:{0}]", pinPukResult);

            // Hides the progress bar that buttonOk_Click showed when the operation started.
            progressBarPleaseWait.Visibility = Visibility.Collapsed;

            switch (pinPukResult)
            {
                case Wwan.PinPukResult.Success:
                    // display success
                    if (checkBoxEnablePin.IsChecked == true)
                    {
                        ShowDone(string.Format(Strings.PinPukPinProtectionEnabled, Wwan.PinTypeToString(pinType)), System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        ShowDone(string.Format(Strings.PinPukPinProtectionDisabled, Wwan.PinTypeToString(pinType)), System.Windows.MessageBoxImage.Information);
                    }
                    break;
                case Wwan.PinPukResult.IncorrectCode:
                    // clear out the text box, display the results

                    // get updated tries for display
                    if (UpdatePinState())
                    {
                        imageIcon.Source = ResourceHelper.GetImage(System.Windows.MessageBoxImage.Warning);
                        if (triesLeft == 0)
                        {
                            textBlockStatus.Text = string.Format(Strings.PinPukPinIncorrectTriesLeftUnknown, Wwan.PinTypeToString(pinType));
                        }
                        else if (triesLeft == 1)
                        {
                            textBlockStatus.Text = string.Format(Strings.PinPukPinIncorrectOneTryLeft, Wwan.PinTypeToString(pinType));
                            // A modal warning is added on the last try before the PIN blocks.
                            MessageNotification.Show(this, string.Format(Strings.PinPukPinIncorrectOneTryLeftNotification, Wwan.PinTypeToString(pinType)), System.Windows.MessageBoxImage.Warning, MessageBoxButton.OK);
                        }
                        else
                        {
                            textBlockStatus.Text = string.Format(Strings.PinPukPinIncorrectTriesLeft, Wwan.PinTypeToString(pinType), triesLeft);
                        }

                        passwordBoxPin.Clear();
                        // If the reread state is now BlockedRetryWithPuk, Update switches to the
                        // blocked panel.
                        Update();
                    }
                    break;
                default:
                    // display the error
                    imageIcon.Source = ResourceHelper.GetImage(System.Windows.MessageBoxImage.Error);
                    textBlockStatus.Text = "Error: " + pinPukResult;

                    Update();
                    break;
            }

            Global.Log.TraceOut();
        }
        private void buttonChangePin_Click(object sender, RoutedEventArgs e)
        {
            // unsubscribe the callback
            try
            {
                // Detached while the child dialog is open, so completions raised by its operations
                // are not handled here. Removing a new delegate works because delegates compare
                // equal by target and method.
                Wwan.Instance.PinPukCompleted -= new Wwan.PinPukCompletedHandler(PinPukCompleted);
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + ex.Message);
            }

            ChangePinDialog dlg = new ChangePinDialog();
            try
            {
                dlg.Owner = this;
                dlg.ShowDialog();
            }
            catch (Exception except)
            {
                Global.Log.Error(except.Message);
            }

            // resubscribe the callback
            try
            {
                Wwan.Instance.PinPukCompleted += new Wwan.PinPukCompletedHandler(PinPukCompleted);
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + ex.Message);
            }

            // make sure we update our state after change
            Update();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // An unchanged, determinate checkbox means there is nothing to send.
            if (checkBoxEnablePin.IsChecked == currentPinEnabled && checkBoxEnablePin.IsChecked != null)
            {
                // if they didn't change anything then just close
                CloseDialog(true);
            }
            else
            {
                string pin = passwordBoxPin.Password;
                // Only emptiness is checked here; the length range is enforced by how the OK
                // button is enabled.
                if (string.IsNullOrEmpty(pin))
                {
                    // display error message
                    textBlockStatus.Text = Strings.PinPukPleaseEnterAValidPin;

                    passwordBoxPin.Focus();
                }
                else
                {
                    // set the text
                    imageIcon.Source = null;
                    progressBarPleaseWait.Visibility = Visibility.Visible;
                    textBlockStatus.Text = Strings.PinPukUpdatingPinProtection;
                    // disable the ok button while changing
                    buttonOk.IsEnabled = false;

                    try
                    {
                        // If the checkbox is indeterminate, the cast throws; that lands in the
                        // catch below and shows the failure text.
                        Wwan.Instance.SetPinProtection(pinType, pin, (bool)checkBoxEnablePin.IsChecked);
                    }
                    catch (Exception ex)
                    {
                        textBlockStatus.Text = Strings.PinPukPinProtectionChangeFailed;
                        Global.Log.Error("wwan.SetPinProtection failed: " + ex.Message);
                    }
                }
            }

            //update the flagset. A flag for SIM PIN enable/disable button is clicked.
            Global.AppUsage.SIMPIN = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.SIMPINButton;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog(false);
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // subscribe the callback
            try
            {
                // If this first subscription throws, StateChanged is never subscribed, but Init
                // still runs.
                Wwan.Instance.PinPukCompleted += new Wwan.PinPukCompletedHandler(PinPukCompleted);
                Wwan.Instance.StateChanged += Wwan_StateChanged;
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + ex.Message);
            }
            Init();
        }

        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // unsubscribe the callback
            try
            {
                Wwan.Instance.PinPukCompleted -= new Wwan.PinPukCompletedHandler(PinPukCompleted);
                Wwan.Instance.StateChanged -= Wwan_StateChanged;
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + ex.Message);
            }
        }

        private void checkBoxEnablePin_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxEnablePin.IsChecked == false)
            {
                // The warning appears only when protection is being turned off.
                MessageNotification.Show(this, Strings.PinPukPinProtectionDisabledWarning, System.Windows.MessageBoxImage.Warning, MessageBoxButton.OK);
            }
            Update();
        }

        private void buttonDone_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog(true);
        }

        private void passwordBoxPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Enables OK on length alone, without the checkbox comparison in EnableOkButton; the
            // next Update call recomputes it.
            buttonOk.IsEnabled = (StringHelper.StringLength(passwordBoxPin.Password) >= 4 && StringHelper.StringLength(passwordBoxPin.Password) <= 8);
        }

        private void passwordBoxPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text that is not all digits.
            e.Handled = !StringHelper.IsDigits(e.Text);
        }

        private void passwordBoxPin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked here because WPF text controls do not pass it through
            // PreviewTextInput.
            e.Handled = e.Key == Key.Space;
        }

        private void Wwan_StateChanged(Device device)
        {
            // StateChanged may arrive off the UI thread; when the radio is powered off, this
            // dialog and its owned windows are closed.
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                if (!Wwan.Instance.Power)
                {
                    ResourceHelper.CloseCurrentAndAllOwnedWindows(this);
                }
            });
        }

        /// <summary>
        /// this method closes the dialog and logs a warning in case the parent was closed from the process.
        /// This happens when the feature state changes without pressing ok or cancel.
        /// </summary>
        private void CloseDialog(bool result)
        {
            try
            {
                // Setting DialogResult throws if the window was not opened with ShowDialog or is
                // already closing; that case is only logged.
                DialogResult = result;
            }
            catch (Exception except)
            {
                Global.Log.Warning(except.Message);
            }
        }
    }
}
