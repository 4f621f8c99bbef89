// Stand-in for the support framework's reporting class (another product, not to be had here):
// only the members OBRANOCustomerFeedBack.AppUsage reaches by reflection on the program's path and
// in its opt-in check (popCIP, sendReport and ApplicationData, reached only by AppUsage methods
// nothing calls, are left out). The installed state (version, opt-in) is read from
// SupportFramework.ini in the folder this assembly is loaded from, and each customer-feedback
// request is appended to CustomerFeedback.log in that folder.
using System;
using System.IO;
using System.Reflection;

[assembly: AssemblyVersion("1.0.0.0")]

namespace IXVEVO.SupportFramework.HPSFReporting
{
    public class Reporting
    {
        private static string Folder
        {
            get { return Path.GetDirectoryName(typeof(Reporting).Assembly.Location); }
        }

        private static string Setting(string name)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(Folder, "SupportFramework.ini")))
            {
                if (line.StartsWith(name + "="))
                {
                    return line.Substring(name.Length + 1).Trim();
                }
            }
            return null;
        }

        public Version getHPSFVersion()
        {
            return new Version(Setting("Version"));
        }

        public int getCIP()
        {
            return int.Parse(Setting("CIP"));
        }

        public void sendCustomerFeedback(int template, string name, int context)
        {
            File.AppendAllText(Path.Combine(Folder, "CustomerFeedback.log"),
                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "|template=" + template + "|name=" + name + "|context=" + context + Environment.NewLine);
        }
    }
}
