using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Runtime.InteropServices;

namespace IXVEVO.Mobile.Helper
{
    ///<summary>
    ///Helper class used to determine if a process is running and bring process to the front.
    ///</summary>
    public static class ProcessHelper
    {
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(System.IntPtr hwnd);

        [DllImport("user32.dll")]
        static extern bool ShowWindowAsync(System.IntPtr hwnd, int cmdShow);

        [DllImport("user32.dll")]
        static extern bool IsIconic(System.IntPtr hwnd);

        /// <summary>
        /// Standard Win32 show command that restores a minimized window to its previous size and
        /// position.
        /// </summary>
        private const int SW_RESTORE = 9;
        /// <summary>
        /// Stays null until InitializeSynchronizationContext runs. It must be called on the UI
        /// thread so the UiThread* methods can post back to it.
        /// </summary>
        private static System.Threading.SynchronizationContext sc = null;

        ///<summary>
        ///Determines if a process is running for the same user as the current process.
        ///</summary>
        ///<param name="processName">Name of process. Cannot be null or empty<param/>
        ///<returns>True if process is running, false otherwise.</returns>
        public static bool ProcessIsRunning(string processName)
        {
            bool isRunning = false;

            // Only processes in this session count, so the same program running for another
            // logged-on user is ignored.
            int currentSessionId = Process.GetCurrentProcess().SessionId;
            Process[] procs = Process.GetProcessesByName(processName);

            if (procs.Length > 0)
            {
                foreach (Process p in procs)
                {
                    try
                    {
                        // Reading SessionId can throw if the process exits after enumeration; such
                        // entries are skipped.
                        if (p.SessionId == currentSessionId)
                        {
                            isRunning = true;
                        }
                    }
                    catch (Exception)
                    { // Concurrency issue: The process might no longer be there
                    }
                }
            }

            return isRunning;
        }

        /// <summary>
        /// Gets the process that is running for the current session and is named after the value passed in
        /// </summary>
        /// <param name="processName">Name of the process to find</param>
        /// <returns></returns>
        public static Process GetProcess(string processName)
        {
            Process resulting = null;

            int currentSessionID = Process.GetCurrentProcess().SessionId;
            Process[] procs = Process.GetProcessesByName(processName);

            if (procs.Length > 0)
            {
                foreach (Process p in procs)
                {
                    try
                    {
                        if (p.SessionId == currentSessionID)
                        {
                            // Returns the first match in enumeration order, and that order is not
                            // defined. If several instances run in this session, any of them may
                            // come back.
                            resulting = p;
                            break;
                        }
                    }
                    catch (Exception)
                    { // Concurrency issue: The process might no longer be there
                    }
                }
            }

            return resulting;
        }

        /// <summary>
        /// Bring the process window to the front
        /// </summary>
        /// <param name="process"></param>
        public static void BringProcessWindowToForeground(Process process)
        {

            // A minimized window is restored first because bringing it to the foreground does not
            // un-minimize it.
            IntPtr handle = process.MainWindowHandle;
            if (IsIconic(handle))
            {
                ShowWindowAsync(handle, SW_RESTORE);
            }

            SetForegroundWindow(handle);
        }

        /// <summary>
        /// Static function to start an Activity on the previously initialized synchronization context
        /// </summary>
        /// <param name="state"></param>
        private static void WinFormsPost(Object state)
        {
            ThreadStart method = (ThreadStart)state;
            method();
        }

        /// <summary>
        /// Helper function to save off the current synchronization context for future use
        /// </summary>
        public static void InitializeSynchronizationContext()
        {
            sc = SynchronizationContext.Current;
        }

        /// <summary>
        /// Helper function for invoking an Activity both on an application thread and a UI thread.  If the application thread is
        /// called, the function will block until the Activity finishes
        /// </summary>
        /// <param name="method">The Activity to check for context</param>
        public static void UiThreadInvoke(ThreadStart method)
        {
            //check for WPF
            if (System.Windows.Application.Current != null)
            {
                if (System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    method();
                }
                else
                {
                    // Invoke blocks the calling thread until method has run on the WPF dispatcher
                    // thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(method);
                }
            }
            else if (sc != null)
            {
                //check for Windows Control
                if (sc == SynchronizationContext.Current)
                {
                    method();
                }
                else
                {
                    // Send blocks the calling thread until method has run on the saved context.
                    sc.Send(new SendOrPostCallback(WinFormsPost), method);
                }
            }
            else
            {
                //call the service dirrectly
                method();
            }
        }

        public static void UiThreadTryInvoke(ThreadStart method)
        {
            //check for WPF
            if (System.Windows.Application.Current != null)
            {
                if (System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    method();
                }
                else
                {
                    //BeginInvoke will not block but can throw exceptions if other thread gets aborted.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(method);
                }

            }
            else if (sc != null)
            {
                //check for Windows Control
                if (sc == SynchronizationContext.Current)
                {
                    method();
                }
                else
                {
                    //Post will also not block
                    sc.Post(new SendOrPostCallback(WinFormsPost), method);
                }
            }
            else
            {
                //call the service dirrectly
                method();
            }
        }

        /// <summary>
        /// Helper function for making a non-blocking call on a UI thread 
        /// </summary>
        /// <param name="method"></param>
        public static void UiThreadBeginInvoke(ThreadStart method)
        {
            //check for WPF
            if (System.Windows.Application.Current != null)
            {
                // Always queued, even when already on the dispatcher thread, so method never runs
                // inside this call.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(method);
            }
            else if (sc != null)
            {
                sc.Post(new SendOrPostCallback(WinFormsPost), method);
            }
            else
            {
                // With no UI context available, method runs on a new thread. Code that touches UI
                // objects must not rely on this path.
                Thread callThread = new Thread(method);
                callThread.Start();
            }
        }

        /// <summary>
        /// Attempts to kill a process by name.
        /// </summary>
        /// <param name="name">Name of the process to kill</param>
        /// <returns>True if process has been killed, false otherwise</returns>
        public static bool KillProcess(string name)
        {
            bool killed = false;

            try
            {
                // FindProcess does not filter by session, so this can target a same-named process
                // of another user.
                Process proc = FindProcess(name);

                if (proc != null)
                {
                    proc.Kill();
                    proc.WaitForExit();

                    // Success means no process with this name is listed any more. If another
                    // instance exists, the result is false.
                    killed = (FindProcess(name) == null);
                }
            }
            catch
            {
            }

            return killed;
        }

        /// <summary>
        /// Looks for a running process with the given name.
        /// </summary>
        /// <param name="name">Name of the process for look up.</param>
        /// <returns>If such process is found returns an instance of Process. Otherwise null is returned.</returns>
        public static Process FindProcess(string name)
        {
            Process resulting = null;

            try
            {
                // Any exception during lookup is swallowed and the method returns null, the same
                // as "not found".
                Process[] procList = Process.GetProcessesByName(name);

                foreach (Process proc in procList)
                {
                    resulting = proc;
                    break;
                }
            }
            catch
            {
            }

            return resulting;
        }
    }
}
