/*
 * Reads the call stack to report whether the calling method's runtime name differs from the name
 * it passes in.
 */
using System.Diagnostics;
using System.Reflection;

namespace IXVEVO.Mobile.Helper
{
    public static class ObfuscationHelper
    {
        public static bool ThisMethodHasBeenObfuscated(string methodName)
        {
            StackTrace stkTrace = new StackTrace();
            // Frame 0 is this method itself, so frame 1 is its direct caller.
            StackFrame sf = stkTrace.GetFrame(1);
            MethodBase methodBase = sf.GetMethod() as MethodBase;

            // The != comparison is ordinal and case-sensitive, so a case-only difference also
            // returns true.
            return methodBase.Name != methodName;
        }
    }
}
