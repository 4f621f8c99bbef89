using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Shell;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using IXVEVO.Mobile.NamedPipes;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.JumpLists
{
    /// <summary>
    /// The program's taskbar jump list. Each task starts the program again with "-JumpList" and a
    /// command (e.g. "-PowerOn:Wlan"); that instance hands the command to the running one through
    /// the command pipe and exits. The tasks follow the devices' present state, as the pipe
    /// commands accept them.
    /// </summary>
    public static class JumpListManager
    {
        [DllImport("shell32.dll")]
        private static extern int SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string appId);

        /// <summary>
        /// Gives the process its taskbar identity, which the jump list belongs to.
        /// </summary>
        public static void SetAppUserModelId(string appId)
        {
            // Failures are only logged, so a missing or unbindable shell32 export does not stop
            // the caller.
            try
            {
                SetCurrentProcessExplicitAppUserModelID(appId);
            }
            catch (Exception ex)
            {
                Global.Log.Warning("SetAppUserModelId: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a fresh list on each call and keeps nothing from the previous list, so it shows
        /// device state only as of this call.
        /// </summary>
        public static void BuildJumpList()
        {
            // The jump list is attached to the WPF Application, so building and applying run
            // through the UI thread.
            ProcessHelper.UiThreadTryInvoke((ThreadStart)delegate()
            {
                var jumpList = new JumpList();
                // Tasks without a device have no category and appear in the shell's default Tasks
                // section.
                jumpList.JumpItems.Add(Task(Strings.JumpListOpenMainWindow, null, NamedPipe.Command.OpenMainWindow, null));
                if (Messages.Instance.IsSupported)
                {
                    jumpList.JumpItems.Add(Task(Strings.JumpListOpenMessageWindow, null, NamedPipe.Command.OpenMessages, null));
                }

                foreach (Device device in All.Instance.PresentDeviceList)
                {
                    // A disabled device gets no tasks at all, not even power.
                    if (!device.IsEnabled)
                    {
                        continue;
                    }

                    var powerDevice = device as PowerDevice;
                    if (powerDevice != null && powerDevice.IsPowerEnabled)
                    {
                        // Only the task that flips the current Power value is offered.
                        jumpList.JumpItems.Add(powerDevice.Power
                            ? Task(Strings.JumpListPowerOffDevice, device, NamedPipe.Command.PowerOff, device.Type)
                            : Task(Strings.JumpListPowerOnDevice, device, NamedPipe.Command.PowerOn, device.Type));
                    }

                    // Read once, so every comparison below sees the same state.
                    DeviceState state = device.State;
                    switch (device.Type)
                    {
                        case DeviceType.Wwan:
                        case DeviceType.Wlan:
                            // the states in which Wwan.Connect and Wlan.Connect act
                            if (state == (device.Type == DeviceType.Wwan ? DeviceState.Ready : DeviceState.Disconnected))
                            {
                                jumpList.JumpItems.Add(Task(Strings.JumpListConnectDevice, device, NamedPipe.Command.Connect, device.Type));
                            }
                            else if (state == DeviceState.IsConnected || state == DeviceState.IsConnecting)
                            {
                                jumpList.JumpItems.Add(Task(Strings.JumpListDisconnectDevice, device, NamedPipe.Command.Disconnect, device.Type));
                            }
                            break;

                        case DeviceType.HotSpot:
                            // Any other hotspot state, or an unsupported hotspot, adds no task.
                            if (Devices.HotSpot.Instance.IsSupported && state == DeviceState.HotSpotOff)
                            {
                                jumpList.JumpItems.Add(Task(Strings.JumpListStartDevice, device, NamedPipe.Command.StartHotSpot, device.Type));
                            }
                            else if (Devices.HotSpot.Instance.IsSupported && state == DeviceState.HotSpotOn)
                            {
                                jumpList.JumpItems.Add(Task(Strings.JumpListStopDevice, device, NamedPipe.Command.StopHotSpot, device.Type));
                            }
                            break;
                    }
                }

                Apply(jumpList);
            });
        }

        public static void ClearJumpList()
        {
            ProcessHelper.UiThreadTryInvoke((ThreadStart)delegate()
            {
                // Applying an empty list removes the tasks shown before.
                Apply(new JumpList());
            });
        }

        /// <summary>
        /// A task that runs "program -JumpList -command[:deviceType]"; a device's tasks are grouped
        /// under the device's name.
        /// </summary>
        private static JumpTask Task(string title, Device device, NamedPipe.Command command, DeviceType? deviceType)
        {
            string programPath = Assembly.GetEntryAssembly().Location;
            // Enum values are written by name, e.g. "-JumpList -Connect:Wwan". A null deviceType
            // drops the ":type" part, as in "-JumpList -OpenMainWindow".
            return new JumpTask
            {
                Title = title,
                CustomCategory = device == null ? null : device.Name,
                ApplicationPath = programPath,
                IconResourcePath = programPath,
                Arguments = "-" + NamedPipe.Command.JumpList + " -" + command + (deviceType == null ? String.Empty : ":" + deviceType)
            };
        }

        private static void Apply(JumpList jumpList)
        {
            // With no Application, nothing is applied and nothing is logged.
            if (Application.Current != null)
            {
                try
                {
                    // Setting attaches the list to the application, and Apply then hands it to the
                    // shell.
                    JumpList.SetJumpList(Application.Current, jumpList);
                    jumpList.Apply();
                }
                catch (Exception ex)
                {
                    Global.Log.Warning("Jump list: " + ex.Message);
                }
            }
        }
    }
}
