/*
 * Code-behind for the help-and-support page. A Help button opens the application help. Two further
 * buttons reach an external support framework: one shows its CIP prompt and one sends customer
 * feedback. Each framework button tries routes in a fixed order, and logs only when no route is
 * available. The install path, the pop-up executable path and the loaded assembly are each looked
 * up lazily at most once, and the result is cached even when it is null. The window is disabled
 * while the external process or a queued wrapper call runs, and is re-enabled when that finishes.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Reflection;
using IXVEVO.Mobile;

namespace CybeVex.Help
{
    /// <summary>
    /// Interaction logic for HelpHelpAndSupportPage.xaml
    /// </summary>
    public partial class HelpHelpAndSupportPage : Page
    {
        /// <summary>
        /// Application name, template (3) and context (0) are passed unchanged as the three
        /// arguments of both customer-feedback routes.
        /// </summary>
        const string m_AppName = "CybeVex";
        const int m_template = 0x3;
        const int m_Context = 0x0;

        /// <summary>
        /// Partial assembly name, used by HpsfAssembly only when loading by the fully qualified
        /// name in _HPSFAssemblyInfo7 leaves no assembly.
        /// </summary>
        const string _HPSFAssemblyInfoAny = "HP.SupportFramework";
        const string _HPSFAssemblyInfo7 = "HP.SupportFramework, Version=7.0.0.1, Culture=neutral, PublicKeyToken=d4a591153760ff28, processorArchitecture=MSIL";

        /// <summary>
        /// Type and method names resolved by reflection on the loaded assembly; a name that does
        /// not match makes CreateInstance or GetMethod return null.
        /// </summary>
        const string _HPSFReportingObject = "HP.SupportFramework.HPSFReporting.Reporting";
        const string _sendCustomerFeedback = "sendCustomerFeedback";
        const string _popCIP = "popCIP";
        /// <summary>
        /// Second int argument of the reflected popCIP(int, int) call; the first argument is always
        /// 0.
        /// </summary>
        const int _BNBTemplete = 0x2;

        /// <summary>
        /// Each lazily computed value is paired with a volatile Tried flag, so the lookup runs at
        /// most once and a null result is cached instead of retried on every access.
        /// </summary>
        string _hpsfPath;
        volatile bool _hpsfPathTried;

        string _hpsfPopCipFileName;
        volatile bool _hpsfPopCipFileNameTried;

        /// <summary>
        /// Non-null while a process started by RunHpsfPopCipExe is being tracked; HpsfPopCipExited
        /// clears it, which lets a later click start another.
        /// </summary>
        Process _hpsfPopCipProcess;

        Assembly _hpsfAssembly;
        volatile bool _hpsfAssemblyTried;

        public HelpHelpAndSupportPage()
        {
            this.InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }

        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            // Topic "0" applies only while this Help command executes; afterwards the page's own
            // topic "400" is restored, so later help requests from this page resolve to it.
            IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "0";
            Global.AppUsage.HelpConsulted = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.HelpConsultedStandard;

            ApplicationCommands.Help.Execute(true, this);

            IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "400"; // Help and support page
        }

        private void buttonCIP_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            try
            {
                // Routes are tried in order and the first available one wins: the external pop-up
                // executable, then the OBRANOAppUsage wrapper, then a reflected call into the
                // loaded framework assembly.
                if (HpsfPopCipFileName != null)
                {
                    RunHpsfPopCipExe(0);
                }
                else if (IXVEVO.Mobile.AppUsage.OBRANOAppUsage.IsHPSFInstalled)
                {
                    // BeginInvoke only queues the call, so the next line disables the window
                    // before MADPopCIP runs; the queued delegate re-enables the window once
                    // MADPopCIP returns.
                    Dispatcher.BeginInvoke(new ThreadStart(() => { Global.AppUsage.MADPopCIP(0); Window.GetWindow(this).IsEnabled = true; }));
                    Window.GetWindow(this).IsEnabled = false;
                }
                else if (null != HpsfAssembly)
                {
                    // This route does not disable the window. If GetMethod finds no popCIP(int,
                    // int), methodInfo is null and Invoke throws; the catch below then logs the
                    // message.
                    object o = HpsfAssembly.CreateInstance(_HPSFReportingObject);

                    if (null != o)
                    {
                        Type t = o.GetType();
                        Type[] argumentTypes = { typeof(int), typeof(int) };
                        MethodInfo methodInfo = t.GetMethod(_popCIP, argumentTypes);
                        object[] arguments = { 0, _BNBTemplete };
                        methodInfo.Invoke(o, arguments);
                    }
                }
                else
                {
                    Global.Log.Information("HPSF is not Installed");
                }
            }
            catch (Exception ex)
            {
                // Failures on every route are logged by message only and are not rethrown or shown
                // to the user.
                string strEx = ex.Message;
                Global.Log.Error(strEx);
            }

            Global.Log.TraceOut();
        }

        private void buttonCustomerFeedback_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            try
            {
                // Unlike the CIP button, this handler has no executable route: the wrapper is
                // preferred, then the reflected SendCustomerFeedback.
                if (IXVEVO.Mobile.AppUsage.OBRANOAppUsage.IsHPSFInstalled)
                {
                    Dispatcher.BeginInvoke(new ThreadStart(() => { Global.AppUsage.MADSendCustomerFeedback(m_template, m_AppName, m_Context); Window.GetWindow(this).IsEnabled = true; }));
                    Window.GetWindow(this).IsEnabled = false;
                }
                else if (null != HpsfAssembly)
                {
                    // The window is disabled before queuing here and after queuing in the branch
                    // above, but both behave the same: this handler finishes on the UI thread
                    // before the queued delegate can run.
                    Window.GetWindow(this).IsEnabled = false;

                    Dispatcher.BeginInvoke(new ThreadStart(() => { SendCustomerFeedback(m_template, m_AppName, m_Context); Window.GetWindow(this).IsEnabled = true; }));
                }
                else
                {
                    Global.Log.Information("HPSF is not Installed");
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                Global.Log.Error(strEx);
            }

            Global.Log.TraceOut();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads this page's own IsHPSFInstalled property, which is separate from the
            // OBRANOAppUsage.IsHPSFInstalled checked by the button handlers.
            if (!this.IsHPSFInstalled)
            {
                CIPPanel.Visibility = Visibility.Hidden;
            }
        }

        string HpsfPath
        {
            get
            {
                // The 32-bit Program Files location is checked first, then the plain one; the
                // first directory that exists is cached.
                if (_hpsfPath == null && !_hpsfPathTried)
                {
                    _hpsfPathTried = true;

                    // where is hpsf installed?
                    string d;
                    // If a variable is undefined, ExpandEnvironmentVariables leaves its text
                    // unchanged, so the combined path normally fails the Exists check and the next
                    // location is tried.
                    if (Directory.Exists(d = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables(@"%ProgramFiles(x86)%"), @"HP\HP Support Framework")))
                    {
                        _hpsfPath = d;
                        Global.Log.Verbose("Found HPSF directory: {0}", d);
                    }
                    else if (Directory.Exists(d = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables(@"%ProgramFiles%"), @"HP\HP Support Framework")))
                    {
                        _hpsfPath = d;
                        Global.Log.Verbose("Found HPSF directory: {0}", d);
                    }
                    else
                    {
                        Global.Log.Verbose("Failed to find HPSF directory");
                    }
                }

                return _hpsfPath;
            }
        }

        string HpsfPopCipFileName
        {
            get
            {
                if (_hpsfPopCipFileName == null && !_hpsfPopCipFileNameTried)
                {
                    _hpsfPopCipFileNameTried = true;

                    // A null install path leaves the file name null for good, because the Tried
                    // flag is already set.
                    if (HpsfPath != null)
                    {
                        string f = System.IO.Path.Combine(HpsfPath, @"Resources\HPSFpopCIP.exe");
                        if (File.Exists(f))
                        {
                            _hpsfPopCipFileName = f;
                            Global.Log.Verbose("Found file {0}", f);
                        }
                        else
                        {
                            Global.Log.Verbose("Failed to find file {0}", f);
                        }
                    }
                }

                return _hpsfPopCipFileName;
            }
        }

        /// <summary>
        /// Process.Exited is raised on a thread-pool thread, so the window is re-enabled through
        /// Dispatcher.Invoke. The handler is detached and the field cleared so that the next click
        /// can start a new process.
        /// </summary>
        void HpsfPopCipExited(object sender, EventArgs e)
        {
            if (_hpsfPopCipProcess != null)
            {
                _hpsfPopCipProcess.Exited -= new EventHandler(HpsfPopCipExited);
                _hpsfPopCipProcess = null;
            }

            this.Dispatcher.Invoke(new ThreadStart(() =>
            {
                Window.GetWindow(this).IsEnabled = true;
            }));
        }

        bool RunHpsfPopCipExe(int request)
        {
            bool retVal = false;

            // Starts nothing and returns false while a process is still tracked, leaving the
            // window state unchanged.
            if (_hpsfPopCipProcess == null && HpsfPopCipFileName != null)
            {
                // The request code is passed as a single switch; for example, request 0 gives the
                // argument "/request=0".
                ProcessStartInfo startInfo = new ProcessStartInfo(HpsfPopCipFileName, string.Format("/request={0}", request));
                startInfo.UseShellExecute = true;
                startInfo.CreateNoWindow = false;

                _hpsfPopCipProcess = new Process();
                _hpsfPopCipProcess.StartInfo = startInfo;
                // EnableRaisingEvents must be set before Start, otherwise Exited never fires and
                // the window is never re-enabled.
                _hpsfPopCipProcess.EnableRaisingEvents = true;
                _hpsfPopCipProcess.Exited += new EventHandler(HpsfPopCipExited);

                retVal = _hpsfPopCipProcess.Start();

                // The window is disabled only after a successful start.
                if (retVal)
                {
                    Window.GetWindow(this).IsEnabled = false;
                }
            }

            return retVal;
        }

        bool IsHPSFInstalled
        {
            get
            {
                return false;
            }
        }

        Assembly HpsfAssembly
        {
            get
            {
                // The flag is set before either load, so a failure is not retried; once both loads
                // fail, every later access returns null immediately.
                if (!_hpsfAssemblyTried)
                {
                    _hpsfAssemblyTried = true;

                    if (null == _hpsfAssembly)
                    {
                        try
                        {
                            // Loading by the fully qualified name comes first; the partial name is
                            // tried only if this leaves the field null.
                            _hpsfAssembly = Assembly.Load(_HPSFAssemblyInfo7);

                            Global.Log.Verbose("Loaded assembly: {0}", _HPSFAssemblyInfo7);
                        }
                        catch
                        {
                            Global.Log.Verbose("Failed to load assembly: {0}", _HPSFAssemblyInfo7);
                        }
                    }

                    if (null == _hpsfAssembly)
                    {
                        try
                        {
                            _hpsfAssembly = Assembly.LoadWithPartialName(_HPSFAssemblyInfoAny);

                            Global.Log.Verbose("Loaded assembly with partial name: {0}", _HPSFAssemblyInfo7);
                        }
                        catch
                        {
                            Global.Log.Verbose("Failed to load assembly with partial name: {0}", _HPSFAssemblyInfo7);
                        }
                    }
                }

                return _hpsfAssembly;
            }
        }

        /// <summary>
        /// Returns true only when the reflected call returns normally. A missing assembly, type or
        /// method, or an exception thrown inside the invoked method, gives false and logs nothing.
        /// </summary>
        bool SendCustomerFeedback(int template, string name, int context)
        {
            bool wasSent = false;

            try
            {
                if (null != HpsfAssembly)
                {
                    object o = HpsfAssembly.CreateInstance(_HPSFReportingObject);

                    if (null != o)
                    {
                        Type t = o.GetType();
                        Type[] argumentTypes = { typeof(int), typeof(string), typeof(int) };
                        MethodInfo methodInfo = t.GetMethod(_sendCustomerFeedback, argumentTypes);
                        object[] arguments = { template, name, context };

                        methodInfo.Invoke(o, arguments);

                        wasSent = true;
                    }
                }
            }
            catch
            {
                wasSent = false;
            }

            return wasSent;
        }
    }
}
