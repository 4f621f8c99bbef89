using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace IXVEVO.Mobile.NamedPipes
{
    /// <summary>
    /// Command channel of the Connection Manager: a running instance waits on its pipe for
    /// commands, and a second instance (or the service) sends them. A command travels as one line
    /// holding its name and one line holding its arguments (empty for none); the server answers
    /// with an Ack line.
    /// </summary>
    public class NamedPipe
    {
        public enum Command : uint
        {
            Invalid = 0,
            Ack,
            Unknown,
            Exit,
            Startup,
            JumpList,
            StartMenu,
            OpenMain,
            OpenMain_old,
            // Sent to bring the running instance's main window forward; the receiver opens it
            // under OpenMain_old, so both names are one command.
            OpenMainWindow = OpenMain_old,
            OpenMessages,
            OpenMessagesAutomation,
            OpenMessagesContextMenu,
            OpenMessagesAndSelectSentMessage,
            OpenMessagesAndSelectReceivedMessage,
            OpenMobileConnectReminder,
            PowerOn,
            PowerOff,
            Connect,
            Disconnect,
            StartHotSpot,
            StopHotSpot,
            Shutdown,
            ShowMobileConnectIntroduction,
            ShowMobileConnectReminder,
            ShowUnableToActivateMobileConnect,
            ShowMobileConnectActivation,
        }

        /// <summary>
        /// How long a sender waits for the server's pipe.
        /// </summary>
        private const int _connectTimeout = 2000;

        private readonly string _pipeName;

        public NamedPipe(string pipeName)
        {
            _pipeName = pipeName;
        }

        /// <summary>
        /// Maps a command name (as given on the command line, without its - or / prefix) to its
        /// command; a name that is no command gives Unknown.
        /// </summary>
        public static Command StringToCommand(string commandText, bool ignoreCase)
        {
            Command command = Command.Unknown;
            if (!String.IsNullOrEmpty(commandText))
            {
                foreach (string name in Enum.GetNames(typeof(Command)))
                {
                    if (String.Compare(name, commandText.Trim(), ignoreCase) == 0)
                    {
                        command = (Command)Enum.Parse(typeof(Command), name);
                        break;
                    }
                }
            }
            return command;
        }

        /// <summary>
        /// Waits for one client and returns its command; args gets its arguments, or null when it
        /// sent none. A client that breaks off gives Invalid.
        /// </summary>
        public Command GetCommandFromClient(ref string args)
        {
            Command command = Command.Invalid;
            args = null;
            try
            {
                using (var server = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1))
                {
                    server.WaitForConnection();
                    var reader = new StreamReader(server, Encoding.UTF8);
                    var writer = new StreamWriter(server, new UTF8Encoding(false));
                    string commandText = reader.ReadLine();
                    string argsText = reader.ReadLine();
                    if (commandText != null)
                    {
                        command = StringToCommand(commandText, false);
                        args = String.IsNullOrEmpty(argsText) ? null : argsText;
                    }
                    writer.WriteLine(Command.Ack.ToString());
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("NamedPipe {0}: {1}", _pipeName, ex.Message);
                command = Command.Invalid;
            }
            return command;
        }

        public static bool SendCommandToServer(string pipeName, Command command)
        {
            return SendCommandToServer(pipeName, command, null);
        }

        /// <summary>
        /// Sends one command with its arguments (null for none); true when the server answered
        /// with Ack.
        /// </summary>
        public static bool SendCommandToServer(string pipeName, Command command, string args)
        {
            bool acknowledged = false;
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                {
                    client.Connect(_connectTimeout);
                    var writer = new StreamWriter(client, new UTF8Encoding(false));
                    var reader = new StreamReader(client, Encoding.UTF8);
                    writer.WriteLine(command.ToString());
                    writer.WriteLine(args ?? String.Empty);
                    writer.Flush();
                    acknowledged = StringToCommand(reader.ReadLine(), false) == Command.Ack;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error("NamedPipe {0}: sending {1} failed: {2}", pipeName, command, ex.Message);
            }
            return acknowledged;
        }
    }
}
