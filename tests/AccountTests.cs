using System;
using System.ServiceModel;
using IXVEVO.CubicServices;
using IXVEVO.Mobile.Account;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The Cubic data pass (Account/DataPassCubic) through the operator's web services: their
    /// stand-ins (stubs/CubicServices) are hosted on the loopback addresses that tests/App.config
    /// gives the services' contracts. Each case runs in an AppDomain of its own: under Mono the
    /// configuration reads as empty once Entity Framework has run in a domain, as other tests' APN
    /// database queries do. The domains stay loaded: unloading one that ran a service host can
    /// crash Mono.
    /// </summary>
    public class AccountTests
    {
        const string Iccid = "8944500102030405067";

        static AppDomain Run(CrossAppDomainDelegate steps)
        {
            AppDomain domain = AppDomain.CreateDomain("AccountTests", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(steps);
            return domain;
        }

        static ServiceHost Open(object service, Type contract, string address)
        {
            ServiceHost host = new ServiceHost(service, new Uri(address));
            host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        // Runs in its own AppDomain: the registration check with no service, then with the Billing
        // service's stand-in, and the deactivation the stand-in is asked for.
        static void CheckRegistration()
        {
            bool isRegistered;
            AppDomain.CurrentDomain.SetData("answeredWithoutService", DataPassCubic.IsRegistered(Iccid, out isRegistered));
            AppDomain.CurrentDomain.SetData("registeredWithoutService", isRegistered);

            ServiceHost host = Open(new BillingStandIn(), typeof(IBillingStandIn), "http://localhost:47811/CubicBilling");
            try
            {
                AppDomain.CurrentDomain.SetData("answered", DataPassCubic.IsRegistered(Iccid, out isRegistered));
                AppDomain.CurrentDomain.SetData("registered", isRegistered);
                AppDomain.CurrentDomain.SetData("deactivated", DataPassCubic.UpdateAccount(Iccid, ActionCode.DeactivateDevice));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void RegistrationTheBillingServiceRefusesLeavesTheSimUnregistered()
        {
            AppDomain domain = Run(CheckRegistration);
            // No service answering: the state is unknown (the dialog offers to retry).
            Assert.False((bool)domain.GetData("answeredWithoutService"));
            Assert.False((bool)domain.GetData("registeredWithoutService"));
            Assert.True((bool)domain.GetData("answered"));
            Assert.False((bool)domain.GetData("registered"));
            // Nor does it take the deactivation of a data pass it does not hold.
            Assert.False((bool)domain.GetData("deactivated"));
        }

        // Runs in its own AppDomain: the Sims service's stand-in knows one data pass SIM.
        static void CheckSims()
        {
            ServiceHost host = Open(new SimsStandIn(Iccid), typeof(ISimsStandIn), "http://localhost:47812/CubicSims");
            try
            {
                AppDomain.CurrentDomain.SetData("known", DataPassCubic.IsDataPassSim(Iccid));
                AppDomain.CurrentDomain.SetData("other", DataPassCubic.IsDataPassSim("8944500102030405068"));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void SimsServiceRoundTripTellsItsDataPassSimsApart()
        {
            AppDomain domain = Run(CheckSims);
            Assert.True((bool)domain.GetData("known"));
            Assert.False((bool)domain.GetData("other"));
        }
    }
}
