using System;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// Log listener class that exposes a callback to the application layer.
    /// </summary>
    public class LogListenerAppError : IXVEVO.Mobile.Shared.LogListener
    {
        public delegate void LogAppErrorHandler(IXVEVO.Mobile.Shared.Level level, DateTime timeStamp, int threadId, string caller, string value);
        LogAppErrorHandler _logAppError;

        /// <summary>
        /// Constructor
        /// </summary>
        public LogListenerAppError(LogAppErrorHandler logAppError)
        {
            // The base level is set to Error, so the callback is meant for errors only.
            this.level = IXVEVO.Mobile.Shared.Level.Error;
            _logAppError = logAppError;
        }

        /// <summary>
        /// Write a line to the internal log system.
        /// </summary>
        public override void WriteLine(IXVEVO.Mobile.Shared.Level level, DateTime timeStamp, int threadId, string caller, string value)
        {
            // A null callback makes every write a no-op instead of throwing.
            if (_logAppError != null)
            {
                _logAppError(level, timeStamp, threadId, caller, value);
            }
        }
    }
}
