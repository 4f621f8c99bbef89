/*
 * Lets the user unblock a PUK-locked SIM through the WWAN device by entering the PUK and a new PIN
 * twice. On load it subscribes to the device's PinPukCompleted and StateChanged events, reads the
 * current PIN state into the three fields and shows a tries-left message. The OK button calls
 * SendPuk, and the answer arrives later through PinPukCompleted. That answer is passed to the UI
 * thread, where it shows success, refreshes the remaining tries or shows an error. The dialog
 * closes itself when the radio's power turns off, and the event subscriptions are removed on
 * unload.
 */
#region Using

using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using hpUIFramework;

#endregion

namespace CybeVex
{
	/// <summary>
	///     This class implements the enrer puk window.
	/// </summary>
	public partial class EnterPukDialog : StyleWindow
	{
        #region Members

        /// <summary>
        /// GetPinState fills these three fields (out arguments). pinType is passed back unchanged to
        /// SendPuk, and triesLeft drives every tries-left message.
        /// </summary>
        IXVEVO.Mobile.Devices.Wwan.PinType pinType;
        IXVEVO.Mobile.Devices.Wwan.PinState pinState;
        /// <summary>
        /// Init treats UInt32.MaxValue here, like 0, as an unknown number of tries.
        /// </summary>
        uint triesLeft;

        #endregion

        #region Constructors

        /// <summary>
        ///     This is the constructor.
        /// </summary>
        public EnterPukDialog()
        {
            InitializeComponent();
            FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }
        #endregion

        /// <summary>
        /// Refreshes the three state fields from the device. On an exception it shows the message
        /// in the status line, logs it and returns false, and callers then skip all further UI
        /// updates.
        /// </summary>
        bool UpdatePinState()
        {
            bool success = true;

            try
            {
                IXVEVO.Mobile.Devices.Wwan.Instance.GetPinState( out pinType, out pinState, out triesLeft);
            }
            catch ( Exception ex )
            {
                success = false;
                imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Error);
                textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.Exception + ": " + ex.Message;
                Global.Log.Error( "wwan.GetPinState failed: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Called after every password change and at the end of Update. The new-PIN boxes are
        /// enabled only once the PUK has a StringLength of at least 8. OK also needs both new-PIN
        /// entries to be at least 4 long, so a 7-character PUK keeps everything else disabled. The
        /// PUK box itself is never enabled or disabled here.
        /// </summary>
        void UpdateControls()
        {
            bool newPinsEnabled = true;

			if (IXVEVO.Mobile.Helper.StringHelper.StringLength(passwordBoxPuk.Password) < 8 )
			{
				newPinsEnabled = false;
			}

            labelNewPin.IsEnabled = newPinsEnabled;
            labelConfirmNewPin.IsEnabled = newPinsEnabled;
            passwordBoxNewPin.IsEnabled = newPinsEnabled;
            passwordBoxConfirmNewPin.IsEnabled = newPinsEnabled;

			bool okEnabled = true;

			if (IXVEVO.Mobile.Helper.StringHelper.StringLength(passwordBoxPuk.Password) < 8)
			{
				okEnabled = false;
			}

			if (IXVEVO.Mobile.Helper.StringHelper.StringLength(passwordBoxNewPin.Password) < 4)
			{
				okEnabled = false;
			}

			if (IXVEVO.Mobile.Helper.StringHelper.StringLength(passwordBoxConfirmNewPin.Password) < 4)
			{
				okEnabled = false;
			}

			buttonOk.IsEnabled = okEnabled;
        }

        /// <summary>
        /// Runs once from the Loaded handler. Tries-left text is chosen only in the Puk state: 1
        /// gives the singular message, 3 is formatted into the plural message, and 0 or
        /// UInt32.MaxValue gives the unknown text. Any other state is reported as unhandled by
        /// Update.
        /// </summary>
        void Init()
        {
            if ( UpdatePinState())
            {
                if ( pinState == IXVEVO.Mobile.Devices.Wwan.PinState.Puk )
                {
                    imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Information);
                    if ( triesLeft != UInt32.MaxValue && triesLeft > 0 )
                    {
                        if ( triesLeft == 1 )
                        {
                            textBlockStatus.Text = String.Format( IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukOneTryLeft);
                        }
                        else
                        {
                            textBlockStatus.Text = String.Format( IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukTriesLeft, triesLeft);
                        }
                    }
                    else
                    {
                        textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukTriesLeftUnknown;
                    }
                }

                Update();
            }
        }

        /// <summary>
        /// Shared by Init and both retry paths of ProcessPinPukResult. It focuses the PUK box only
        /// in the Puk state, otherwise shows the unhandled-state error, and in both cases
        /// recomputes which controls are enabled.
        /// </summary>
        void Update()
        {
            if ( pinState == IXVEVO.Mobile.Devices.Wwan.PinState.Puk )
            {
                passwordBoxPuk.Focus();
            }
            else
            {
                imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Error);
                textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.UnhandledPinState + ": " + pinState.ToString();
            }

            UpdateControls();
        }

