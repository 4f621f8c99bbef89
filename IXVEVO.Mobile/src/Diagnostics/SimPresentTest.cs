/*
 * Checks for a SIM by reading the WWAN device state. Any state other than NoSim passes, and a
 * detail line is written only when the test fails.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// GSM only: passes when the WWAN device can be queried and reports a SIM.
    /// </summary>
    public class SimPresentTest : Test
    {
        #region Properties

        public override string Label
        {
            get { return Strings.SimPresentTest; }
        }

        #endregion Properties

        #region Methods

        public override void Run()
        {
            Global.Log.TraceIn();
            bool success = false;

            base.Run();

            if (WwanHelper.CanQueryDevice(Wwan.Instance))
            {
                // Every other state passes, including ones that have nothing to do with the SIM,
                // so only an explicit NoSim report fails here. On NoSim the device's own state
                // description becomes the detail line.
                if (Wwan.Instance.State != DeviceState.NoSim)
                {
                    success = true;
                }
                else
                {
                    testResults.Append(Wwan.Instance.StateDescription + " \n");
                }
            }
            else
            {
                testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState + " \n");
            }

            // The results always end with the summary line, and State is set to Passed or Failed
            // to match it.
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
