/*
 * Holds process-wide services that the static constructor builds once, the first time any member
 * of Global is touched: the ManagedLog, the policy object, the two first-run markers and the UI
 * synchronization context. Logging is set up first because the startup info and later steps write
 * to Log. Entries passed to the app-error listener reach whatever handler is assigned to
 * LogAppError.
 */
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Shared;
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using LogListenerAppError = IXVEVO.Mobile.Helper.LogListenerAppError;

namespace IXVEVO.Mobile
{
    public static class Global
    {
        public static AppFirstRun FirstRun { get; private set; }
        public static AppFirstRun FirstUserRun { get; private set; }        
        public static ManagedLog Log { get; private set; }
        /// <summary>
        /// Relative path appended to the all-users data folder to form the machine-wide first-run
        /// marker; FirstUserRun uses a per-user file under %appdata% instead.
        /// </summary>
        private const string _firstRunFile = @"\IXVEVO Connection Manager\AppRan.txt";
        public static OBRANOPolicies obranoPolicies;
        public static LogListenerAppError.LogAppErrorHandler LogAppError;

        private static void LogStartupInfo()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            Log.Information("---------------------------------------------------------------------------------------------------");
            Log.Information("Assembly Location  : {0}", assembly.Location);
            Log.Information("Assembly Version   : {0}", assembly.GetName().Version);
            Log.Information("File Version       : {0}", FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion);
            Log.Information("Assembly Timestamp : {0}", new FileInfo(assembly.Location).LastWriteTime);
            Log.Information("BIOS Version       : {0}", IXVEVO.Mobile.Helper.CaslHelper.GetBiosVersion());
            Log.Information("CASL Version       : {0}", IXVEVO.Mobile.Helper.CaslHelper.GetCaslFileVersion());
            Log.Information("---------------------------------------------------------------------------------------------------");
        }

        private static void InitializeLogging()
        {
            Log = new ManagedLog();
            // The listener calls InternalLogAppError rather than capturing LogAppError, so a
            // handler assigned after startup is still reached.
            Log.Listeners.Add(new LogListenerAppError(InternalLogAppError));
            Log.Listeners.Add(new LogListenerTrace(Level.Information));
        } // end InitializeLogging()

        private static void InitializeFirstRun()
        {
            FirstRun = new AppFirstRun(IXVEVO.Mobile.Data.Helper.AllUsersProfileHPFolder + Global._firstRunFile);
            FirstUserRun = new AppFirstRun(Environment.ExpandEnvironmentVariables(@"%appdata%\IXVEVO\IXVEVO Connection Manager\AppRan.txt"));

        } // end InitializeFirstRun()

        static Global()
        {
            // Must stay first: LogStartupInfo and the later initializers write to Log, which is
            // null until this runs.
            InitializeLogging();
            Global.obranoPolicies = new OBRANOPolicies();
            LogStartupInfo();
            InitializeFirstRun();
            IXVEVO.Mobile.Helper.ProcessHelper.InitializeSynchronizationContext();
        }

        private static void InternalLogAppError(Level level, DateTime timeStamp, int threadId, string caller, string value)
        {
            // With no handler assigned, the entry is dropped here.
            if (LogAppError != null)
            {
                LogAppError(level, timeStamp, threadId, caller, value);
            }
        }
    } // end class Global
} // end namespace IXVEVO.Mobile
