/*
 * Reads the SIM identifiers from the WWAN device and writes both to the results text. Passes only
 * when both are non-empty. An exception from either read counts as failure.
 */
using System;

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// GSM only: passes when the SIM's ICCID and IMSI can be read.
    /// </summary>
    public class SimReadTest : Test
    {
        #region Properties

        public override string Label
        {
            get { return Strings.SimReadTest; }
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
                if (WwanHelper.CanQueryDevice(Wwan.Instance))
                {
                    // Both values are written even when empty, so a failing run still shows which
                    // one was missing. For example, an ICCID line with nothing after its label.
                    string iccid = Wwan.Instance.GsmIccid;
                    string imsi = Wwan.Instance.Imsi;
                    testResults.Append(Strings.InformationDeviceIccid + " " + iccid + "\n");
                    testResults.Append(Strings.InformationDeviceImsi + " " + imsi + "\n");
                    success = !string.IsNullOrEmpty(iccid) && !string.IsNullOrEmpty(imsi);
                }
                else
                {
                    testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState + " \n");
                }
            }
            catch (Exception e)
            {
                // The exception message goes only to the log, not to the results text. Any lines
                // appended before the throw stay in the results.
                Global.Log.Error(e.Message);
                success = false;
            }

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
