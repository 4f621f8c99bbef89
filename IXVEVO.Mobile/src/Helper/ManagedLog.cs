using System.Diagnostics;
using System.IO;
using System.Reflection;
using IXVEVO.Mobile.Shared;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// class that implements the IXVEVO.Mobile.Shared.hpLog abstract class.
    /// </summary>
    public class ManagedLog : IXVEVO.Mobile.Shared.hpLog
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ManagedLog()
            : base()
        {
            // The comparison ignores case; any value other than the event log type, including an
            // unreadable policy, falls through to file logging.
            if (LoggingType.ToLowerInvariant().Equals(KnownLoggingType.EventLog.ToString().ToLowerInvariant()))
            {
                this.Listeners.Add(new LogListenerEvent(IXVEVO.Mobile.Shared.Level.Trace3, "caldeRix", "IXVEVO Connection Manager", "MinLogLevel", "MaxLogSize"));
            }
            else
            {
                this.Listeners.Add(new LogListenerFile(IXVEVO.Mobile.Shared.Level.Trace3, "IXVEVO Connection Manager", "MinLogLevel", "caldeRix.log", "MaxLogSize"));
            }
        }

        /// <summary>
        /// This allows us to use the policy class.
        /// </summary>
        /// <param name="policyName">name of the policy to read</param>
        /// <param name="policyValue">value of the policy, left unchanged if it cannot be read</param>
        /// <param name="policyType">type of the policy</param>
        private void GetProperty(string policyName, ref string policyValue, ref enPolicyType policyType)
        {
            // The policy type passed in is replaced by e_PT_Machine before every read.
            Policy policy = new Policy(IXVEVO.Mobile.Properties.Resources.Policies);
            policyType = enPolicyType.e_PT_Machine;

            try
            {
                // Read failures are swallowed, so policyValue keeps the caller's default.
                policy.GetProperty(policyName, ref policyValue, ref policyType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// the logging type as read from the policies
        /// </summary>
        private string LoggingType
        {
            get
            {
                // File is the default when the policy cannot be read.
                string value = KnownLoggingType.File.ToString();
                IXVEVO.Mobile.Shared.enPolicyType policyType = IXVEVO.Mobile.Shared.enPolicyType.e_PT_Machine;

                this.GetProperty("LoggingType", ref value, ref policyType);

                return value;
            }
        }
    }
}
