/*
 * Tests NamedPipe and OBRANOAppUsage with no window open. Two tests start a listener thread on a
 * fresh pipe name, send one command from the test thread as a second instance would, and wait for
 * the listener to hand back what it read. The other tests check that sending to a pipe nobody
 * listens on fails, and how command-line words map to commands and launch points.
 */
using System;
using System.IO;
using System.Threading;
using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile.NamedPipes;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The program's start (J5) below its windows: commands handed to the running instance through
    /// its pipe, the command names read from the command line, and the launch point.
    /// </summary>
    public class CybeVexTests
    {
        /// <summary>
        /// Setting the variable in the static constructor puts it in place before any test of this
        /// class runs.
        /// </summary>
        static CybeVexTests()
        {
            // The log file goes below %appdata%.
            Environment.SetEnvironmentVariable("appdata", Path.Combine(Path.GetTempPath(), "cybevex-tests"));
        }

        [Fact]
        public void CommandWithArgumentsReachesTheRunningInstance()
        {
            // A new GUID for each test keeps it from meeting another test's pipe or a real
            // instance's pipe.
            string pipeName = "CybeVexTests_" + Guid.NewGuid().ToString("N");
            var server = new NamedPipe(pipeName);
            NamedPipe.Command received = NamedPipe.Command.Invalid;
            string receivedArgs = "unset";
            // GetCommandFromClient blocks until a client sends, so it runs on its own thread while
            // the test thread plays the sender.
            var listener = new Thread(() => received = server.GetCommandFromClient(ref receivedArgs));
            listener.Start();

            Assert.True(NamedPipe.SendCommandToServer(pipeName, NamedPipe.Command.PowerOn, "Wlan"));
            // The 5000 ms limit keeps a lost message from hanging the run, and after a successful
            // Join the listener's writes to received and receivedArgs are visible here.
            Assert.True(listener.Join(5000));
            Assert.Equal(NamedPipe.Command.PowerOn, received);
            Assert.Equal("Wlan", receivedArgs);
        }

        [Fact]
        public void CommandWithoutArgumentsGivesNullArguments()
        {
            string pipeName = "CybeVexTests_" + Guid.NewGuid().ToString("N");
            var server = new NamedPipe(pipeName);
            NamedPipe.Command received = NamedPipe.Command.Invalid;
            // The variable starts non-null, so the null asserted below can only have come from
            // GetCommandFromClient writing its ref argument.
            string receivedArgs = "unset";
            var listener = new Thread(() => received = server.GetCommandFromClient(ref receivedArgs));
            listener.Start();

            // What a second instance sends to bring the running one's main window forward.
            Assert.True(NamedPipe.SendCommandToServer(pipeName, NamedPipe.Command.OpenMainWindow));
            Assert.True(listener.Join(5000));
            // The command goes out as OpenMainWindow, and the assertion expects the listener to
            // report it as OpenMain_old.
            Assert.Equal(NamedPipe.Command.OpenMain_old, received);
            Assert.Null(receivedArgs);
        }

        [Fact]
        public void NoRunningInstanceMeansNotSent()
        {
            // With no server on a brand-new pipe name, SendCommandToServer returns false instead
            // of throwing.
            Assert.False(NamedPipe.SendCommandToServer("CybeVexTests_" + Guid.NewGuid().ToString("N"), NamedPipe.Command.Exit));
        }

        [Fact]
        public void CommandNamesFromTheCommandLine()
        {
            // The second argument gates the match: when it is false, even a known name like
            // connect gives Unknown, while option words such as minimized, digit strings and null
            // also give Unknown.
            Assert.Equal(NamedPipe.Command.Connect, NamedPipe.StringToCommand("connect", true));
            Assert.Equal(NamedPipe.Command.Unknown, NamedPipe.StringToCommand("connect", false));
            Assert.Equal(NamedPipe.Command.Unknown, NamedPipe.StringToCommand("minimized", true));
            Assert.Equal(NamedPipe.Command.Unknown, NamedPipe.StringToCommand("3", true));
            Assert.Equal(NamedPipe.Command.Unknown, NamedPipe.StringToCommand(null, true));
        }

        [Fact]
        public void LaunchPointFromTheCommandLine()
        {
            var usage = new OBRANOAppUsage();
            // Several options are given, and JumpList is expected from /JUMPLIST even though
            // -StartMenu comes after it.
            usage.SetLaunchPoint(new[] { "CybeVex.exe", "-minimized", "/JUMPLIST", "-StartMenu" });
            Assert.Equal(OBRANOAppUsage.ApplicationLaunchPoint.JumpList, usage.AppLaunchPoint);

            usage = new OBRANOAppUsage();
            // An option with a colon and a value is expected to count as the ContextMenu launch
            // point, ahead of -Startup.
            usage.SetLaunchPoint(new[] { "-Startup", "-OpenMessagesContextMenu:12" });
            Assert.Equal(OBRANOAppUsage.ApplicationLaunchPoint.ContextMenu, usage.AppLaunchPoint);

            usage = new OBRANOAppUsage();
            // Only the program name, with no options, gives None.
            usage.SetLaunchPoint(new[] { "CybeVex.exe" });
            Assert.Equal(OBRANOAppUsage.ApplicationLaunchPoint.None, usage.AppLaunchPoint);
        }
    }
}
