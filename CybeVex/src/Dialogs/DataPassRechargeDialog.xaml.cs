/*
 * Shows a DataPass prompt for one of four account states (data low, data used up, time expiring,
 * expired) and lets the user open the recharge page or dismiss it. The message is built once on
 * Loaded from Wwan account values. Low-data and expiring prompts then keep it current: the first
 * through Wwan PropertyChanged notifications, the second through a one-second DispatcherTimer, and
 * both feed FormatMessage. FormatMessage shuts down its own refresh source once the balance
 * reaches zero or the time runs out, and Unloaded releases whichever source is still active.
 */
namespace CybeVex.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using hpUIFramework;
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.Resource.Properties;
    using CybeVex;
    using System.Windows.Threading;

    /// <summary>
    /// Class definition for DataPassRecharqe dialog window.
    /// </summary>
    public partial class DataPassRechargeDialog : StyleWindow
    {
        /// <summary>
        /// Non-null only while the expiring countdown runs; StopTimer clears it, so StartTimer
        /// always creates a new timer.
        /// </summary>
        private DispatcherTimer _timer = null;
        /// <summary>
        /// Starts as -1, which matches none of the switched cases; the constructor either replaces
        /// it with an accepted prompt type or throws.
        /// </summary>
        private Wwan.UiPromptType _promptType = (Wwan.UiPromptType)(-1);
        /// <summary>
        /// Tracks the PropertyChanged subscription so that repeated subscribe or unsubscribe calls
        /// add or remove the handler at most once.
        /// </summary>
        private volatile bool _subscribedToWwanPropertyChanges = false;

        public DataPassRechargeDialog(Wwan.UiPromptType promptType)
        {
            Global.Log.TraceIn("promptType={0}", promptType);

            // Any prompt type other than these four throws before InitializeComponent, so no
            // window content is ever built for it.
            switch (promptType)
            {
                case Wwan.UiPromptType.DataPassDataUsageLow:
                case Wwan.UiPromptType.DataPassDataUsageZero:
                case Wwan.UiPromptType.DataPassTimeExpiring:
                case Wwan.UiPromptType.DataPassExpired:
                    _promptType = promptType;
                    break;

                default:
                    throw new ArgumentException("promptType is invalid for this dialog");
            }

            this.InitializeComponent();

            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;

            Global.Log.TraceOut();
        }

        #region EVENT_HANDLERS

        /// <summary>
        /// The event handler that is called when this window is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataPassTeaserDlg_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // Every prompt type gets its text here; only the low-data and expiring types refresh
            // it afterwards.
            FormatMessage();

            switch (_promptType)
            {
                case Wwan.UiPromptType.DataPassDataUsageLow:
                    // The remaining bytes change through Wwan notifications, not with time, so the
                    // message follows the PropertyChanged event.
                    SubscribeToWwanPropertyChanges();
                    break;

                case Wwan.UiPromptType.DataPassTimeExpiring:
                    // The remaining time changes with the clock rather than with any Wwan event,
                    // so it is re-rendered on every tick.
                    StartTimer();
                    break;

                case Wwan.UiPromptType.DataPassDataUsageZero:
                case Wwan.UiPromptType.DataPassExpired:
                    // No activity needed
                    break;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// The timer event handler that format the message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerTickHandler(object sender, EventArgs e)
        {
            Global.Log.TraceIn();

            FormatMessage();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Format message
        /// </summary>
        private void FormatMessage()
        {
            Global.Log.TraceIn();

            string message = null;
            switch (_promptType)
            {
                case Wwan.UiPromptType.DataPassDataUsageLow:
                    {
                        // Once this reads 0, the zero-balance text is shown and the subscription
                        // is dropped, so no further refreshes happen.
                        UInt64 dataRemainingInBytes = Wwan.Instance.AccountBalanceBytesLeft;
                        if (dataRemainingInBytes > 0)
                        {
                            string dataRemaining = StringHelper.FormatByteCount(dataRemainingInBytes);
                            message = String.Format(Strings.AccountLowBalanceRemaining, dataRemaining);
                        }
                        else
                        {
                            message = Strings.AccountZeroBalance;
                            UnsubscribeFromWwanPropertyChanges();
                        }
                    }
                    break;

                case Wwan.UiPromptType.DataPassTimeExpiring:
                    {
                        DateTime now = DateTime.Now;
                        DateTime accountExpirationDate = Wwan.Instance.AccountExpirationDate;
                        // Clamped to zero when the expiration is at or before now. For example, an
                        // expiration 1 day, 2 h, 3 min and 4 s ahead passes 1, 2, 3, 4 into the
                        // format; a past date shows the expired text and stops the timer.
                        TimeSpan remainingTime = (accountExpirationDate > now) ? accountExpirationDate - now : TimeSpan.Zero;
                        Global.Log.Verbose("Account expiration date is {0}", accountExpirationDate);
                        if (remainingTime > TimeSpan.Zero)
                        {
                            message = String.Format(Strings.AccountExpiring, remainingTime.Days, remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
                        }
                        else
                        {
                            message = Strings.AccountBalanceExpired;
                            StopTimer();
                        }
                    }
                    break;

                case Wwan.UiPromptType.DataPassDataUsageZero:
                    message = Strings.AccountZeroBalance;
                    break;

                case Wwan.UiPromptType.DataPassExpired:
                    message = Strings.AccountBalanceExpired;
                    break;
            }

            // Assigns only when the text changed, so ticks that produce the same string leave the
            // TextBlock untouched.
            if (message != null && textBlockMessage.Text != message)
            {
                textBlockMessage.Text = message;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Start the timer
        /// </summary>
        private void StartTimer()
        {
            Global.Log.TraceIn();

            // Stopping first keeps a second call from leaving an earlier timer running alongside
            // the new one.
            StopTimer();

            _timer = new DispatcherTimer();
            _timer.Tick += new EventHandler(TimerTickHandler);
            // One second, matching the seconds field shown in the countdown.
            _timer.Interval = new TimeSpan(0, 0, 1);
            _timer.Start();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Stop the timer
        /// </summary>
        private void StopTimer()
        {
            Global.Log.TraceIn();

            if (_timer != null)
            {
                if (_timer.IsEnabled)
                {
                    _timer.Stop();
                }
                _timer = null;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Subscribe to WWAN properties changes
        /// </summary>
        private void SubscribeToWwanPropertyChanges()
        {
            Global.Log.TraceIn();

            if (!_subscribedToWwanPropertyChanges)
            {
                Wwan.Instance.PropertyChanged += new PropertyChangedEventHandler(WwanPropertyChangedHandler);
                _subscribedToWwanPropertyChanges = true;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Unsubscribe from WWAN properties changes
        /// </summary>
        private void UnsubscribeFromWwanPropertyChanges()
        {
            Global.Log.TraceIn();

            if (_subscribedToWwanPropertyChanges)
            {
                // Removal works with a new delegate instance because delegates for the same method
                // and target compare equal.
                Wwan.Instance.PropertyChanged -= new PropertyChangedEventHandler(WwanPropertyChangedHandler);
                _subscribedToWwanPropertyChanges = false;
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// The WWan property change event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WwanPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            Global.Log.TraceIn("e.PropertyName={0}", e.PropertyName);

            switch (e.PropertyName)
            {
                // Only the byte balance affects the low-data message, so all other property
                // changes are ignored.
                case "AccountBalanceBytesLeft":
                    // Posted to this window's dispatcher because FormatMessage writes to
                    // textBlockMessage, which belongs to the UI thread.
                    this.Dispatcher.BeginInvoke((Action)delegate() { FormatMessage(); });
                    break;
            }

            Global.Log.TraceOut();
        }
        
        /// <summary>
        /// Called when user click on the Yes button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // The recharge page is opened asynchronously so the dialog can close straight away
            // without waiting for the browser; none is opened when the policy store holds none.
            ProcessHelper.UiThreadBeginInvoke(delegate()
            {
                if (Wwan.Instance.AccountWebRechargeUrl != null)
                {
                    System.Windows.Forms.Help.ShowHelp(null, Wwan.Instance.AccountWebRechargeUrl.AbsoluteUri);
                }
            });

            // The dialog closes right away without waiting for the posted callback to run.
            this.Close();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Called when user click on the No button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            this.Close();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Called when this window is unloaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataPassTeaserDlg_Unloaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // Without unsubscribing, the Wwan instance would keep holding a delegate to this
            // closed window and keep invoking it.
            StopTimer();
            UnsubscribeFromWwanPropertyChanges();

            Global.Log.TraceOut();
        }

        #endregion
    }
}
