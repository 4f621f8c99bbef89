/*
 * Judges mobile broadband signal by the WWAN device's bar count, writes a detail line and a
 * summary line to the results text, and sets State to match.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// Passes when the WWAN device can be queried and shows at least one signal bar.
    /// </summary>
    public class SignalStrengthTest : Test
    {
        #region Properties

        public override string Label
        {
            get { return Strings.SignalStrenghtTest; }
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
                // Only a count above zero passes, so 0 bars appends the too-low message and fails.
                // A device that cannot be queried fails with the wrong-state message, and its bars
                // are never read.
                if (Wwan.Instance.SignalStrengthBars > 0)
                {
                    testResults.Append(Strings.DiagsTestMobileBroadbandSignalStrengthBars + " \n");
                    success = true;
                }
                else
                {
                    testResults.Append(Strings.DiagsTestMobileBroadbandSignalStrengthBarsTooLow + " \n");
                }
            }
            else
            {
                testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState + " \n");
            }

            // Every path ends with one summary line: the test prefix, the label, then the passed
            // or failed text. The detail line before it ends with a space and a newline, which
            // keeps the two apart.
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
