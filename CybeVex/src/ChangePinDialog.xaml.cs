/*
 * Runs a PIN change against the WWAN module. On load the dialog subscribes to the module's
 * PinPukCompleted and StateChanged events, reads the current PIN state and shows the remaining
 * tries. The user types old, new and confirmation PINs, each limited to digits, and OK hands them
 * to ModifyPin. The module answers later through PinPukCompleted; that answer is moved to the UI
 * thread and either switches to the done panel or refreshes the state and message. The fields
 * pinType, pinState and triesLeft are shared state: UpdatePinState refreshes them, and Init,
 * Update and the result handling read them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using hpUIFramework;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Helper;


namespace CybeVex
{
    public partial class ChangePinDialog : StyleWindow
    {
        /// <summary>
        /// Set by UpdatePinState, where NONE and NET_SUB are both turned into SIM; passed to
        /// ModifyPin and inserted into every PIN message.
        /// </summary>
        private Wwan.PinType pinType;
        private Wwan.PinState pinState;
        /// <summary>
        /// Init treats both 0 and uint.MaxValue as an unknown count.
        /// </summary>
        private uint triesLeft;


        public ChangePinDialog()
        {
            InitializeComponent();

            // needed for Win7 localization
            FlowDirection = ResourceHelper.FlowDirection;
        }
        /// <summary>
        /// Refreshes the three shared fields from the module. If that throws, it shows the error in
        /// the status line, logs it and returns false, so callers skip their follow-up steps and
        /// the error text stays visible.
        /// </summary>
        bool UpdatePinState()
        {
            bool result = true;

            try
            {
                Wwan.Instance.GetPinState(out pinType, out pinState, out triesLeft);
                // Example: the module reports NET_SUB, so pinType becomes SIM and a later
                // ModifyPin targets the SIM PIN.
                if ((pinType == Wwan.PinType.NONE) || (pinType == Wwan.PinType.NET_SUB)) // change network subset pin isn't supported right now
                    pinType = Wwan.PinType.SIM; // change to SIM/NET
            }
            catch (Exception exception)
            {
                result = false;
                this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Error);
                this.textBlockStatus.Text = "Error: " + exception.Message;
                Global.Log.Error("wwan.GetPinState failed: " + exception.Message);
            }

            return result;
        } // UpdatePinState

        /// <summary>
        /// Called once from StyleWindow_Loaded, after the event subscriptions. The limit of 8
        /// matches the upper bound that UpdateControls checks.
        /// </summary>
        void Init()
        {
            this.passwordBoxOldPin.MaxLength = this.passwordBoxNewPin.MaxLength = this.passwordBoxConfirmNewPin.MaxLength = 8;

            if (UpdatePinState())
            {
                switch (this.pinState)
                {
                    case Wwan.PinState.PIN_UNBLOCKED:
                    case Wwan.PinState.PIN_BLOCKED:

                        this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Information);
                        // Example: 3 gives the plural text with 3, 1 gives the one-try text, and 0
                        // or uint.MaxValue gives the unknown text. Other states set no status text
                        // here and are left to Update.
                        if ((this.triesLeft != uint.MaxValue) && (this.triesLeft > 0))
                        {
                            if (this.triesLeft == 1)
                                this.textBlockStatus.Text = string.Format(Strings.PinPukPinOneTryLeft);
                            else
                                this.textBlockStatus.Text = string.Format(Strings.PinPukPinTriesLeft, this.triesLeft);
                        }
                        else
                            this.textBlockStatus.Text = Strings.PinPukPinTriesLeftUnknown;

                        break;
                }

                // When the state could not be read, Update is skipped, so the error text stays and
                // the controls keep their XAML state.
                Update();
            }
        }

        /// <summary>
        /// Swaps the entry panel for the done panel. From there only Done remains, and it closes
        /// the dialog with true.
        /// </summary>
        void ShowDone(string message, MessageBoxImage messageBoxImage)
        {
            imageDoneIcon.Source = ResourceHelper.GetImage(messageBoxImage);
            textBlockDone.Text = message;

            displayChangePin.Visibility = Visibility.Hidden;
            displayDone.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// The new-PIN fields unlock once the old PIN is 4 to 8 long as measured by
        /// StringHelper.StringLength, while OK checks Password.Length on all three boxes. Example:
        /// an old PIN of "123" keeps both the new fields and OK disabled.
        /// </summary>
        void UpdateControls()
        {
            // enable labelNewPin and passwordBoxNewPin only if old pin has been entered
            this.labelNewPin.IsEnabled = this.labelConfirmNewPin.IsEnabled = this.passwordBoxNewPin.IsEnabled = this.passwordBoxConfirmNewPin.IsEnabled =
                (StringHelper.StringLength((this.passwordBoxOldPin.Password)) >= 4) && 
                (StringHelper.StringLength((this.passwordBoxOldPin.Password)) <= 8); 

            // enable buttonOk only if old pin and both new pins have between 4 and 8 characters
            this.buttonOk.IsEnabled =
                (this.passwordBoxOldPin.Password.Length >= 4) &&
                (this.passwordBoxOldPin.Password.Length <= 8) &&
                (this.passwordBoxNewPin.Password.Length >= 4) &&
                (this.passwordBoxNewPin.Password.Length <= 8) &&
                (this.passwordBoxConfirmNewPin.Password.Length >= 4) &&
                (this.passwordBoxConfirmNewPin.Password.Length <= 8);
        }

        /// <summary>
        /// Chooses the view from pinState. Unblocked or blocked states focus the old-PIN box, a
        /// permanent block goes straight to the done panel, and any other state shows its raw name.
        /// It always ends in UpdateControls, so OK reflects the current box contents.
        /// </summary>
        void Update()
        {
            switch (this.pinState)
            {
                case Wwan.PinState.PIN_UNBLOCKED:
                case Wwan.PinState.PIN_BLOCKED:

                    this.passwordBoxOldPin.Focus();
                    break;

                case Wwan.PinState.PIN_BLOCKED_PERMANENTLY:

                    // display done when pin is permanently blocked
                    ShowDone(string.Format(Strings.PinPukPinBlocked, Wwan.PinTypeToString(pinType)), MessageBoxImage.Error);
                    break;

                default:

                    this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Error);
                    this.textBlockStatus.Text = "Unhandled Pin State: " + pinState;
                    break;

            }

            UpdateControls();
        }


        /// <summary>
        ///      Responds to wwan.PinPukCompleted, which is raised after a call to wwan.ModifyPin()
        ///      once the module has answered. The result is processed on the UI thread.
        /// </summary>
        /// <param name="triesLeft">How many more tries are left before blocking.</param>
        /// <param name="pinPukResult">The answer of the module.</param>
        private void PinPukCompleted(uint triesLeft, Wwan.PinPukResult pinPukResult)
        {
            // The event may arrive off the UI thread, so BeginInvoke queues the handling on the
            // dispatcher and returns without waiting. The triesLeft argument is only logged; the
            // count is read again inside ProcessPinPukResult.
            Global.Log.TraceIn("[triesLeft:{0}][pinPukResult:{1}]", triesLeft, pinPukResult);

            base.Dispatcher.BeginInvoke(new ThreadStart(delegate { ProcessPinPukResult(pinPukResult); }));

            Global.Log.TraceOut();
        }

        private void ProcessPinPukResult(Wwan.PinPukResult pinPukResult)
        {
            Global.Log.TraceIn("[pinPukResult:{0}]", pinPukResult);

            // Hides the progress bar that buttonOk_Click showed, whatever the result.
            this.progressBarPleaseWait.Visibility = Visibility.Hidden;
            switch (pinPukResult)
            {
                case Wwan.PinPukResult.OK:

                    ShowDone(string.Format(Strings.PinPukPinChanged, Wwan.PinTypeToString(pinType)), MessageBoxImage.Information);
                    break;

                case Wwan.PinPukResult.INCORRECT_PASSWORD:

                    // Reads the tries again. If that read fails, Update is not called, so OK stays
                    // disabled until a password box change runs UpdateControls.
                    if (UpdatePinState())
                    {
                        this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Exclamation);

                        // Example: 0 shows the unknown text; 1 shows the one-try text plus a modal
                        // warning; 2 shows the plural text with 2.
                        if (this.triesLeft == 0)
                            this.textBlockStatus.Text = string.Format(Strings.PinPukPinIncorrectTriesLeftUnknown, Wwan.PinTypeToString(pinType));
                        else
                            if (this.triesLeft == 1)
                            {
                                this.textBlockStatus.Text = string.Format(Strings.PinPukPinIncorrectOneTryLeft, Wwan.PinTypeToString(pinType));
                                MessageNotification.Show(this, string.Format(Strings.PinPukPinIncorrectOneTryLeftNotification, Wwan.PinTypeToString(pinType)), MessageBoxImage.Exclamation,  MessageBoxButton.OK);
                            }
                            else
                                this.textBlockStatus.Text = string.Format(Strings.PinPukPinIncorrectTriesLeft, Wwan.PinTypeToString(pinType), this.triesLeft);

                        // Clearing the old PIN before Update makes UpdateControls disable the
                        // new-PIN fields and OK until an old PIN is typed again.
                        this.passwordBoxOldPin.Clear();
                        
                        // If this wrong entry blocked the PIN for good, the refreshed pinState
                        // sends Update to the done panel.
                        Update();
                    }
                    break;

                case Wwan.PinPukResult.OPERATION_NOT_ALLOWED:

                    // Only the status text changes here; the icon stays as buttonOk_Click cleared
                    // it. Update re-enables OK because the boxes still hold their values.
                    this.textBlockStatus.Text = Strings.PinPukPinDisabled;
                    Update();
                    break;

                default:

                    this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Error);
                    this.textBlockStatus.Text = "Error: " + pinPukResult;
                    Update();
                    break;
            }

            Global.Log.TraceOut();
        } // ProcessPinPukResult

        /// <summary>
        /// Checks the input in this order: old PIN, new PIN, confirmation, then whether the two new
        /// PINs match. The first failure sets a message and focuses the box concerned. Only input
        /// that passes every check reaches ModifyPin, after the progress bar is shown and OK is
        /// disabled.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            string oldPin = this.passwordBoxOldPin.Password;
            string newPin = this.passwordBoxNewPin.Password;
            string confirmPin = this.passwordBoxConfirmNewPin.Password;

            // check correcteness of input fields
            if (string.IsNullOrEmpty(oldPin))
            {
                this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Exclamation);
                this.textBlockStatus.Text = Strings.PinPukPleaseEnterOldPin;
                this.passwordBoxOldPin.Focus();
            }
            else
                if (string.IsNullOrEmpty(newPin))
                {
                    this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Exclamation);
                    this.textBlockStatus.Text = Strings.PinPukPleaseEnterNewPin;
                    this.passwordBoxNewPin.Focus();
                }
                else
                    if (string.IsNullOrEmpty(confirmPin))
                    {
                        this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Exclamation);
                        this.textBlockStatus.Text = Strings.PinPukPleaseReenterNewPin;
                        this.passwordBoxConfirmNewPin.Focus();
                    }
                    else
                        if (newPin != confirmPin)
                        {
                            this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Exclamation);
                            this.textBlockStatus.Text = Strings.PinPukNewPinDoesNotMatch;
                            // Both new-PIN boxes are cleared so the pair is typed again together;
                            // UpdateControls then disables OK.
                            this.passwordBoxNewPin.Clear();
                            this.passwordBoxConfirmNewPin.Clear();
                            this.passwordBoxNewPin.Focus();
                        }
                        else
                        { 
                            // execute modify pin
                            this.imageIcon.Source = null;
                            this.progressBarPleaseWait.Visibility = Visibility.Visible;
                            this.textBlockStatus.Text = Strings.PinPukUpdatingPin;
                            this.buttonOk.IsEnabled = false;

                            try
                            {
                                // The outcome arrives later through PinPukCompleted, which Loaded
                                // subscribed to.
                                Wwan.Instance.ModifyPin(pinType, oldPin, newPin);
                            }
                            catch (Exception exception)
                            {
                                // Only the status text changes here; the progress bar stays
                                // visible and OK stays disabled until a password box change runs
                                // UpdateControls.
                                this.textBlockStatus.Text = Strings.PinPukPinChangeFailed;
                                Global.Log.Error("wwan.ModifyPin failed: " + exception.Message);
                            }
                        }
        } // buttonOk_Click

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog(false);
        } // buttonCancel_Click


        /// <summary>
        /// Subscribes before Init so an answer to a later ModifyPin reaches PinPukCompleted. If
        /// subscribing throws, the error is logged and Init still runs.
        /// </summary>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Wwan.Instance.PinPukCompleted += new Wwan.PinPukCompletedHandler(PinPukCompleted);
                Wwan.Instance.StateChanged += new IXVEVO.Mobile.Devices.Device.StateChangedHandler(Wwan_StateChanged);
            }
            catch (Exception exception)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + exception.Message);
            }

            Init();
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates for the same method on the
        /// same instance compare equal.
        /// </summary>
        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Wwan.Instance.PinPukCompleted -= new Wwan.PinPukCompletedHandler(PinPukCompleted);
                Wwan.Instance.StateChanged -= new IXVEVO.Mobile.Devices.Device.StateChangedHandler(Wwan_StateChanged);
            }
            catch (Exception exception)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + exception.Message);
            }
        }

        private void buttonDone_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog(true);
        } // buttonDone_Click


        private void passwordBoxOldPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Text that is not all digits is marked handled and so never reaches the box. The
        /// PreviewKeyDown handler blocks the Space key separately, and all three boxes use the same
        /// pair of handlers.
        /// </summary>
        private void passwordBoxOldPin_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = !StringHelper.IsDigits(e.Text);
        }

        private void passwordBoxOldPin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = (e.Key == System.Windows.Input.Key.Space);
        }


        private void passwordBoxNewPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        private void passwordBoxNewPin_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = !StringHelper.IsDigits(e.Text);
        }

        private void passwordBoxNewPin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = (e.Key == System.Windows.Input.Key.Space);
        }

        private void passwordBoxConfirmNewPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        private void passwordBoxConfirmNewPin_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            e.Handled = !StringHelper.IsDigits(e.Text);
        }

        private void passwordBoxConfirmNewPin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = (e.Key == System.Windows.Input.Key.Space);
        }


        /// <summary>
        /// StateChanged may come from another thread, so the power check runs through
        /// ProcessHelper.UiThreadTryInvoke. When power is off, this window and the windows it owns
        /// are closed.
        /// </summary>
        private void Wwan_StateChanged(Device device)
        {
            ProcessHelper.UiThreadTryInvoke(new ThreadStart(delegate
            {
                // if wwan is turned off close window
                if (!Wwan.Instance.Power)
                {
                    ResourceHelper.CloseCurrentAndAllOwnedWindows(this);
                }
            }
            )
            );
        }


        /// <summary>
        /// Setting DialogResult closes the modal dialog with that result. An exception is only
        /// logged as a warning, so Cancel or Done never throws out of the click handler.
        /// </summary>
        private void CloseDialog(bool result)
        {
            try
            {
                DialogResult = result;
            }
            catch (Exception e)
            {
                // closing dialog failed. This can happen for example if the click on the close X button was too close to the end of 
                // InitializeComponent and the caller of the dialog already closed the window.
                // Simply ignore.
                Global.Log.Warning(e.Message);
            }
        }
    }
}
