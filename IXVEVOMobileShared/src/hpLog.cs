/*
 * Routes formatted log entries through hpLog to a list of LogListener subclasses. Each listener
 * filters by its own numeric level and writes a pipe-separated line to its own sink: the
 * diagnostics trace, a size-rotated file, or the Windows event log. hpLog.Write formats the
 * message once and stamps it with one time and one thread id. It looks up the calling method on
 * the stack only when some listener admits the entry. Listeners can take their level from a
 * machine-wide policy value under HKLM, read once when they are built, and the file listener also
 * reads a size limit from there to decide when to rotate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace IXVEVO.Mobile.Shared
{
    /// <summary>
    /// Levels are compared as plain numbers: an entry reaches a listener when its value is less
    /// than or equal to the listener's level, so a listener at Information (3) takes TraceIn
    /// through Information but not Warning (4).
    /// </summary>
    public enum Level : uint
    {
        // These values are not treated as bitflags and will be written as-is to log text.
        TraceIn=0,
        TraceOut=1,
        Verbose=2,
        Information=3,
        Warning=4,
        Error=5,
        Diag=6,
        // Listener levels that take every entry above.
        Trace3=7,
        Debug=8,

        // These are special and indicate not to log or the most critical
        Never = 99,
        Critical = 100
    }



    public abstract class LogListener
    {
        public abstract void WriteLine(Level severity, DateTime timeStamp, Int32 threadId, string caller, string value);
        /// <summary>
        /// This value specifies which levels the specific listener should accept and log
        /// only messages sent to the log that are less than or equal to this level will be logged.
        /// </summary>
        public Level level = Level.Information;

        /// <summary>
        /// Reads the listener's level from the logging policy, where one is set.
        /// </summary>
        protected void ReadPolicyLevel(string sPolicySubkeyName, string sLogLevelPolicyName)
        {
            // Any failure while reading the policy falls back to Information; if the subkey does
            // not exist at all, the level set by the constructor is kept.
            try
            {
                RegistryKey loggingPolicySubkey = Registry.LocalMachine.OpenSubKey("Software\\Policies\\MellaDor\\" + sPolicySubkeyName);
                if (loggingPolicySubkey != null)
                {
                    object logLevelValue = null;
                    logLevelValue = loggingPolicySubkey.GetValue(sLogLevelPolicyName);
                    // Only string values are parsed; a missing value, or one of another registry
                    // type such as a DWORD, resets the level to Information and overrides the
                    // constructor's argument.
                    if ((logLevelValue != null) && (logLevelValue.GetType() == typeof(string)))
                    {
                        try
                        {
                            // Parsing ignores case and accepts names or numbers, so "warning" and
                            // "4" both give Warning; an unknown name throws and falls back to
                            // Information.
                            level = (Level)(Enum.Parse(typeof(Level), logLevelValue as string, true));
                        }
                        catch
                        {
                            level = Level.Information;
                        }
                    }
                    else
                    {
                        level = Level.Information;
                    }
                }
            }
            catch
            {
                level = Level.Information;
            }
        }
    }

    /// <summary>
    /// The log: hands each entry, with its time, thread and calling method, to every listener
    /// whose level admits it.
    /// </summary>
    public class hpLog
    {
        /// <summary>
        /// Public and mutable; Write loops over a snapshot copy, so a listener added or removed
        /// during a call does not disturb that call's loop.
        /// </summary>
        public List<LogListener> Listeners = new List<LogListener>();

        /// <summary>
        /// The no-argument trace calls pass an empty message, so their line carries only time,
        /// thread, level and caller.
        /// </summary>
        public void TraceIn() { Write(Level.TraceIn, ""); }
        public void TraceIn(string format, params object[] args) { Write(Level.TraceIn, format, args); }
        public void TraceOut() { Write(Level.TraceOut, ""); }
        public void TraceOut(string format, params object[] args) { Write(Level.TraceOut, format, args); }
        public void Verbose(string format, params object[] args) { Write(Level.Verbose, format, args); }
        public void Information(string format, params object[] args) { Write(Level.Information, format, args); }
        public void Warning(string format, params object[] args) { Write(Level.Warning, format, args); }
        public void Error(string format, params object[] args) { Write(Level.Error, format, args); }

        public void Write(Level severity, string format, params object[] args)
        {
            // With no arguments the format is used verbatim, so a message containing braces, such
            // as "{x}", is written as is and String.Format is never given the chance to throw.
            string value = (args == null || args.Length == 0) ? format : String.Format(format, args);
            // Time and thread are captured once so every listener receives identical values for
            // the same entry.
            DateTime timeStamp = DateTime.Now;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            string caller = null;
            foreach (LogListener listener in Listeners.ToArray())
            {
                if (severity <= listener.level)
                {
                    // Walking the stack is costly, so it is done at most once per entry and only
                    // when at least one listener accepts it.
                    if (caller == null)
                    {
                        caller = Caller();
                    }
                    listener.WriteLine(severity, timeStamp, threadId, caller, value);
                }
            }
        }

        /// <summary>
        /// Walks frames from the innermost outward, skipping every frame whose declaring type is
        /// hpLog or a subclass, and returns the first other one as "Type.Method"; a call from
        /// Program.Main through Information and Write yields "Program.Main".
        /// </summary>
        private static string Caller()
        {
            foreach (StackFrame frame in new StackTrace().GetFrames())
            {
                System.Reflection.MethodBase method = frame.GetMethod();
                if (method != null && method.DeclaringType != null && !typeof(hpLog).IsAssignableFrom(method.DeclaringType))
                {
                    return method.DeclaringType.Name + "." + method.Name;
                }
            }
            // Empty when no frame with a declaring type outside hpLog is found.
            return String.Empty;
        }
    }

    public class LogListenerTrace : LogListener
    {
        public LogListenerTrace(Level logLevel)
        {
            level = logLevel;
            // AutoFlush is a process-wide Trace setting, so building one of these makes every
            // trace listener flush after each write.
            Trace.AutoFlush = true;
        }

        ~LogListenerTrace() {
        }

        public override void WriteLine(Level severity, DateTime timeStamp, Int32 threadId, string caller, string value)
        {
            // Fields are separated by '|': time to milliseconds, thread id as eight hex digits
            // (thread 10 gives "0000000A"), the level name padded to 11 characters (the width of
            // "Information"), then caller and message.
            string s = timeStamp.ToString("yyyy/MM/dd HH:mm:ss.fff") + "|" + threadId.ToString( "X8") + "|" + severity.ToString().PadRight(11) + "|" + caller + "|" + value;
            System.Diagnostics.Trace.WriteLine(s);
        }
    }

    public class LogListenerFile : LogListener
    {
        /// <summary>
        /// Policy key and value names are kept so the size limit can be read lazily later.
        /// </summary>
        private string m_sPolicySubkeyName, m_sLogLevelPolicyName;
        private string m_sLogFilePath;
        private string m_sFileSizePolicyName;
        /// <summary>
        /// Counts writes since the last size check; the file's length is only examined once this
        /// passes MaxFileSize * 10.
        /// </summary>
        int m_iLogCounter = 0;

        /// <summary>
        /// Size limit in kilobytes, read from policy on first use and then cached. With the default
        /// 1024, rotation starts once the file exceeds 1,048,576 bytes.
        /// </summary>
        private int MaxFileSize
        {
            get
            {
                int iMaxFileSize = 0;
                if (m_iMaxFileSize == -1)
                {
                    GetMaxFileSize(ref iMaxFileSize);
                    m_iMaxFileSize = iMaxFileSize;
                }
                else
                {
                    iMaxFileSize = m_iMaxFileSize;
                }

                return iMaxFileSize;
            }
        }

        public LogListenerFile(Level logLevel, string sPolicySubkeyName, string sLogLevelPolicyName, string sLogFileName)
            : this(logLevel, sPolicySubkeyName, sLogLevelPolicyName, sLogFileName, "MaxLogFileSize")
        {
        }
        /// <summary>
        /// -1 marks the cached limit as not yet read from policy.
        /// </summary>
        private int m_iMaxFileSize = -1;
        public LogListenerFile(Level logLevel, string sPolicySubkeyName, string sLogLevelPolicyName, string sLogFileName, string sLogFileSizePolicyName)
        {
            level = logLevel;
            m_sPolicySubkeyName = sPolicySubkeyName;
            m_sLogLevelPolicyName = sLogLevelPolicyName;
            m_sFileSizePolicyName = sLogFileSizePolicyName;

            // The policy level, where set, replaces logLevel, since it is read after the
            // assignment above.
            ReadPolicyLevel(sPolicySubkeyName, sLogLevelPolicyName);

            string sLogFilePath = Environment.ExpandEnvironmentVariables(@"%appdata%\hpqlog"); 
            try
            {
                // A failure to create the folder is ignored; later appends then fail and their
                // entries are dropped silently.
                Directory.CreateDirectory(sLogFilePath);
            }
            catch
            {
            }
            m_sLogFilePath = sLogFilePath + "\\" + sLogFileName;
            // Rotates an oversized file left by an earlier run before anything new is appended.
            HandleMaxFileSize();
        }

        public override void WriteLine(Level severity, DateTime timeStamp, Int32 threadId, string caller, string value)
        {
            string s = timeStamp.ToString("yyyy/MM/dd HH:mm:ss.fff") + "|" + threadId.ToString("X8") + "|" + severity.ToString().PadRight(11) + "|" + caller + "|" + value;
            // The post-increment compares the old count, so with a 1024 KB limit the check first
            // runs on write number 10,242. A successful rotation restarts the count; otherwise it
            // is halved (10,242 to 5,121), so the size is checked again after about 5,120 more
            // writes rather than a full interval.
            if (m_iLogCounter++ > (MaxFileSize * 10))
            {
                if (HandleMaxFileSize())
                {
                    m_iLogCounter = 0;
                }
                else
                {
                    m_iLogCounter = m_iLogCounter / 2;
                }
            }
            // The file is opened, appended and closed for every entry, so no handle is held
            // between writes; any I/O error drops the entry.
            try
            {
                using (StreamWriter pw = File.AppendText(m_sLogFilePath))
                {
                    pw.WriteLine(s);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the current file existed, exceeded the limit and was moved aside;
        /// a limit of zero or less disables rotation. The archive number is one more than the
        /// highest found among "&lt;name&gt;_N.log" siblings: with _0001 and _0002 present, the
        /// file becomes _0003. Once the next number would reach 10, the archive with the oldest
        /// last-write time is overwritten instead.
        /// </summary>
        private bool HandleMaxFileSize()
        {
            bool bCreateNewLogFile = false;

            try
            {
                if (File.Exists(m_sLogFilePath))
                {
                    string sNewFileName = String.Empty;
                    FileInfo f = new FileInfo(m_sLogFilePath);

                    if ((MaxFileSize > 0) && (f.Length > (MaxFileSize * 1024)))
                    {
                        string[] filePaths = Directory.GetFiles(f.DirectoryName, Path.GetFileNameWithoutExtension(m_sLogFilePath) + @"_" + "*.log");

                        int iCurrentFile = 0;
                        char[] cDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                        string sFolderNum = null;
                        foreach (string sFile in filePaths)
                        {
                            // The number runs from the first digit after the last underscore up to
                            // ".log", so "app_0003.log" gives 3; names that don't parse as a
                            // 16-bit number are skipped.
                            int iIndexFirstDigit = sFile.IndexOfAny(cDigits, sFile.LastIndexOf('_') + 1);
                            if (iIndexFirstDigit > 0)
                            {
                                string sSubString = sFile.Remove(0, iIndexFirstDigit);
                                sSubString = sSubString.Replace(".log", "");
                                try
                                {
                                    int iFolderNum = Convert.ToInt16(sSubString);
                                    if (iFolderNum > iCurrentFile)
                                    {
                                        iCurrentFile = iFolderNum;
                                    }

                                }
                                catch (Exception)
                                {
                                }

                            }
                        }
                        ++iCurrentFile;
                        if (iCurrentFile < 10)
                        {
                            // Pads to four digits, which fits the values 1 to 9 that reach this
                            // branch.
                            sFolderNum = @"000" + iCurrentFile.ToString(); 
                            sNewFileName = f.DirectoryName + "\\" + Path.GetFileNameWithoutExtension(m_sLogFilePath) + @"_" + sFolderNum + ".log";
                        }
                        else
                        {
                            // At least one archive exists here, since the highest number found was
                            // at least 9, so filePaths[0] is valid.
                            DateTime firstElementTime = File.GetLastWriteTime(filePaths[0]);
                            string sOldestFileName = filePaths[0];
                            foreach (string sFile in filePaths)
                            {
                                DateTime currentElementTime = File.GetLastWriteTime(sFile);
                                if (currentElementTime.CompareTo(firstElementTime) < 0)
                                {
                                    firstElementTime = currentElementTime;
                                    sOldestFileName = sFile;
                                }
                            }
                            sNewFileName = sOldestFileName;
                        }
                        // Copy-then-delete moves the file so the next append creates a fresh one;
                        // overwriting is allowed because an old archive may be reused.
                        File.Copy(m_sLogFilePath, sNewFileName, true);
                        File.Delete(m_sLogFilePath);
                        bCreateNewLogFile = true;
                    }
                }
            }
            catch (Exception) { return false; }

            return bCreateNewLogFile;
        }

        /// <summary>
        /// A REG_DWORD value comes back from GetValue as an int and is used as the limit in
        /// kilobytes; a missing key or value, another registry type, or any error gives 1024 KB.
        /// </summary>
        private void GetMaxFileSize(ref int iMaxFileSize)
        {
            try
            {
                RegistryKey loggingPolicySubkey = Registry.LocalMachine.OpenSubKey("Software\\Policies\\MellaDor\\" + m_sPolicySubkeyName);
                if (loggingPolicySubkey != null)
                {
                    object maxlogfilesize = null;
                    maxlogfilesize = loggingPolicySubkey.GetValue(m_sFileSizePolicyName);

                    if ((maxlogfilesize != null) && (maxlogfilesize.GetType() == typeof(int)))
                    {
                        iMaxFileSize = (int)maxlogfilesize;
                    }
                    else
                    {
                        iMaxFileSize = 1024;
                    }
                }
                else
                {
                    iMaxFileSize = 1024;
                }
            }
            catch(Exception exception)
            {
                string res = exception.Message;
                iMaxFileSize = 1024;
            }
        }
    }

    public class LogListenerEvent : LogListener
    {
        private string m_sSourceName;
        private string m_sLogName;

        /// <summary>
        /// Defaults to the Application event log.
        /// </summary>
        public LogListenerEvent(Level logLevel, string sourceName)
            : this(logLevel, sourceName, "Application")
        {
        }
        /// <summary>
        /// Writes to the Application log; the level comes from the logging policy where one is set.
        /// </summary>
        public LogListenerEvent(Level logLevel, string sourceName, string sPolicySubkeyName, string sLogLevelPolicyName, string sLogSizePolicyName)
            : this(logLevel, sourceName)
        {
            // Runs after the chained constructors have set logLevel and registered the source, so
            // a policy level overrides logLevel.
            ReadPolicyLevel(sPolicySubkeyName, sLogLevelPolicyName);
        }
        public LogListenerEvent(Level logLevel, string sourceName, string logName)
        {
            level = logLevel;
            m_sSourceName = sourceName;
            m_sLogName = logName;

            // A failed registration is ignored; entries written later then depend on WriteEntry,
            // whose errors are swallowed.
            if (!EventLog.SourceExists(m_sSourceName))
            {
                try
                {
                    EventLog.CreateEventSource(m_sSourceName, m_sLogName);
                }
                catch (Exception exception)
                {
                    string res = exception.Message;
                }
            }
        }

        ~LogListenerEvent()
        {
        }

        public override void WriteLine(Level severity, DateTime timeStamp, Int32 threadId, string caller, string value)
        {
            try
            {

                string s = timeStamp.ToString("yyyy/MM/dd HH:mm:ss.fff") + "|" + threadId.ToString("X8") + "|" + severity.ToString().PadRight(11) + "|" + caller + "|" + value;
                // The numeric level doubles as the event ID, so a Warning entry is logged with ID
                // 4.
                EventLog.WriteEntry(m_sSourceName, s, EventTypeFromLevel(severity), (int)severity);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Error and Critical map to error entries and Warning to a warning entry; every other
        /// level, including the trace levels and Diag, maps to an information entry.
        /// </summary>
        private EventLogEntryType EventTypeFromLevel(Level level)
        {
            switch (level)
            {
                case Level.Error:
                case Level.Critical:
                    return EventLogEntryType.Error;

                case Level.Warning:
                    return EventLogEntryType.Warning;

                case Level.Information:
                case Level.Verbose:
                default:
                    return EventLogEntryType.Information;
            }
        }
    }
}
