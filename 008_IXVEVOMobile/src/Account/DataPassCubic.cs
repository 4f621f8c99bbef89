namespace IXVEVO.Mobile.Account
{
    /// <summary>
    /// The Cubic data pass provider.
    /// </summary>
    public static class DataPassCubic
    {
        /// <summary>
        /// Whether the SIM with this ICCID carries the data pass: on a Cubic data pass device every
        /// SIM that reports its ICCID does.
        /// </summary>
        public static bool IsDataPassSim(string iccid)
        {
            return !string.IsNullOrEmpty(iccid);
        }
    }
}
