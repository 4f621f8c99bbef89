using System;
using System.IO;
using OBRANOCustomerFeedBack;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// AppUsage keeps the framework assembly it loaded in a static field, so each case runs it in a
    /// new AppDomain whose folder, a new temporary one, holds the program and, where the framework is
    /// to be present, the stand-in with its state file at the given version.
    /// </summary>
    public class FeedbackTests
    {
        // Runs the program in its new folder and removes the folder; gives the stand-in's
        // CustomerFeedback.log, or null where none was written.
        static string Run(string frameworkVersion, out bool installed, out bool sent)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.Combine(Path.GetTempPath(), "FeedbackTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(bin, "OBRANOCustomerFeedBack.exe"), Path.Combine(folder, "OBRANOCustomerFeedBack.exe"));
            File.Copy(Path.Combine(bin, "IXVEVO.Tests.dll"), Path.Combine(folder, "IXVEVO.Tests.dll"));
            if (frameworkVersion != null)
            {
                File.Copy(Path.Combine(bin, "IXVEVO.SupportFramework.dll"), Path.Combine(folder, "IXVEVO.SupportFramework.dll"));
                File.WriteAllText(Path.Combine(folder, "SupportFramework.ini"), "Version=" + frameworkVersion + "\nCIP=1\n");
            }
            AppDomain domain = AppDomain.CreateDomain("FeedbackTests", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                domain.DoCallBack(SendFeedback);
                installed = (bool)domain.GetData("installed");
                sent = (bool)domain.GetData("sent");
                string log = Path.Combine(folder, "CustomerFeedback.log");
                return File.Exists(log) ? File.ReadAllText(log) : null;
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }

        // Runs in the new AppDomain: what Program.Main does, with both answers kept.
        static void SendFeedback()
        {
            AppDomain.CurrentDomain.SetData("installed", AppUsage.IsHPSFInstalled);
            AppDomain.CurrentDomain.SetData("sent", new AppUsage().MADSendCustomerFeedback(3, "CybeVex", 0));
        }

        [Fact]
        public void FrameworkMissingIsNotInstalledAndSendsNothing()
        {
            bool installed, sent;
            Run(null, out installed, out sent);
            Assert.False(installed);
            Assert.False(sent);
        }

        [Fact]
        public void FrameworkBelowVersion1_1IsNotInstalledAndGetsNoRequest()
        {
            bool installed, sent;
            Assert.Null(Run("1.0.9", out installed, out sent));
            Assert.False(installed);
            Assert.False(sent);
        }

        [Fact]
        public void FrameworkAtVersion1_1GetsTheFeedbackRequest()
        {
            bool installed, sent;
            string log = Run("1.1", out installed, out sent);
            Assert.True(installed);
            Assert.True(sent);
            Assert.EndsWith("|template=3|name=CybeVex|context=0", log.TrimEnd());
        }
    }
}
