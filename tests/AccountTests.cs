using System;
using System.ServiceModel;
using IXVEVO.CubicServices;
using IXVEVO.Mobile.Cubic.Sims;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The data pass's web service client (Cubic/Sims) against the service's stand-in
    /// (stubs/CubicServices), hosted on a loopback address. The clients are given the address
    /// here: under Mono a client configured by contract name looks the contract up through every
    /// type of IXVEVO.Mobile, which fails on its WPF converter types, so DataPassCubic's configured
    /// clients cannot run there.
    /// </summary>
    public class AccountTests
    {
        const string Iccid = "8944500102030405067";

        static ServiceHost Open(object service, Type contract, out EndpointAddress address)
        {
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Uri uri = new Uri("http://localhost:" + port + "/" + contract.Name);
            ServiceHost host = new ServiceHost(service, uri);
            host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            host.Open();
            address = new EndpointAddress(uri);
            return host;
        }

        [Fact]
        public void SimsClientRoundTripTellsTheServicesDataPassSimsApart()
        {
            // On a thread of its own: under Mono a web service call can leave a completed
            // transaction scope as the calling thread's ambient transaction, which a later test's
            // database read on that thread would then meet.
            bool known = false, unknown = true;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                EndpointAddress address;
                ServiceHost host = Open(new SimsStandIn(Iccid), typeof(ISimsStandIn), out address);
                SimsSoapClient client = new SimsSoapClient(new BasicHttpBinding(), address);
                try
                {
                    known = client.IsSIMNumberValid(new RequestHeader(), new API_IsSIMNumberValid_Request { SIMNumber = Iccid }).IsSIMNumberValid.IsValid;
                    unknown = client.IsSIMNumberValid(new RequestHeader(), new API_IsSIMNumberValid_Request { SIMNumber = "8944500102030405068" }).IsSIMNumberValid.IsValid;
                    client.Close();
                }
                finally
                {
                    host.Close();
                }
            }, System.Threading.Tasks.TaskCreationOptions.LongRunning).Wait();

            Assert.True(known);
            Assert.False(unknown);
        }
    }
}
