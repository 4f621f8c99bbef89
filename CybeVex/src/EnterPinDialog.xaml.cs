/*
 * Asks the user for the PIN of the shared Wwan device's SIM and reports the outcome. On load it
 * subscribes to PinPukCompleted and StateChanged, then reads the PIN state to show the PIN type
 * and the tries left. OK sends the PIN; the result arrives later through PinPukCompleted and is
 * handled on the window's Dispatcher by ProcessPinPukResult. A correct PIN sets DialogResult to
 * true, a wrong one re-reads the state and reports tries left, and a blocked state disables input.
 * Losing device power closes the dialog together with its owned windows.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    public partial class EnterPinDialog : hpUIFramework.StyleWindow
    {
        /// <summary>
        /// Cached singleton used for every device call and event subscription in this dialog.
        /// </summary>
        private Wwan wwan;
        /// <summary>
        /// Filled through out parameters by UpdatePinState and read by Init, Update and the status
        /// texts.
        /// </summary>
        private Wwan.PinType pinType;
        private Wwan.PinState pinState;
        /// <summary>
        /// Read only by Init; ProcessPinPukResult uses the count delivered with the event instead.
        /// </summary>
        private uint triesLeft;

        public EnterPinDialog()
        {
            this.wwan = Wwan.Instance;

            InitializeComponent();

            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        /// <summary>
        /// result == true -> PIN state was read
        /// </summary>
        private bool UpdatePinState()
        {
            var result = true;

            try
            {
                // If this throws, the catch shows the error text and returns false, and callers
                // then skip their own UI updates.
                this.wwan.GetPinState(out this.pinType, out this.pinState, out this.triesLeft);
            }
            catch (Exception e)
            {
                result = false;

                this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Error);
                this.textBlockStatus.Text = Strings.Exception + ": " + e.Message;

                Global.Log.Error("wwan.GetPinState failed: " + e.Message);
            }

            return result;
        }

        private void Init()
        {
            // Only the success case is handled; on a failed read the error message stays visible
            // and Update is not called.
            switch (UpdatePinState())
            {
                case true:
                    // For other states no prompt is set up, and Update below either locks the
                    // input or closes the dialog.
                    if (this.pinState == Wwan.PinState.PinNeeded)
                    {
                        this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Information);
                        this.labelEnterPin.Content = String.Format(Strings.PinPukLabelEnterPin, Wwan.PinTypeToString(this.pinType));

                        // Both 0 and 0xFFFFFFFF give the unknown-count text; 1 gives the one-try
                        // text, and for example 3 is formatted into the tries-left text.
                        if (triesLeft != 0xFFFFFFFF && triesLeft > 0)
                        {
                            if (triesLeft == 1)
                            {
                                this.textBlockStatus.Text = String.Format(Strings.PinPukPinOneTryLeft);
                            }
                            else
                            {
                                this.textBlockStatus.Text = String.Format(Strings.PinPukPinTriesLeft, this.triesLeft);
                            }
                        }
                        else
                        {
                            this.textBlockStatus.Text = Strings.PinPukPinTriesLeftUnknown;
                        }
                    }

                    Update();
                    break;
            }
        }

        private void Update()
        {
            switch (this.pinState)
            {
                case Wwan.PinState.PinNeeded:
                    this.passwordBoxPin.Focus();
                    break;
                // A PIN2-blocked (PUK) state locks both OK and the input box, then shows the
                // status line and a popup.
                case Wwan.PinState.BlockedByPin2: // PUK
                    this.buttonOk.IsEnabled = false;
                    this.passwordBoxPin.IsEnabled = false;
                    this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Error);
                    this.textBlockStatus.Text = String.Format(Strings.PinPukPinBlocked, Wwan.PinTypeToString(this.pinType));
                    MessageNotification.Show(this, String.Format(Strings.PinPukPinBlockedNotification, Wwan.PinTypeToString(this.pinType)), MessageBoxImage.Error, MessageBoxButton.OK);
                    break;
                default:
                    Global.Log.Warning("Unexpected PIN State: " + this.pinState + " - closing Enter PIN dialog");
                    // The close is queued on the application dispatcher rather than run inline, so
                    // it happens after the current handler, such as Loaded, has returned.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() => this.Close()));
                    break;
            }
        }

        void PinPukCompleted(uint triesLeft, Wwan.PinPukResult pinPukResult)
        {
            Global.Log.TraceIn("[triesLeft:{0}][pinPukResult:{1}]", triesLeft, pinPukResult);

            // ProcessPinPukResult changes controls, so the work is queued to this window's
            // Dispatcher instead of running in the event callback.
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                ProcessPinPukResult(triesLeft, pinPukResult);
            }));

            Global.Log.TraceOut();
        }

        private void ProcessPinPukResult(uint triesLeft, Wwan.PinPukResult pinPukResult)
        {
            Global.Log.TraceIn("[pinPukResult:{0}]", pinPukResult);

            // Hides the progress bar that buttonOk_Click showed, whatever the result.
            this.progressBarPleaseWait.Visibility = Visibility.Collapsed;

            switch (pinPukResult)
            {
                case Wwan.PinPukResult.PinOk:
                    // Passed by ref so ShowEx can change it; the value is written back afterwards,
                    // with null stored as false.
                    bool? doNotShow = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowEnterPinSuccessfullyNotification;
                    MessageNotification.ShowEx(this,
                        Strings.PinEnteredSuccessfullySubtitle,
                        Strings.PinEnteredSuccessfullyText,
                        MessageBoxImage.Information,
                        MessageBoxButton.OK,
                        ref doNotShow
                    );
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowEnterPinSuccessfullyNotification = doNotShow ?? false;
                    // note that with Icera device caches are updated *after* PIN OK 
                    this.CloseDialog(true);
                    break;
                case Wwan.PinPukResult.IncorrectPin:
                case Wwan.PinPukResult.IncorrectPukOrPin:
                    // If re-reading the state fails, UpdatePinState's error stays on screen and
                    // the box is not cleared.
                    if (UpdatePinState())
                    {
                        this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Warning);
                        // Uses the count from the event. For example, 0 gives the unknown-count
                        // text, 1 adds a warning popup, and 2 is formatted into the
                        // incorrect-tries text.
                        if (triesLeft == 0)
                        {
                            this.textBlockStatus.Text = String.Format(Strings.PinPukPinIncorrectTriesLeftUnknown, Wwan.PinTypeToString(this.pinType));
                        }
                        else if (triesLeft == 1)
                        {
                            this.textBlockStatus.Text = String.Format(Strings.PinPukPinIncorrectOneTryLeft, Wwan.PinTypeToString(this.pinType));
                            MessageNotification.Show(this, String.Format(Strings.PinPukPinIncorrectOneTryLeftNotification, Wwan.PinTypeToString(this.pinType)), MessageBoxImage.Warning, MessageBoxButton.OK);
                        }
                        else
                        {
                            this.textBlockStatus.Text = String.Format(Strings.PinPukPinIncorrectTriesLeft, Wwan.PinTypeToString(this.pinType), triesLeft);
                        }
                        this.passwordBoxPin.Clear();

                        // Refocuses the box if the PIN is still needed, or locks the dialog if the
                        // state has turned blocked.
                        Update();
                    }
                    break;
                default:
                    this.imageIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Error);
                    // Undefined result values are shown as eight hex digits, for example 255
                    // becomes "0x000000FF".
                    this.textBlockStatus.Text = Strings.UnhandledError + ": " + (Enum.IsDefined(typeof(Wwan.PinPukResult), pinPukResult) ? pinPukResult.ToString() : String.Format("0x{0:X8}", (uint)pinPukResult));
                    this.buttonOk.IsEnabled = false;

                    Update();
                    break;
            }

            Global.Log.TraceOut();
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A subscription failure is only logged, and Init still runs.
                this.wwan.PinPukCompleted += PinPukCompleted;
                this.wwan.StateChanged += Wwan_StateChanged;
            }
            catch (Exception exception)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + exception.Message);
            }

            this.Init();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            string pin = this.passwordBoxPin.Password;
            // An empty password does nothing; PasswordChanged already keeps OK disabled below 4
            // characters.
            if (!String.IsNullOrEmpty(pin))
            {
                this.imageIcon.Source = null;
                this.progressBarPleaseWait.Visibility = Visibility.Visible;
                this.textBlockStatus.Text = String.Format(Strings.PinPukValidating, Wwan.PinTypeToString(this.pinType));
                this.buttonOk.IsEnabled = false;

                try
                {
                    // Success here only means the request was sent; the outcome comes later
                    // through PinPukCompleted.
                    this.wwan.SendPin(this.pinType, pin);
                }
                catch (Exception exception)
                {
                    this.textBlockStatus.Text = String.Format(Strings.PinPukUnableToValidate, Wwan.PinTypeToString(this.pinType));
                    Global.Log.Error("wwan.SendPin failed: " + exception.Message);
                }
                // Recorded whether or not SendPin threw.
                Global.AppUsage.PinLockedSIMUsed = OBRANOAppUsage.AttributeValues.True;
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.CloseDialog(false);
        }

        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.wwan.PinPukCompleted -= PinPukCompleted;
                this.wwan.StateChanged -= Wwan_StateChanged;
            }
            catch (Exception exception)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + exception.Message);
            }
        }

        private void passwordBoxPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Fewer than 4 characters, as counted by StringLength, keeps OK disabled, for example
            // "123" but not "1234".
            this.buttonOk.IsEnabled = (this.passwordBoxPin.Password.StringLength() >= 4);
        }

        private void passwordBoxPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Text that is not all digits is rejected before it reaches the box; space is also
            // blocked in PreviewKeyDown.
            e.Handled = !StringHelper.IsDigits(e.Text);
        }

        private void passwordBoxPin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void Wwan_StateChanged(Device device)
        {
            // Runs on the UI thread and only reacts when Power is off; other state changes are
            // ignored.
            ProcessHelper.UiThreadTryInvoke(() =>
            {
                if (!Wwan.Instance.Power)
                {
                    ResourceHelper.CloseCurrentAndAllOwnedWindows(this);
                }
            });
        }

        private void CloseDialog(bool result)
        {
            try
            {
                // Setting DialogResult throws when the window was not shown as a dialog; that case
                // is only logged as a warning.
                this.DialogResult = result;
            }
            catch (Exception e)
            {
                Global.Log.Warning(e.Message);
            }
        }
    }
}
