using System;
using System.ServiceModel;
using IXVEVO.CubicServices;
using IXVEVO.Mobile.Account;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The Cubic data pass (Account/DataPassCubic) through the operator's web services: their
    /// stand-ins (stubs/CubicServices) are hosted here, on the loopback addresses that
    /// tests/App.config gives the services' contracts.
    /// </summary>
    public class AccountTests
    {
        const string Iccid = "8944500102030405067";

        static ServiceHost Open(object service, Type contract, string address)
        {
            ServiceHost host = new ServiceHost(service, new Uri(address));
            host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        [Fact]
        public void RegistrationTheBillingServiceRefusesLeavesTheSimUnregistered()
        {
            bool isRegistered;
            // No service answering: the state is unknown (the dialog offers to retry).
            Assert.False(DataPassCubic.IsRegistered(Iccid, out isRegistered));
            Assert.False(isRegistered);

            ServiceHost host = Open(new BillingStandIn(), typeof(IBillingStandIn), "http://localhost:47811/CubicBilling");
            try
            {
                Assert.True(DataPassCubic.IsRegistered(Iccid, out isRegistered));
                Assert.False(isRegistered);
                // Nor does it take the deactivation of a data pass it does not hold.
                Assert.False(DataPassCubic.UpdateAccount(Iccid, ActionCode.DeactivateDevice));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void SimsServiceRoundTripTellsItsDataPassSimsApart()
        {
            ServiceHost host = Open(new SimsStandIn(Iccid), typeof(ISimsStandIn), "http://localhost:47811/CubicSims");
            try
            {
                Assert.True(DataPassCubic.IsDataPassSim(Iccid));
                Assert.False(DataPassCubic.IsDataPassSim("8944500102030405068"));
            }
            finally
            {
                host.Close();
            }
        }
    }
}
