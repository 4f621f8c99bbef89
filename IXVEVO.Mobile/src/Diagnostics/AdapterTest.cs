/*
 * Diagnostic test that passes only when WwanHelper reports the mobile broadband device as
 * queryable. It calls base.Run first to start fresh results and mark the test running. It then
 * appends a failure reason if needed and a final pass or fail line, and sets State to match.
 */
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public class AdapterTest : Test
    {
        #region Properties

        public override string Label
        {
            get { return Strings.AdapterTest; }
        }

        #endregion Properties

        #region Methods

        public override void Run()
        {
            Global.Log.TraceIn();
            bool success = false;

            base.Run();

            // No other check is made; this single query decides the result.
            if (WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
            {
                success = true;
            }
            else
            {
                testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState + " \n");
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
