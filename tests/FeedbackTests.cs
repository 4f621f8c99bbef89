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
        static string Arrange(string frameworkVersion)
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
            return folder;
        }

        static void Run(string folder, out bool installed, out bool sent)
        {
            AppDomain domain = AppDomain.CreateDomain("FeedbackTests", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                domain.DoCallBack(SendFeedback);
                installed = (bool)domain.GetData("installed");
                sent = (bool)domain.GetData("sent");
            }
            finally
            {
                AppDomain.Unload(domain);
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
            string folder = Arrange(null);
            try
            {
                bool installed, sent;
                Run(folder, out installed, out sent);
                Assert.False(installed);
                Assert.False(sent);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FrameworkBelowVersion1_1IsNotInstalledAndGetsNoRequest()
        {
            string folder = Arrange("1.0.9");
            try
            {
                bool installed, sent;
                Run(folder, out installed, out sent);
                Assert.False(installed);
                Assert.False(sent);
                Assert.False(File.Exists(Path.Combine(folder, "CustomerFeedback.log")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FrameworkAtVersion1_1GetsTheFeedbackRequest()
        {
            string folder = Arrange("1.1");
            try
            {
                bool installed, sent;
                Run(folder, out installed, out sent);
                Assert.True(installed);
                Assert.True(sent);
                Assert.EndsWith("|template=3|name=CybeVex|context=0", File.ReadAllText(Path.Combine(folder, "CustomerFeedback.log")).TrimEnd());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
