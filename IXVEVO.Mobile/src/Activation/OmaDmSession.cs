/*
 * Runs one OMA DM session on the device and blocks the caller until the device reports an ending
 * state or the timeout passes. Run subscribes to Wwan's state-change event, starts the session and
 * waits on a ManualResetEvent. The handler sets that event when a success or error state arrives,
 * after storing the outcome in a field that Run returns. Every reported state is kept in
 * OmaDmSessionState, and the states that neither succeed nor fail go on to OnIntermediateState.
 */
using System;
using System.Threading;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Activation
{
    /// <summary>
    /// Runs one OMA DM session of the mobile broadband device (configuration, PRL update,
    /// activation) and waits for its end: the device reports each state it passes; the
    /// in-between ones go to OnIntermediateState.
    /// </summary>
    public class OmaDmSession
    {
        /// <summary>
        /// Several names are aliases of one value, so Result.Failed equals Result.RunError and
        /// compares equal to it.
        /// </summary>
        public enum Result
        {
            Success,
            Succeed = Success,
            Succeeded = Success,
            RunError,
            ErrorCannotStart = RunError,
            Failed = RunError,
            FailedToStart = RunError,
            Timeout,
            ErrorTimedOut = Timeout,
            Timedout = Timeout,
            SessionError,
        }

        public delegate void IntermediateStateHandler(Wwan.OmaDmSessionState omaDmSessionState);

        public event IntermediateStateHandler OnIntermediateState;

        private readonly ManualResetEvent _ended = new ManualResetEvent(false);
        /// <summary>
        /// Run reads this only after the handler has set the event, so by then the handler has
        /// overwritten this default.
        /// </summary>
        private Result _result = Result.SessionError;

        public Wwan.OmaDmSessionState OmaDmSessionState { get; private set; }

        public string OmaDmSessionStateString
        {
            get { return WwanHelper.GetOmaDmSessionStateString(OmaDmSessionState); }
        }

        /// <summary>
        /// Starts the session and blocks until it ends or the timeout passes (then the session is
        /// cancelled).
        /// </summary>
        public Result Run(Wwan.OmaDmSessionType type, int timeoutMilliseconds)
        {
            Global.Log.TraceIn("type={0}, timeoutMilliseconds={1}", type, timeoutMilliseconds);
            Result result;
            // The handler is attached before the session starts, so a state the device reports
            // right after the start is not missed.
            Wwan.Instance.OmaDmSessionStateChanged += Wwan_OmaDmSessionStateChanged;
            try
            {
                if (!Wwan.Instance.OmaDmStartSession(type))
                {
                    result = Result.RunError;
                }
                else if (!_ended.WaitOne(timeoutMilliseconds))
                {
                    // WaitOne returned false because no ending state came within
                    // timeoutMilliseconds (with 60000, a wait of one minute), so the still-running
                    // device session is cancelled.
                    Wwan.Instance.OmaDmCancelSession();
                    result = Result.Timeout;
                }
                else
                {
                    result = _result;
                }
            }
            finally
            {
                // This is in finally so an exception from starting or cancelling still detaches
                // the handler from the shared Wwan instance.
                Wwan.Instance.OmaDmSessionStateChanged -= Wwan_OmaDmSessionStateChanged;
            }
            Global.Log.TraceOut("Returning {0}", result);
            return result;
        }

        private void Wwan_OmaDmSessionStateChanged(Wwan.OmaDmSessionState omaDmSessionState)
        {
            OmaDmSessionState = omaDmSessionState;
            switch (omaDmSessionState)
            {
                case Wwan.OmaDmSessionState.CompleteInfoUpdated:
                case Wwan.OmaDmSessionState.CompleteInfoUnavailable:
                case Wwan.OmaDmSessionState.IotaProvisioned:
                case Wwan.OmaDmSessionState.ServiceActivated:
                    // The result is written before Set, so the Run that Set releases reads this
                    // value.
                    _result = Result.Success;
                    _ended.Set();
                    break;

                case Wwan.OmaDmSessionState.ErrorBase:
                case Wwan.OmaDmSessionState.ErrorQcBase:
                case Wwan.OmaDmSessionState.AuthenticationFailed:
                case Wwan.OmaDmSessionState.IotaFailedButProvisioned:
                case Wwan.OmaDmSessionState.MaxRetryExceeded:
                case Wwan.OmaDmSessionState.NetworkUnavailable:
                case Wwan.OmaDmSessionState.ServerUnavailable:
                case Wwan.OmaDmSessionState.ServiceNotActivated:
                case Wwan.OmaDmSessionState.SessionCancelled:
                    _result = Result.SessionError;
                    _ended.Set();
                    break;

                // Any state not listed above, including values the enum does not name, counts as
                // in-between, and the wait goes on.
                default:
                    if (OnIntermediateState != null)
                    {
                        OnIntermediateState(omaDmSessionState);
                    }
                    break;
            }
        }
    }
}
