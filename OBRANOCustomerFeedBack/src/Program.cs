/*
 * Entry point that sets up trace and file logging, then sends one customer-feedback request
 * through AppUsage when the reporting assembly is present, logging the result of that check and
 * any exception.
 */
using System;
using System.Windows.Forms;
using IXVEVO.Mobile.Shared;



namespace OBRANOCustomerFeedBack
{
    static class Program
    {
        private const string m_AppName = "CybeVex";
        private const int m_template = 3;
        private const int m_Context = 0;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            hpLog m_IhpLog = new hpLog();
            // Both listeners start at Information; the file listener then takes its level and size
            // limit from the named policy values where they are set.
            m_IhpLog.Listeners.Add(new LogListenerTrace(IXVEVO.Mobile.Shared.Level.Information));
            m_IhpLog.Listeners.Add(new LogListenerFile(IXVEVO.Mobile.Shared.Level.Information, "OBRANO Customer Feedback ", "MinLogLevel", "OBRANOCustomerFeedBack.log", "MaxLogSize"));
            // TraceIn (0) and TraceOut (1) are at or below Information (3), so listeners at that
            // level record them with caller "Program.Main".
            m_IhpLog.TraceIn();
            try
            {
                if (OBRANOCustomerFeedBack.AppUsage.IsHPSFInstalled)
                {
                    AppUsage m_appUsage = new AppUsage();
                    // Template 3, the app name and context 0 are passed unchanged to
                    // sendCustomerFeedback.
                    m_appUsage.MADSendCustomerFeedback(m_template, m_AppName, m_Context);
                }
                else

                {
                    m_IhpLog.Information("HPSF is not installed in this machine");
                }

            }
            catch(Exception exception)
            {
                string exmessage = exception.Message;
                m_IhpLog.Error(exmessage);
            }
            m_IhpLog.TraceOut();

        }

        /// <summary>
        /// This nested enum is distinct from IXVEVO.Mobile.Shared.Level, which is why the listener
        /// calls above fully qualify the name.
        /// </summary>
        public enum Level : int
        {
            TraceIn = 0,
            TraceOut = 1,
            Verbose = 2,
            Information = 3,
            Warning = 4,
            Error = 5,
            Diag = 6,

            // These are special and indicate not to log or the most critical
            Never = 99,
            Critical = 100
        }
    }
}
