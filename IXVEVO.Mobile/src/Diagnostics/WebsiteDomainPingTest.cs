/*
 * Diagnostic test that pings a fixed web host over the mobile broadband link and records the round
 * trip time. It requires the device to be both queryable and connected, and writes a reason line
 * when either check fails. The results always end with a pass or fail line and a matching State.
 */
using System;
using System.Net.NetworkInformation;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public class WebsiteDomainPingTest : Test
    {
        #region Properties

        public override string Label
        {
            get { return Strings.WebsiteDomainPingTest; }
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
                // The two checks run in this order, so the result text names the first one that
                // failed.
                if (WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
                {
                    if (Devices.Wwan.Instance.State == Devices.DeviceState.Connected)
                    {
                        Ping pingSender = new Ping();

                        testResults.Append(Strings.DiagsTestPingAddress + " www.vendor.example\n");
                        // Waits up to 5000 milliseconds. A reply status other than the two
                        // accepted ones leaves success false and adds no reason line.
                        PingReply reply = pingSender.Send("www.vendor.example", 5000);
                        if (reply.Status == IPStatus.Success || reply.Status == IPStatus.TimedOut)
                        {
                            testResults.Append(Strings.DiagsTestRoundTrip + " " + reply.RoundtripTime + "\n");
                            success = true;
                        }
                    }
                    else
                    {
                        testResults.Append(Strings.DiagsTestFailedMBBNotConnected + " \n");
                        success = false;
                    }
                }
                else
                {
                    testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState + " \n");
                    success = false;
                }
            }
            catch (Exception e)
            {
                // Any error, such as Ping failing to resolve the host, is only logged, and the
                // test is then marked as failed.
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
