using System;

namespace CybeVex
{
    /// <summary>
    /// Records an exception that nothing caught before the program ends.
    /// </summary>
    internal static class CrashNet
    {
        /// <summary>
        /// Writes the exception with its inner exceptions and stack to the program's log.
        /// </summary>
        public static void LogUnhandledError(Exception ex)
        {
            Global.Log.Error("Unhandled exception: {0}", ex);
        }
    }
}
