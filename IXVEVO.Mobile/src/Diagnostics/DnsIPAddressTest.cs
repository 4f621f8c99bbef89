/*
 * Checks mobile broadband connectivity by pinging the DNS servers of each adapter whose name
 * contains "Mobile Broadband", appending a readable trace to the inherited testResults buffer and
 * then setting State to Passed or Failed. Run calls the base Test.Run first. It then requires the
 * device to be queryable and connected before it touches any adapter. Any exception inside the
 * checks is logged and counts as a failure, and the closing verdict line is appended on every
 * path.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// Passes if one of the mobile broadband adapter's DNS servers answers a ping.
    /// </summary>
    public class DnsIPAddressTest : Test
    {
        public DnsIPAddressTest()
        {
        }

        public override string Label
        {
            get
            {
                return IXVEVO.Mobile.Resource.Properties.Strings.DnsIPAddressTest;
            }
        }

        /// <summary>
        /// The test also fails when no IPv4 adapter matches the name or a matching adapter lists no
        /// DNS servers; in that case only the final verdict line is written, with no reason line
        /// before it.
        /// </summary>
        public override void Run()
        {
            Global.Log.TraceIn();
            Boolean passed = false;

            base.Run();

            try
            {
                if (IXVEVO.Mobile.Helper.WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
                {
                    if (Devices.Wwan.Instance.State == Devices.DeviceState.Connected)
                    {
                        // One Ping instance is reused for every address sent below.
                        Ping ping = new Ping();

                        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                        {
                            if (nic.Supports(NetworkInterfaceComponent.IPv4))
                            {
                                // Adapters are picked by a substring of their display name, not by
                                // interface type, so more than one adapter can match and the
                                // servers of each are pinged.
                                if (nic.Name.Contains("Mobile Broadband"))
                                {
                                    nic.GetIPProperties();
                                    IPAddressCollection dnsAddressCollection = nic.GetIPProperties().DnsAddresses;
                                    if (dnsAddressCollection.Count > 0)
                                    {
                                        foreach (IPAddress dnsAddress in dnsAddressCollection)
                                        {
                                            testResults.Append(IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestPingAddress + " " + dnsAddress.ToString() + "\n");
                                            // Blocks for up to 5000 ms per server, so three
                                            // servers that all time out take about 15 seconds.
                                            // Ping.Send throws on some errors instead of returning
                                            // a status, and those exceptions land in the catch
                                            // below.
                                            PingReply pingReply = ping.Send(dnsAddress, 5000);
                                            if (pingReply.Status == IPStatus.Success)
                                            {
                                                testResults.Append((IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestRoundTrip + " " + pingReply.RoundtripTime + "\n"));
                                                // One answering server passes the test, whichever
                                                // others fail before or after it.
                                                passed = true;
                                            }
                                            else
                                            {
                                                testResults.Append((IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestPingAddress + " " + dnsAddress.ToString() + " failed - reason - " + pingReply.Status.ToString() + "\n"));
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        testResults.Append(IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestFailedMBBNotConnected + " \n");
                        passed = false;
                    }
                }
                else
                {
                    testResults.Append(IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestFailedMBBNotInCorrectState);
                    passed = false;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; no reason line is added to testResults, so
                // the user sees just the failed verdict.
                Global.Log.Error(ex.Message);
                passed = false;
            }

            if (passed)
            {
                testResults.Append((IXVEVO.Mobile.Resource.Properties.Strings.DiagsTest + " " + this.Label + " " + IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestPassed));
                this.State = Test.TestState.Passed;
            }
            else
            {
                testResults.Append((IXVEVO.Mobile.Resource.Properties.Strings.DiagsTest + " " + this.Label + " " + IXVEVO.Mobile.Resource.Properties.Strings.DiagsTestFailed));
                this.State = Test.TestState.Failed;
            }

            Global.Log.TraceOut();
        } // end Run

    } // end class DnsIPAddressTest
} // end namespace IXVEVO.Mobile.Diagnostics
