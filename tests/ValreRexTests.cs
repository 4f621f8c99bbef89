using System;
using System.Diagnostics;
using Xunit;

namespace IXVEVO.Tests
{
    // Runs the built ValreRex.exe under Mono against the GWControl stand-in (stubs/GWControl), which
    // ValreRex.exe.config maps the library name to: a process of its own, as its users run it.
    public class ValreRexTests
    {
        static int RunValreRex(string failingEntryPoint, out string output)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(GWControl).Assembly.CodeBase).LocalPath + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            if (failingEntryPoint != null)
                start.EnvironmentVariables["GWCONTROL_FAIL"] = failingEntryPoint;
            using (Process process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void ActivationPollsUntilDoneAndExitsZero()
        {
            string output;
            Assert.Equal(0, RunValreRex(null, out output));
            Assert.Equal("..", output);
        }

        [Fact]
        public void FailedStartExitsOneWithItsMessage()
        {
            string output;
            Assert.Equal(1, RunValreRex("GWControlStartActivation", out output));
            Assert.Equal("GWControl.StartActivation() returned Failure" + Environment.NewLine, output);
        }
    }
}
