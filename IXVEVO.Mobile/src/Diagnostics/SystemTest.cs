/*
 * Looks for the connection service among the services ServiceController.GetServices lists,
 * matching the name regardless of case. Finding it appends a registered line, and the test passes
 * only if that service is running. Any exception while listing services or reading a status is
 * logged and counts as failure.
 */
using System;
using System.ServiceProcess;

using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// Passes when the connection service is registered with the service manager and running.
    /// </summary>
    public class SystemTest : Test
    {
        /// <summary>
        /// Compared without regard to case against each service's short name, not its display name.
        /// </summary>
        private const string serviceName = "prireLor";

        #region Properties

        public override string Label
        {
            get { return Strings.SystemTest; }
        }

        #endregion Properties

        #region Methods

        public override void Run()
        {
            Global.Log.TraceIn();
            bool success = false;

            base.Run();

            try
            {
                foreach (ServiceController service in ServiceController.GetServices())
                {
                    if (String.Compare(service.ServiceName, serviceName, true) == 0)
                    {
                        testResults.Append(Strings.DiagsTestSystemTestOBRANORegistered + "\n");
                        if (service.Status == ServiceControllerStatus.Running)
                        {
                            testResults.Append(Strings.DiagsTestSystemTestOBRANORunning + "\n");
                            success = true;
                        }
                        // Stops at the first match. When no service matches, the loop ends with no
                        // detail line and success still false.
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                success = false;
            }

            // Either way one summary line is appended and State is set to match it.
            if (success)
            {
                testResults.Append(Strings.DiagsTest + " " + Label + " " + Strings.DiagsTestPassed);
                this.State = TestState.Passed;
            }
            else
            {
                testResults.Append(Strings.DiagsTest + " " + Label + " " + Strings.DiagsTestFailed);
                this.State = TestState.Failed;
            }

            Global.Log.TraceOut();
        }

        #endregion Methods
    }
}
