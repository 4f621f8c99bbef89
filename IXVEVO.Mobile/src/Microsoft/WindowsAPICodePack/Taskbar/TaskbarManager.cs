// The Windows API Code Pack's taskbar progress (the Code Pack is not served on NuGet here): the
// members the program's dialogs call, on the application's main window through the shell's
// ITaskbarList3.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// The numbers are passed unchanged to the shell's SetProgressState, so each must equal the
    /// matching shell progress flag value.
    /// </summary>
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 0x1,
        Normal = 0x2
    }

    public class TaskbarManager
    {
        /// <summary>
        /// Created when the class is first used; the COM object itself is only made on the first
        /// progress call.
        /// </summary>
        private static readonly TaskbarManager _instance = new TaskbarManager();
        private ITaskbarList3 _taskbarList;

        public static TaskbarManager Instance
        {
            get { return _instance; }
        }

        private ITaskbarList3 TaskbarList
        {
            get
            {
                // Created and initialised once, on first use; HrInit must run before any other
                // ITaskbarList3 call.
                if (_taskbarList == null)
                {
                    _taskbarList = (ITaskbarList3)new CTaskbarList();
                    _taskbarList.HrInit();
                }
                return _taskbarList;
            }
        }

        public void SetProgressState(TaskbarProgressBarState state)
        {
            // The main window handle is looked up on every call, so the state goes to whichever
            // window is the process's main window at that time.
            TaskbarList.SetProgressState(Process.GetCurrentProcess().MainWindowHandle, state);
        }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
            // The shell fills the bar by completed over total; for example, 30 and 120 fill a
            // quarter of it.
            TaskbarList.SetProgressValue(Process.GetCurrentProcess().MainWindowHandle, (ulong)currentValue, (ulong)maximumValue);
        }

        [ComImport, Guid("56FDF344-FD6D-11d0-958A-006097C9A090"), ClassInterface(ClassInterfaceType.None)]
        private class CTaskbarList
        {
        }

        /// <summary>
        /// The methods must stay in the shell's vtable order, so AddTab to MarkFullscreenWindow are
        /// declared only to hold their slots ahead of the two progress methods.
        /// </summary>
        [ComImport, Guid("ea1afb91-9e28-4b86-90e9-9e9f8a5eefaf"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ITaskbarList3
        {
            void HrInit();
            void AddTab(IntPtr hwnd);
            void DeleteTab(IntPtr hwnd);
            void ActivateTab(IntPtr hwnd);
            void SetActiveAlt(IntPtr hwnd);
            void MarkFullscreenWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.Bool)] bool fullscreen);
            void SetProgressValue(IntPtr hwnd, ulong completed, ulong total);
            void SetProgressState(IntPtr hwnd, TaskbarProgressBarState state);
        }
    }
}
