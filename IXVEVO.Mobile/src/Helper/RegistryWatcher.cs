/*
 * Watches a registry key and its subtree on a background thread and raises RegistryChanged each
 * time Windows reports a change. Start creates one event handle on first use and spawns the loop.
 * Each pass of Run opens the key, arms an asynchronous change notification that signals that
 * event, blocks until the event fires, raises RegistryChanged if still running, then closes the
 * key. Stop clears the running flag, signals the same event to release the wait, and joins the
 * thread, so Start and Stop can be paired repeatedly on one instance.
 */
using System;
using System.Threading;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.Helper
{
    public class RegistryWatcher
    {
        #region Member Fields
        private Thread   _watcherThread;
        private IntPtr   _eventHandler;
        private bool     _isRunning;
        private string   _registryKey       = string.Empty;
        private RegistryRoots _registryRoot = RegistryRoots.HKEY_LOCAL_MACHINE;
        #endregion

        #region Delegates
        public delegate void RegistryChangedEventHandler();
        #endregion

        #region Events
        /// <summary>
        /// Starting from an empty delegate lets Run invoke RegistryChanged without a null check.
        /// Handlers run on the watcher thread, not on the thread that called Start.
        /// </summary>
        public event RegistryChangedEventHandler RegistryChanged = delegate
        {
        };
        #endregion

        #region Constructors
        public RegistryWatcher(RegistryRoots registryRoot, string registryKey)
        {
            _registryRoot = registryRoot;
            _registryKey = registryKey;
        }
        #endregion

        #region Member Functions
        public void Start()
        {
            // Start and Stop both lock the instance, so concurrent calls cannot spawn two loops or
            // join twice. Run takes no lock, so Stop can hold the lock while joining without
            // deadlock.
            lock (this)
            {
                if (!_isRunning)
                {
                    // One auto-reset event, created unsignalled, serves every pass; Stop signals
                    // it to wake the wait.
                    if (_eventHandler == IntPtr.Zero)
                    {
                        _eventHandler = WindowsApi.CreateEvent(IntPtr.Zero, false, false, string.Empty);
                    }
                    _watcherThread = new Thread(Run);
                    _isRunning = true;
                    _watcherThread.IsBackground = true;
                    _watcherThread.Start();
                }
            }
        }

        private void Run()
        {
            while (_isRunning)
            {
                // The enum value is cast through uint and then int, so a value with the top bit
                // set wraps to a negative int instead of overflowing; IntPtr then holds it
                // sign-extended.
                IntPtr regroot = new IntPtr((int)(uint)_registryRoot);
                long ret;
                IntPtr hKey;
                ret = WindowsApi.RegOpenKeyEx(regroot, _registryKey, 0, 0x20019, out hKey);
    
                // ORs four notification flag bits, 0xF in total.
                int filter = 0x00000001 | 0x00000002 | 0x00000004 | 0x00000008;

                // watchSubtree true also reports changes in child keys. asynchronous true makes
                // the call return at once and signal _eventHandler on the next change, which is
                // why the wait follows. Each registration fires once, so every pass re-arms.
                ret = WindowsApi.RegNotifyChangeKeyValue(hKey, true, filter, _eventHandler, true);
                // uint.MaxValue makes the wait unbounded. A return of 0 means the event was
                // signalled, either by a registry change or by Stop.
                ret = WindowsApi.WaitForSingleObject(_eventHandler, uint.MaxValue);
                // After Stop the flag is false, so the wake-up that Stop causes does not raise
                // RegistryChanged.
                if (_isRunning && ret == 0)
                {
                    RegistryChanged();
                }
                
                WindowsApi.RegCloseKey(hKey);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                if (_isRunning)
                {
                    _isRunning = false;
                    WindowsApi.SetEvent(_eventHandler);
                    _watcherThread.Join();
                    // Clear any signal left unconsumed so the next Start does not wake at once.
                    WindowsApi.WaitForSingleObject(_eventHandler, 0);
                }
            }
        }
        #endregion
    }
}
