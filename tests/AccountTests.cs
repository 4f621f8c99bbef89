using System;
using System.ServiceModel;
using IXVEVO.CubicServices;
using IXVEVO.Mobile.Cubic.Billing;
using IXVEVO.Mobile.Cubic.Sims;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The data pass's web service clients (Cubic/) against the services' stand-ins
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
            Uri uri = new Uri("http://localhost:" + new Random().Next(40000, 60000) + "/" + contract.Name);
            ServiceHost host = new ServiceHost(service, uri);
            host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            host.Open();
            address = new EndpointAddress(uri);
            return host;
        }

        [Fact]
        public void RegistrationTheBillingServiceRefusesLeavesTheSimUnregistered()
        {
            EndpointAddress address;
            ServiceHost host = Open(new BillingStandIn(), typeof(IBillingStandIn), out address);
            ChannelFactory<BillingSoap> factory = new ChannelFactory<BillingSoap>(new BasicHttpBinding(), address);
            try
            {
                BillingSoap billing = factory.CreateChannel();
                Assert.False(billing.IsRegistered(new IsRegisteredRequest { IccId = Iccid }).IsRegistered);
                // Nor does it take the deactivation of a data pass it does not hold.
                Assert.False(billing.UnregisterPackage(new UnregisterPackageRequest { IccId = Iccid }).Success);
                factory.Close();
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void SimsClientRoundTripTellsTheServicesDataPassSimsApart()
        {
            EndpointAddress address;
            ServiceHost host = Open(new SimsStandIn(Iccid), typeof(ISimsStandIn), out address);
            SimsSoapClient client = new SimsSoapClient(new BasicHttpBinding(), address);
            try
            {
                Assert.True(client.IsSIMNumberValid(new RequestHeader(), new API_IsSIMNumberValid_Request { SIMNumber = Iccid }).IsSIMNumberValid.IsValid);
                Assert.False(client.IsSIMNumberValid(new RequestHeader(), new API_IsSIMNumberValid_Request { SIMNumber = "8944500102030405068" }).IsSIMNumberValid.IsValid);
                client.Close();
            }
            finally
            {
                host.Close();
            }
        }
    }
}
