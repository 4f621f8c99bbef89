namespace CybeVex
{
    /// <summary>
    /// Provider names as the mobile broadband device reports them, which the carrier dialogs
    /// (##RTN, ##DATA) check.
    /// </summary>
    internal static class Constants
    {
        public const string VzwName = "Verizon Wireless";
        public const string SprintName = "Sprint";
    }
}
