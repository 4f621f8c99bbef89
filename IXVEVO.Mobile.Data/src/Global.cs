/*
 * Builds one shared logger in the static constructor and attaches three listeners in order. The
 * first forwards entries to whatever handler is assigned to LogAppError and is built with level
 * Error. The second is a trace listener at Debug. The third writes to a log file at Debug, with
 * its settings named by the string arguments. Callers subscribe by assigning LogAppError.
 */
using IXVEVO.Mobile.Shared;
using System;

namespace IXVEVO.Mobile.Data
{
    /// <summary>
    /// Class for static global variables
    /// </summary>
    public static class Global
    {
        public static hpLog log;

        static Global()
        {
            log = new hpLog();
            // The listener is given InternalLogAppError, not LogAppError itself, so a handler
            // assigned after this constructor has run still receives entries.
            log.Listeners.Add(new LogListenerAppError(InternalLogAppError));
            log.Listeners.Add(new LogListenerTrace(Level.Debug));

            LogListenerFile fileListener = new LogListenerFile(Level.Debug, "IXVEVO Mobile Data", "MinLogLevel", "caldeRixData.log", "MaxLogSize");
            if (fileListener != null)
            {
                log.Listeners.Add(fileListener);
            }
        }

        public delegate void LogAppErrorHandler(Level level, DateTime timeStamp, int threadId, string caller, string value);
        public static LogAppErrorHandler LogAppError;

        /// <summary>
        /// Reads LogAppError on each call; while it is null the entry is dropped.
        /// </summary>
        private static void InternalLogAppError(Level level, DateTime timeStamp, int threadId, string caller, string value)
        {
            if (LogAppError != null)
            {
                LogAppError(level, timeStamp, threadId, caller, value);
            }
        }

        public class LogListenerAppError : LogListener
        {
            private LogAppErrorHandler _logAppError;

            public LogListenerAppError(LogAppErrorHandler logAppError)
            {
                level = Level.Error;
                _logAppError = logAppError;
            }

            public override void WriteLine(Level level, DateTime timeStamp, int threadId, string caller, string value)
            {
                if (_logAppError != null)
                {
                    _logAppError(level, timeStamp, threadId, caller, value);
                }
            }
        }
    }
}
