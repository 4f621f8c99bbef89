/*
 * Checks that the mobile broadband link can reach its gateway by pinging it, recording each step
 * in testResults and setting State to Passed or Failed. The WWAN device must be queryable and
 * connected before any network interface is examined; otherwise a matching failure text is
 * recorded. Only IPv4 interfaces whose name contains "Mobile Broadband" are used, and any
 * exception ends the test as failed with its message in both the log and the results.
 */
namespace IXVEVO.Mobile.Diagnostics
{
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.Resource.Properties;
    using System;
    using System.Net.NetworkInformation;

    public class GatewayIPAddressTest : Test
    {
        public GatewayIPAddressTest()
        {
        }

        public override string Label
        {
            get
            {
                return Strings.GatewayIPAddressTest;
            }
        }

        public override void Run()
        {
            Global.Log.TraceIn();
            // Starts false, so finding no matching interface or no gateway address yields a failed
            // result with only the final summary line.
            bool flag = false;
            base.Run();
            try
            {
                if (WwanHelper.CanQueryDevice(Wwan.Instance))
                {
                    if (Wwan.Instance.State == DeviceState.Connected)
                    {
                        // One Ping instance is reused across all matching interfaces.
                        Ping ping = new Ping();
                        // flag is overwritten for each matching interface, so with several such
                        // interfaces the last one that has a gateway decides the result.
                        foreach (NetworkInterface interface2 in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            if (interface2.Supports(NetworkInterfaceComponent.IPv4) && interface2.Name.Contains("Mobile Broadband"))
                            {
                                interface2.GetIPProperties();
                                GatewayIPAddressInformationCollection gatewayAddresses = interface2.GetIPProperties().GatewayAddresses;
                                if (gatewayAddresses.Count > 0)
                                {
                                    foreach (GatewayIPAddressInformation information in gatewayAddresses)
                                    {
                                        base.testResults.Append(Strings.DiagsTestPingAddress + " " + information.Address.ToString() + "\n");
                                        // Waits up to 0x1388 ms (5000) for a reply.
                                        PingReply reply = ping.Send(information.Address, 0x1388);
                                        if (reply.Status == IPStatus.Success)
                                        {
                                            base.testResults.Append(Strings.DiagsTestRoundTrip + " " + reply.RoundtripTime + "\n");
                                            flag = true;
                                            // Both outcomes break, so only the first gateway of an
                                            // interface is ever pinged.
                                            break;
                                        }
                                        base.testResults.Append(Strings.DiagsTestPingAddress + " " + information.Address.ToString() + "  " + Strings.DiagsTestFailed + " reason  " + reply.Status.ToString() + "\n");
                                        flag = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Queryable but not connected: the test fails without pinging anything.
                        base.testResults.Append(Strings.DiagsTestFailedMBBNotConnected + " \n");
                        flag = false;
                    }
                }
                else
                {
                    base.testResults.Append(Strings.DiagsTestFailedMBBNotInCorrectState);
                    flag = false;
                }
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
                base.testResults.Append(Strings.DiagsTest + " " + exception.Message);
                flag = false;
            }
            // The summary line is appended on every path, including after an exception.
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
