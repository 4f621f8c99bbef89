using System;
using System.ServiceModel;
using IXVEVO.CubicBilling;
using IXVEVO.Mobile.Cubic.Sims;
using IXVEVO.Mobile.DataPass.Cubic;
using Xunit;

namespace IXVEVO.Tests
{
    public class AccountTests
    {
        [Fact]
        public void BillingStandInScratch()
        {
            ServiceHost host = new ServiceHost(typeof(BillingStandIn), new Uri("http://localhost:47811/CubicBilling"));
            host.AddServiceEndpoint(typeof(IBillingStandIn), new BasicHttpBinding(), "");
            host.Open();
            try
            {
                bool isRegistered;
                Assert.True(DataPassCubic.IsRegistered("8901", out isRegistered));
                Assert.False(isRegistered);
            }
            finally
            {
                host.Close();
            }
        }

        [ServiceContract(Namespace = "http://api.maxroam.com", Name = "SimsSoap")]
        public interface ISimNumbers
        {
            [OperationContract(Action = "http://api.maxroam.com/IsSIMNumberValid", ReplyAction = "*"), XmlSerializerFormat(SupportFaults = true)]
            IsSIMNumberValidResponse IsSIMNumberValid(IsSIMNumberValidRequest request);
        }

        public class SimNumbers : ISimNumbers
        {
            public IsSIMNumberValidResponse IsSIMNumberValid(IsSIMNumberValidRequest request)
            {
                return new IsSIMNumberValidResponse { IsSIMNumberValidResult = new API_IsSIMNumberValid_Return { IsSIMNumberValid = new IsSIMNumberValid_Return { IsValid = request.oRequest.SIMNumber == "8944500102030405067" } } };
            }
        }

        [Fact]
        public void SimsScratch()
        {
            Uri address = new Uri("http://localhost:" + new Random().Next(40000, 60000) + "/Sims");
            ServiceHost host = new ServiceHost(typeof(SimNumbers), address);
            host.AddServiceEndpoint(typeof(ISimNumbers), new BasicHttpBinding(), "");
            host.Open();
            try
            {
                SimsSoapClient client = new SimsSoapClient(new BasicHttpBinding(), new EndpointAddress(address));
                Assert.True(client.IsSIMNumberValid(new RequestHeader(), new API_IsSIMNumberValid_Request { SIMNumber = "8944500102030405067" }).IsSIMNumberValid.IsValid);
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
