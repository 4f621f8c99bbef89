namespace IXVEVO.Mobile.AppUsage
{
    /// <summary>
    /// The program's usage attributes.
    /// </summary>
    public class OBRANOAppUsage
    {
        /// <summary>
        /// Values the usage attributes take.
        /// </summary>
        public static class AttributeValues
        {
            /// <summary>
            /// Written as F1KeyHelp once help was opened with the F1 key.
            /// </summary>
            public const int HelpConsultedSetValue = 1;
        }
    }
}
