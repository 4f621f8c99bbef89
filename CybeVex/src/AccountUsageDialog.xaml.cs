namespace CybeVex
{
    using System;
    using System.Threading;
    using System.Windows;
    using IXVEVO.Mobile.Resource.Properties;
    using IXVEVO.Mobile.Messaging;

    /// <summary>
    /// Interaction logic for AccountUsageDialog.xaml
    /// </summary>
    public partial class AccountUsageDialog : hpUIFramework.StyleWindow
    {
        /// <summary>
        /// Timeout interval, in seconds, before we quit waiting for the usage data SMS to arrive.
        /// </summary>
        private const int timeoutSeconds = 60;

        /// <summary>
        /// Timeout Timer.
        /// </summary>
        private Timer timeoutTimer;



        /// <summary>
        /// Initializes a new instance of the <see cref="T:AccountUsageDialog"/> class.
        /// </summary>
        public AccountUsageDialog()
        {
            this.InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }


        /// <summary>
        /// Handles the Click event of the Close button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event.</param>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Handles the Loaded event of the StyleWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on load and removed in StyleWindow_Closing, so the singleton Sms does not
            // keep a closed dialog alive or update it.
            Sms.Instance.AccountUsageMessageReceived += this.AccountUsageMessageReceived;
            this.Refresh();
        }


        /// <summary>
        /// Begins a refresh operation for the usage data.
        /// This is a UI thread safe wrapper around Refresh.
        /// </summary>
        public void BeginRefresh()
        {
            // Refresh touches the TextBlock, so it must run on the dispatcher thread; this wrapper
            // lets other threads call it.
            this.Dispatcher.BeginInvoke(new ThreadStart(() => this.Refresh()));
        }


        /// <summary>
        /// Resynchronizes the data shown in this window with whatever's being displayed by the UI,
        /// and whatever refresh tasks might be ongoing.
        /// </summary>
        public void Refresh()
        {
            // Displays an initial message saying that we're now requesting account usage data
            // from the provider. Doing it from here, rather than from the actual request
            // operation ensures that we always display this message, even if we've concluded
            // the request operation by the time this window is opened, such as in the case
            // of this then being loaded from cache.
            this.DisplayData(Strings.AccountUsageDialogRequestingAccountUsageData);

            // Starts requesting the usage data from the provider.
            this.SendRequest();
        }


        /// <summary>
        /// Handles the Closing event of the StyleWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void StyleWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.StopTimer();

            Sms.Instance.AccountUsageMessageReceived -= this.AccountUsageMessageReceived;
        }


        /// <summary>
        /// Handles the SMS message receive event for a potential response to the account usage request.
        /// </summary>
        /// <param name="message">The arrived message, whether relevant or not.</param>
        private void AccountUsageMessageReceived(string message)
        {
            // The SMS event may arrive off the UI thread; the timer stop and text update are
            // marshalled to the dispatcher. Any message received counts as the reply and cancels
            // the timeout.
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    this.StopTimer();
                    this.DisplayData(message);
                }));
        }


        /// <summary>
        /// Displays the specified account usage data in this dialog window.
        /// </summary>
        /// <param name="message">THe message.</param>
        /// <exception cref="System.ArgumentNullException">The message is null.</exception>
        private void DisplayData(string message)
        {
            // Refresh always passes a resource string, so a null can only come from the SMS event.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            // If the current text is that which was set by Refresh, over-write it with the current info we
            // have available. Otherwise append new info.
            if (message == Strings.AccountUsageDialogRequestingAccountUsageData)
            {
                this.textMessageVerizonLte.Text = message;
            }
            else if (this.textMessageVerizonLte.Text == Strings.AccountUsageDialogRequestingAccountUsageData)
            {
                this.textMessageVerizonLte.Text = message;
            }
            else
            {
                this.textMessageVerizonLte.Text += ("\r\n\r\n" + message);
            }
        }


        /// <summary>
        /// Requests the account usage data from the provider.
        /// </summary>
        private void SendRequest()
        {
            // Starts requesting the usage data from the provider.
            Global.Log.Verbose("Sending SMS request for usage statistics");
            if (this.SendVerizonAccountUsageRequest())
            {
                this.StartTimer();
                return;
            }

            // Something's wrong, and we couldn't even send the request.
            Global.Log.Error("Failed to send SMS request for account usage statistics");
            // Invoke blocks until the message box is dismissed, so Close runs only afterwards.
            this.Dispatcher.Invoke(new ThreadStart(() => MessageNotification.Show(Strings.AccountUsageDialogFailedToSendRequestForAccountUsageStatistics, MessageBoxImage.Hand)));
            // Closing here when called from StyleWindow_Loaded ends the dialog before the user
            // sees it.
            this.Close();
        }


        /// <summary>
        /// Sends the usage data request by SMS.
        /// </summary>
        /// <returns><see langword="true"/> if it sent the request; <see langword="false"/> otherwise.</returns>
        private bool SendVerizonAccountUsageRequest()
        {
            bool retVal = false;

            try
            {
                Sms sms = Sms.Instance;

                // Returns false on any exception, so SendRequest treats a throw the same as a send
                // that failed.
                retVal = sms.SendMessage("900080004008", "POUND_DATA");
            }
            catch (Exception exception)
            {
                Global.Log.Error("Exception: {0}", exception.Message);
            }

            return retVal;
        }


        /// <summary>
        /// Starts the timeout timer.
        /// </summary>
        private void StartTimer()
        {
            // Refresh may run more than once; stopping the old timer first ensures only one
            // timeout is ever pending.
            this.StopTimer();
            // One-shot timer: Timeout.Infinite as the period means the callback fires at most
            // once.
            this.timeoutTimer = new Timer(new TimerCallback(this.TimerCallback), null, timeoutSeconds * 1000, Timeout.Infinite);
        }


        /// <summary>
        /// Stops the timeout timer.
        /// </summary>
        private void StopTimer()
        {
            // If a timeout timer is running, stop and release it.
            if (this.timeoutTimer != null)
            {
                // Disables the timer before disposing so no further callback is scheduled; a
                // callback already running may still proceed.
                this.timeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
                this.timeoutTimer.Dispose();
                this.timeoutTimer = null;
            }
        }


        /// <summary>
        /// Handles the timeout timer callback.
        /// </summary>
        /// <param name="state">The state.</param>
        private void TimerCallback(object state)
        {
            // Runs on a pool thread; Invoke marshals the notice and the close to the UI thread and
            // waits until the notice is dismissed.
            this.StopTimer();
            this.Dispatcher.Invoke(new ThreadStart(() =>
                {
                    MessageNotification.Show(Strings.AccountUsageDialogTimedOutWhileAwaitingStatistics, MessageBoxImage.Hand);
                    this.Close();
                }));
        }
    }
}