        /// <summary>
        /// May be raised off the UI thread, so the work is posted to this window's dispatcher
        /// before any control is touched. The returned tries-left count is only logged, because
        /// ProcessPinPukResult reads a fresh count through UpdatePinState.
        /// </summary>
        void PinPukCompleted( uint returnedtriesLeft, IXVEVO.Mobile.Devices.Wwan.PinPukResult pinPukResult)
        {
            Global.Log.TraceIn("[returnedtriesLeft:{0}][pinPukResult:{1}]", returnedtriesLeft, pinPukResult);
            Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                ProcessPinPukResult(pinPukResult);
            }));
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Hides the progress bar first in every path. Ok switches to the success panel,
        /// PukNotSucceeded re-reads the state to report the remaining tries, and any other result
        /// is shown as an error.
        /// </summary>
        void ProcessPinPukResult( IXVEVO.Mobile.Devices.Wwan.PinPukResult pinPukResult )
        {
            Global.Log.TraceIn("[pinPukResult:{0}]", pinPukResult);

            progressBarPleaseWait.Visibility = System.Windows.Visibility.Collapsed;

            if ( pinPukResult == IXVEVO.Mobile.Devices.Wwan.PinPukResult.Ok )
            {
                // hide the enter puk part of the dialog
                displayEnterPuk.Visibility = System.Windows.Visibility.Collapsed;
                displayPukSuccess.Visibility = System.Windows.Visibility.Visible;
                imageSuccessIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Information);
                Global.Log.TraceOut();
                return;
            }

            if ( pinPukResult== IXVEVO.Mobile.Devices.Wwan.PinPukResult.PukNotSucceeded)
            {
                // If the re-read fails, UpdatePinState has already shown the error and nothing
                // else changes.
                if ( UpdatePinState())
                {
                    // With no tries left, all inputs and OK are disabled. The Update call below
                    // keeps them that way, because the PUK box is empty by then.
                    if ( triesLeft == 0 )
                    {
                        MessageNotification.Show( this, IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukPooched, MessageBoxImage.Error, MessageBoxButton.OK);
                        passwordBoxPuk.IsEnabled = false;
                        passwordBoxNewPin.IsEnabled = false;
                        passwordBoxConfirmNewPin.IsEnabled = false;
                        buttonOk.IsEnabled = false;
                        imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Error);
                        textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukPooched;
                    }
                    else
                    {
                        imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Warning);
                        if ( triesLeft == 1)
                        {
                            MessageNotification.Show( this, IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukIncorrectLastChanceNotification, MessageBoxImage.Warning, MessageBoxButton.OK);
                            textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukIncorrectLastChance;
                        }
                        else
                        {
                            textBlockStatus.Text = String.Format( IXVEVO.Mobile.Resource.Properties.Strings.PinPukPukIncorrectTriesLeft, triesLeft);
                        }
                    }
                    // Clearing the PUK before Update makes UpdateControls see an empty PUK, so OK
                    // and the new-PIN boxes stay disabled until a new PUK is typed.
                    passwordBoxPuk.Clear();
                    Update();
                }
                Global.Log.TraceOut();
                return;
            }

            imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Error);
            // Result values not defined in the enum are shown as 8-digit hex, so 42 becomes
            // "0x0000002A".
            textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.Error + ": "  + ( Enum.IsDefined( typeof( IXVEVO.Mobile.Devices.Wwan.PinPukResult ), pinPukResult) ? pinPukResult.ToString() : String.Format("0x{0:X8}", pinPukResult));
            Update();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Checks run in order, and the first one that fails sets the warning, focuses the
        /// offending box and returns. A mismatch clears both new-PIN boxes so they are typed again.
        /// The outcome is not returned here; it arrives through PinPukCompleted.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            string puk = passwordBoxPuk.Password;
            string newPin = passwordBoxNewPin.Password;
            string confirmNewPin = passwordBoxConfirmNewPin.Password;

            if ( String.IsNullOrEmpty( puk))
            {
                imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Warning);
                textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukPleaseEnterAValidPuk;
                passwordBoxPuk.Focus();
                return;
            }

            if ( String.IsNullOrEmpty( newPin))
            {
                imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Warning);
                textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukPleaseEnterNewPin;
                passwordBoxNewPin.Focus();
                return;
            }

            if ( String.IsNullOrEmpty( confirmNewPin))
            {
                imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Warning);
                textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukPleaseReenterNewPin;
                passwordBoxConfirmNewPin.Focus();
                return;
            }

            if ( newPin != confirmNewPin)
            {
                imageIcon.Source = IXVEVO.Mobile.Helper.ResourceHelper.GetImage(MessageBoxImage.Warning);
                textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukNewPinDoesNotMatch;
                passwordBoxNewPin.Clear();
                passwordBoxConfirmNewPin.Clear();
                passwordBoxNewPin.Focus();
                return;
            }

            imageIcon.Source = null;
            progressBarPleaseWait.Visibility = System.Windows.Visibility.Visible;
            textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukValidatingPuk;

            // Disabling OK stops a second submission while the first is pending. UpdateControls
            // enables it again after a result or on the next password change.
            buttonOk.IsEnabled = false;
            try
            {
                IXVEVO.Mobile.Devices.Wwan.Instance.SendPuk( pinType, puk, newPin);
            }
			catch ( Exception ex)
			{
				textBlockStatus.Text = IXVEVO.Mobile.Resource.Properties.Strings.PinPukInvalidPuk;
				Global.Log.Error( "wwan.SendPuk failed: " + ex.Message);
			}
		} // buttonOk_Click

		/// <summary>
		/// Closes with a false DialogResult.
		/// </summary>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog( false );
        }

        /// <summary>
        /// Subscribes before Init reads the state. If subscribing throws, the error is logged and
        /// Init still runs.
        /// </summary>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                IXVEVO.Mobile.Devices.Wwan.Instance.PinPukCompleted += new IXVEVO.Mobile.Devices.Wwan.PinPukCompletedHandler( this.PinPukCompleted);

                IXVEVO.Mobile.Devices.Wwan.Instance.StateChanged += new IXVEVO.Mobile.Devices.Device.StateChangedHandler(Wwan_StateChanged);
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + ex.Message);
            }

            Init();
        }

        private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing a new delegate instance works because delegates compare equal when
                // target and method match.
                IXVEVO.Mobile.Devices.Wwan.Instance.PinPukCompleted -= new IXVEVO.Mobile.Devices.Wwan.PinPukCompletedHandler( this.PinPukCompleted);

                IXVEVO.Mobile.Devices.Wwan.Instance.StateChanged -= new IXVEVO.Mobile.Devices.Device.StateChangedHandler(Wwan_StateChanged);
            }
            catch (Exception ex)
            {
                Global.Log.Error("wwan.PinPukCompleted failed: " + ex.Message);
            }
        }

        private void passwordBoxPuk_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Marking the event handled drops any typed text that is not all digits.
        /// </summary>
        private void passwordBoxPuk_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
			e.Handled = !IXVEVO.Mobile.Helper.StringHelper.IsDigits(e.Text);
		}

		/// <summary>
		/// Space is blocked at key-down level as well.
		/// </summary>
		private void passwordBoxPuk_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// Each password box repeats the same three handlers: recompute enablement, accept only
        /// digits, block Space.
        /// </summary>
        private void passwordBoxNewPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

		private void passwordBoxNewPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !IXVEVO.Mobile.Helper.StringHelper.IsDigits(e.Text);
		}

		private void passwordBoxNewPin_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}

		private void passwordBoxConfirmNewPin_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateControls();
        }

        private void passwordBoxConfirmNewPin_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !IXVEVO.Mobile.Helper.StringHelper.IsDigits(e.Text);
		}

        private void passwordBoxConfirmNewPin_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// Closes with a true DialogResult from the success panel.
        /// </summary>
        private void buttonOkSuccess_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog( true );
        }

        /// <summary>
        /// Runs on any device state change. The check is moved to the UI thread, and once the radio
        /// is unpowered this dialog and any windows it owns are closed.
        /// </summary>
        void Wwan_StateChanged(IXVEVO.Mobile.Devices.Device device)
        {
            IXVEVO.Mobile.Helper.ProcessHelper.UiThreadTryInvoke((ThreadStart)(() =>
            {
                if ( !IXVEVO.Mobile.Devices.Wwan.Instance.Power)
                {
                    IXVEVO.Mobile.Helper.ResourceHelper.CloseCurrentAndAllOwnedWindows( this);
                }
            }));
        }

        /// <summary>
        /// Setting DialogResult throws InvalidOperationException if the window was not shown with
        /// ShowDialog. That exception is logged as a warning instead of crashing.
        /// </summary>
        void CloseDialog(bool result)
        {
            try
            {
                DialogResult = result;
            }
            catch ( Exception ex )
            {
                Global.Log.Warning( ex.Message );
            }
        }
    }
}
