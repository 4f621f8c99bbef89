namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// One shared-network rule from a provider profile's overrides: on the network with this PLMN
    /// the operator is shown under OperatorName and the device does not count as roaming.
    /// </summary>
    internal class SharedNetworkRule
    {
        public SharedNetworkRule(string plmn, string operatorName)
        {
            Plmn = plmn;
            OperatorName = operatorName;
        }

        public string Plmn { get; private set; }

        public string OperatorName { get; private set; }
    }
}
