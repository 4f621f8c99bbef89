using System;
using System.Diagnostics;
using Xunit;

namespace IXVEVO.Tests
{
    // Runs the built ValreRex.exe under Mono against the GWControl stand-in (stubs/GWControl), which
    // ValreRex.exe.config maps the library name to. A process, since the test runner's shadow copy
    // of the exe has no stand-in beside it.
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
                process.WaitForExit();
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
