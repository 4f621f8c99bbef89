namespace IXVEVO.Mobile.Properties
{
    /// <summary>
    /// The assembly's own resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The registry key of the product's policies, below Software\Policies (machine) and
        /// Software (user).
        /// </summary>
        internal static string Policies
        {
            get { return @"IXVEVO\IXVEVO Connection Manager"; }
        }
    }
}
