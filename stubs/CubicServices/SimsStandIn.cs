// Stand-in for the operator's Sims web service (an outside service, not to be had here): only the
// operation IXVEVO.Mobile's data pass calls (IsSIMNumberValid), with the action and messages of
// its SimsSoap contract. It knows the data pass SIMs it was given, by ICCID; by default none.
using System;
using System.ServiceModel;
using IXVEVO.Mobile.Cubic.Sims;

namespace IXVEVO.CubicServices
{
    [ServiceContract(Namespace = "http://api.maxroam.com", Name = "SimsSoap")]
    public interface ISimsStandIn
    {
        [XmlSerializerFormat(SupportFaults = true), OperationContract(Action = "http://api.maxroam.com/IsSIMNumberValid", ReplyAction = "*")]
        IsSIMNumberValidResponse IsSIMNumberValid(IsSIMNumberValidRequest request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SimsStandIn : ISimsStandIn
    {
        private readonly string[] _dataPassSims;

        public SimsStandIn(params string[] dataPassSims)
        {
            _dataPassSims = dataPassSims;
        }

        public IsSIMNumberValidResponse IsSIMNumberValid(IsSIMNumberValidRequest request)
        {
            bool isValid = request.oRequest != null && Array.IndexOf(_dataPassSims, request.oRequest.SIMNumber) >= 0;
            return new IsSIMNumberValidResponse
            {
                IsSIMNumberValidResult = new API_IsSIMNumberValid_Return { IsSIMNumberValid = new IsSIMNumberValid_Return { IsValid = isValid } }
            };
        }
    }
}
