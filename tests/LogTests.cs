/*
 * Checks which entries hpLog hands to each file listener: %appdata% points at a new temporary
 * folder, one hpLog gets two LogListenerFile listeners at different levels, logs one entry at each
 * of three levels, and then both files under hpqlog are read back. The earlier %appdata% is
 * restored and the folder deleted even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using IXVEVO.Mobile.Shared;
using Xunit;

namespace IXVEVO.Tests
{
    public class LogTests
    {
        [Fact]
        public void ListenerTakesEntriesAtOrBelowItsLevel()
        {
            // LogListenerFile writes below %appdata%\hpqlog.
            string appData = Path.Combine(Path.GetTempPath(), "log-tests-" + Guid.NewGuid().ToString("N"));
            string oldAppData = Environment.GetEnvironmentVariable("appdata");
            Environment.SetEnvironmentVariable("appdata", appData);
            try
            {
                hpLog log = new hpLog();
                log.Listeners.Add(new LogListenerFile(Level.Information, "Log Tests", "MinLogLevel", "information.log"));
                log.Listeners.Add(new LogListenerFile(Level.Error, "Log Tests", "MinLogLevel", "error.log"));

                log.Verbose("v {0}", 1);
                log.Information("i");
                log.Error("e");

                string[] information = File.ReadAllLines(Path.Combine(appData, "hpqlog", "information.log"));
                // Each line is cut after its second '|', so the leading fields drop out and only
                // level, caller and text are compared.
                Assert.Equal(new[] { "Verbose    |LogTests.ListenerTakesEntriesAtOrBelowItsLevel|v 1", "Information|LogTests.ListenerTakesEntriesAtOrBelowItsLevel|i" },
                    information.Select(line => line.Substring(line.IndexOf('|', line.IndexOf('|') + 1) + 1)));
                Assert.Equal(3, File.ReadAllLines(Path.Combine(appData, "hpqlog", "error.log")).Length);
            }
            finally
            {
                // Restored because %appdata% is process-wide and other tests read it.
                Environment.SetEnvironmentVariable("appdata", oldAppData);
                if (Directory.Exists(appData))
                {
                    Directory.Delete(appData, true);
                }
            }
        }
    }
}
