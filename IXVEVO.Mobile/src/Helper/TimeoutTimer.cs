/*
 * Runs an action once after a delay, using a WPF DispatcherTimer that is created on Start and
 * discarded on the first tick or on Stop. The tick handler stops the timer before invoking the
 * action, so each Start gives at most one call, and the action may call Start again to re-arm. The
 * interval is read only when Start creates the timer, so UpdateTimeoutInterval affects the next
 * Start, not a running countdown.
 */
using System;
using System.Windows.Threading;

namespace IXVEVO.Mobile.Helper
{
    public class TimeoutTimer
    {
        #region Properties

        private System.Action _action;
        private int _timeoutIntervalSeconds;
        private DispatcherTimer _timer;

        #endregion

        #region Constructor / Destructor

        public TimeoutTimer(System.Action action, int timeoutIntervalSeconds)
        {
            Global.Log.TraceIn("action={0}, timeoutIntervalSeconds={1}", action == null ? StringHelper.NullProxy((string)null) : action.ToString(), timeoutIntervalSeconds);

            _timeoutIntervalSeconds = timeoutIntervalSeconds;
            _action = action;

            Global.Log.TraceOut();
        }

        public void UpdateTimeoutInterval(int timeoutIntervalSeconds)
        {
            Global.Log.TraceIn("timeoutIntervalSeconds={0}", timeoutIntervalSeconds);
            _timeoutIntervalSeconds = timeoutIntervalSeconds;
            Global.Log.TraceOut();
        }

        public void Start()
        {
            Global.Log.TraceIn();

            // A Start while the timer is running is ignored rather than restarting the countdown.
            if (_timer == null)
            {
                // DispatcherTimer binds to the dispatcher of the creating thread, so the tick and
                // the action run on the thread that called Start.
                _timer = new DispatcherTimer();
                _timer.Interval = new TimeSpan(0, 0, _timeoutIntervalSeconds);
                _timer.Tick += new EventHandler(Timeout_Tick);
                _timer.Start();
            }

            Global.Log.TraceOut();
        }

        public void Timeout_Tick(object sender, EventArgs e)
        {
            Global.Log.TraceIn();

            Stop();

            if (_action != null)
                _action();

            Global.Log.TraceOut();
        }

        public void Stop()
        {
            Global.Log.TraceIn();

            if (_timer != null)
            {
                _timer.Stop();
                // A new delegate for the same method and instance compares equal, so this removes
                // the handler added in Start.
                _timer.Tick -= new EventHandler(Timeout_Tick);
                _timer = null;
            }

            Global.Log.TraceOut();
        }

        ~TimeoutTimer()
        {
            Global.Log.TraceIn();
            try
            {
                Stop();
            }
            catch (Exception x)
            {
                Global.Log.Verbose("Exception in ~TimeoutTimer dtor: {0}", x.Message);
            }
            Global.Log.TraceOut();
        }

        #endregion
    }
}
