using System;
using System.Collections.Generic;
using IXVEVO.Mobile.Shared;
using Xunit;

namespace IXVEVO.Tests
{
    public class LogTests
    {
        class Recorder : LogListener
        {
            public List<string> Lines = new List<string>();
            public Recorder(Level logLevel) { level = logLevel; }
            public override void WriteLine(Level severity, DateTime timeStamp, int threadId, string caller, string value)
            {
                Lines.Add(severity + "|" + caller + "|" + value);
            }
        }

        [Fact]
        public void ListenerTakesEntriesAtOrBelowItsLevel()
        {
            hpLog log = new hpLog();
            Recorder information = new Recorder(Level.Information);
            Recorder error = new Recorder(Level.Error);
            log.Listeners.Add(information);
            log.Listeners.Add(error);

            log.Verbose("v {0}", 1);
            log.Information("i");
            log.Error("e");

            Assert.Equal(new[] { "Verbose|LogTests.ListenerTakesEntriesAtOrBelowItsLevel|v 1", "Information|LogTests.ListenerTakesEntriesAtOrBelowItsLevel|i" }, information.Lines);
            Assert.Equal(3, error.Lines.Count);
        }
    }
}
