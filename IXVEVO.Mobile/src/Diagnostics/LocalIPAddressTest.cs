/*
 * Pings the IP address the WWAN device reports for itself, after confirming the device can be
 * queried and is connected, and sets State to Passed only on a successful reply. Each step and the
 * round-trip time are appended to testResults. An exception is written to the log only, so the
 * results then show just the final failed summary.
 */
namespace IXVEVO.Mobile.Diagnostics
{
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.Resource.Properties;
    using System;
    using System.Net.NetworkInformation;

    public class LocalIPAddressTest : Test
    {
        public LocalIPAddressTest()
        {
        }

        public override string Label
        {
            get
            {
                return Strings.LocalIPAddressTest;
            }
        }

        public override void Run()
        {
            Global.Log.TraceIn();
            bool flag = false;
            base.Run();
            try
            {
                if (WwanHelper.CanQueryDevice(Wwan.Instance))
                {
                    if (Wwan.Instance.State == DeviceState.Connected)
                    {
                        Ping ping = new Ping();
                        // The address comes from the device object, not from the network interface
                        // list.
                        string ipAddress = Wwan.Instance.IpAddress;
                        base.testResults.Append(Strings.DiagsTestPingAddress + " " + ipAddress + "\n");
                        // Uses the overload without an explicit timeout.
                        PingReply reply = ping.Send(ipAddress);
                        if (reply.Status == IPStatus.Success)
                        {
                            base.testResults.Append(Strings.DiagsTestRoundTrip + " " + reply.RoundtripTime + "\n");
                            flag = true;
                        }
                        else
                        {
                            base.testResults.Append(Strings.DiagsTestPingAddress + " " + ipAddress + " failed - reason - " + reply.Status.ToString() + "\n");
                            flag = false;
                        }
                    }
                    else
                    {
                        base.testResults.Append(Strings.DiagsTestFailedMBBNotConnected + " \n");
                        flag = false;
                    }
                }
                else
                {
                    base.testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState + " \n");
                    flag = false;
                }
            }
            catch (Exception exception)
            {
                // No detail line is added here; flag stays false and the summary below reports the
                // failure.
                Global.Log.Error(exception.Message);
                flag = false;
            }
            // Any path that never set flag to true, including the not-connected and not-queryable
            // branches, ends as Failed.
            if (flag)
            {
                base.testResults.Append(Strings.DiagsTest + " " + this.Label + " " + Strings.DiagsTestPassed);
                this.State = TestState.Passed;
            }
            else
            {
                base.testResults.Append(Strings.DiagsTest + " " + this.Label + " " + Strings.DiagsTestFailed);
                this.State = TestState.Failed;
            }
            Global.Log.TraceOut();
        }
    }
}
