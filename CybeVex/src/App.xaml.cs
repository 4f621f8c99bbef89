using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using System.ServiceProcess;
using IXVEVO.Mobile;
using IXVEVO.Mobile.AppUsage;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.NamedPipes;
using IXVEVO.Mobile.JumpLists;
using IXVEVO.Mobile.Policies;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Resource = IXVEVO.Mobile.Resource;

namespace CybeVex
{
	/// <summary>
	/// Interaction logic for app.xaml
	/// </summary>
	public partial class App : Application
	{
		#region Constants/Static Fields
		/// <summary>
		/// Name of the OBRANO service
		/// </summary>
		private const string obraNoServiceName = "prireLor";
		/// <summary>
		/// Unique GUID to distinguish this application
		/// </summary>
		private const string appGuid = "c0a76b5a-12ab-45c5-b9d9-d693faa6e7b9";

		/// <summary>
		/// Unique ID used to distinguish the OBRANO application
		/// </summary>
		private const string obranoAppUserModelId = "HP.CybeVex"; // Must match obrano.exe

		/// <summary>
		/// The Win32 SW_RESTORE value for ShowWindowAsync.
		/// </summary>
		private const int SwRestore = 9;

		/// <summary>
		/// This variable will store the APN database revision so we can display in the about box
		/// </summary>
		private static string ApnDbRevision = "";

		#endregion

		#region Interop
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		private static extern bool SetForegroundWindow(IntPtr hwnd);

		[DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
		private static extern bool ShowWindowAsync(IntPtr hwnd, int cmdShow);

		[DllImport("user32.dll", EntryPoint = "IsIconic")]
		private static extern bool IsIconic(IntPtr hwnd);
		#endregion

		private Mutex mutex;
		public SplashScreen AppSplashScreen;

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// Hooked before anything else so that later HP.Mobile types can resolve from the exe
			// folder or x64 subfolder.
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

			Global.Log.TraceIn();

			// Environment.Exit does not return, so none of the steps below run for a guest
			// account.
			ExitIfGuestAccount();

			Global.Log.Information("Application has started");

			JumpListManager.SetAppUserModelId(obranoAppUserModelId);

			// Only an explicit false takes the policy branch. Any other value allows the GUI.
			if (!GeneralPolicies.Instance.AllowAppGUI.Equals(false))
			{
				// Start appln   
				// Pick up command line arguments
				Global.AppUsage.SetLaunchPoint(Environment.GetCommandLineArgs());

				// Check for other app instances and alert them, if desired
				CheckForPipeCommand();

				// Check for a single running instance of this executable
				CheckForSingleInstance();

				//If we are starting minimized and autostart is false then nothing to do just exit
				if (WindowManager.StartMinimized && !IXVEVO.Mobile.Preferences.GeneralPreferences.Instance.AutoStart.Value)
				{
					Global.Log.Verbose("Exiting since we were started minimized and AutoStart is false.");
					// Runs after the instance checks, so a running instance has already been told
					// how this launch happened.
					Environment.Exit(0);
				}

				//If we are not starting minimized display Start splash screen
				if(!WindowManager.StartMinimized)
				{
					Global.Log.Verbose("Showing splash screen");
					AppSplashScreen = new SplashScreen("/Resources/SplashScreen.png");
					// With autoClose false the splash stays up until it is closed explicitly
					// through AppSplashScreen.
					AppSplashScreen.Show(false);
				}

				// Check for CybeVex service being installed
				ExitIfServiceIsNotInstalled();
			}
			else
			{
				// When exiting because AllowAppGUI is false, we need to see if we're in silent mode & exit silently without message
				if (!WindowManager.StartMinimized)
				{
					// Display notification dialog that AppGUI is disallowed by policy
					MessageNotificationDialog messageNotificationDialog = new MessageNotificationDialog(Resource.Properties.Strings.OBRANOPolicyMessage, MessageBoxImage.Information, MessageBoxButton.OK);
					messageNotificationDialog.ShowDialog();
					Global.Log.Verbose("Exiting since AllowAppGUI is false.");
				}
				else
				{
					Global.Log.Verbose("Exiting appln. in silent mode since AllowAppGUI is false.");
				}
				Environment.Exit(0);
			}

			// Get Apn revision
			Thread t = new Thread(getAPNDBRevisionThread) { IsBackground = true };
			// A background thread so the database query neither delays startup nor keeps the
			// process alive at exit.
			t.Start();

			Global.Log.TraceOut();
		}

		private void getAPNDBRevisionThread()
		{
			Global.Log.TraceIn();

			try
			{
				var getApnDataBaseRevision = new ApnDatabaseQueries();
				// For example, revisions 12 and 3 give "12.3". It stays "" until this finishes,
				// and stays "" if the query throws.
				App.ApnDbRevision = getApnDataBaseRevision.GetApnDataBaseRevision().ToString() + "." + getApnDataBaseRevision.GetApnDataRevision().ToString();
			}
			catch (Exception ex)
			{
				Global.Log.Error("Error retrieving Apn Db Revision" + ex.Message);
			}

			Global.Log.TraceOut();
		}

		static public string getAPNDBRevision()
		{
			// This function returns the apn revision to the data view model.  

			return App.ApnDbRevision;
		}

		/// <summary>
		/// If the user is on a guest account, reject the log in and close OBRANO.
		/// </summary>
		private void ExitIfGuestAccount()
		{
			if (SystemHelper.IsGuestAccount)
			{
				Global.Log.Warning("Guest account not supported");
				// Special message for guest accounts
				MessageBox.Show(Resource.Properties.Strings.NotSupportGuestUserOBRANOMessage, Resource.Properties.Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
				Environment.Exit(0);
			}
		}

		/// <summary>
		/// Occurs when Windows is going down and the application must exit.
		/// </summary>
		private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
		{
			Global.Log.TraceIn("sender={0}, e.ReasonSessionEnding={1}", sender, e.ReasonSessionEnding);
			Global.Log.Information("SessionEnding (Windows shutdown) event received from {0}. Reason: {1}", sender, e.ReasonSessionEnding);

			// Runs when Windows logs off or shuts down, so the app closes through WindowManager
			// rather than being cut off.
			WindowManager.CloseApplication();

			Global.Log.TraceOut();
		}

		private static bool AppIsAlreadyRunning()
		{
			Global.Log.TraceIn();
			// Ownership goes to the calling thread. The later WaitOne on the same name from this
			// same thread in CheckForSingleInstance still succeeds, because mutex ownership is
			// recursive.
			bool ranAlready = !new Mutex(false, appGuid).WaitOne(0, false);
			Global.Log.TraceOut("Returning {0}", ranAlready);
			return ranAlready;
		}

		/// <summary>
		/// This will check for previous mutex and uses pipes to communicate to previous application instance...
		/// </summary>
		private void CheckForSingleInstance()
		{
			Global.Log.TraceIn();

			// Held in a field for the life of the app, so the named mutex stays owned while this
			// instance runs.
			mutex = new Mutex(false, appGuid);

			// Check to see if we can get the mutex - if not, we're already running
			if (!mutex.WaitOne(0, false))
			{
				// Bring original instance to the foreground
				// Don't expand the window if we have been requested to start minimized
				if (!WindowManager.StartMinimized)
				{
					Global.Log.Verbose("Sending OpenMainWindow command to existing application instance");
					NamedPipe.SendCommandToServer(NamedPipeManager.PipeNameConnectionManager, NamedPipe.Command.OpenMainWindow);
				}

				Global.Log.Verbose("Application already running - shutting down this instance");
				Environment.Exit(0);
			}
			Global.Log.TraceOut();
		}

		/// <summary>
		/// Checks and sends commands to the previous application instance...
		/// </summary>
		private static void CheckForPipeCommand()
		{
			Global.Log.TraceIn();

			bool commandSent = false;

			// Launch-point commands do not set commandSent. An instance started this way exits
			// later in CheckForSingleInstance instead.
			if (AppIsAlreadyRunning())
			{
				// Tell the original instance how this instance was launched
				if (Global.AppUsage.AppLaunchPoint.Equals(OBRANOAppUsage.ApplicationLaunchPoint.Startup))
				{
					NamedPipe.SendCommandToServer(NamedPipeManager.PipeNameConnectionManager, NamedPipe.Command.Startup);
				}
				else if (Global.AppUsage.AppLaunchPoint.Equals(OBRANOAppUsage.ApplicationLaunchPoint.JumpList))
				{
					NamedPipe.SendCommandToServer(NamedPipeManager.PipeNameConnectionManager, NamedPipe.Command.JumpList);
				}
				else if (Global.AppUsage.AppLaunchPoint.Equals(OBRANOAppUsage.ApplicationLaunchPoint.StartMenu))
				{
					NamedPipe.SendCommandToServer(NamedPipeManager.PipeNameConnectionManager, NamedPipe.Command.StartMenu);
				}

				int commandArgumentIndex = 0;
				foreach (string commandArgument in Environment.GetCommandLineArgs())
				{
					// Skip first argument since it is the path/name of the executable
					if (commandArgumentIndex++ == 0)
					{
						continue;
					}

					// Remove - or / prefix characters
					string commandWithArgs = commandArgument.StartsWith("-") || commandArgument.StartsWith("/") ? commandArgument.Substring(1) : commandArgument;

					// Check if there are any command arguments, and extract the command & arguments separately
					string commandText = null;
					string[] commandArguments = null;
					// For example, "-cmd:a:b" gives command "cmd" and arguments {"a","b"}, which
					// are sent as "a b". With no colon the arguments stay null.
					int commandDelimiter = commandWithArgs.IndexOf(":");
					if (commandDelimiter >= 0)
					{
						commandText = commandWithArgs.Substring(0, commandDelimiter).Trim();
						commandArguments = commandWithArgs.Substring(commandDelimiter + 1).Trim().Split(':');
					}
					else
					{
						commandText = commandWithArgs.Trim();
					}

					NamedPipe.Command commandToSend = NamedPipe.StringToCommand(commandText, true);
					switch (commandToSend)
					{
						case NamedPipe.Command.Startup:
						case NamedPipe.Command.JumpList:
						case NamedPipe.Command.StartMenu:
						case NamedPipe.Command.Unknown:

							// These don't need to be sent to original app instance
							break;

						default:

							// Send command and it's arguments to original app instance
							NamedPipe.SendCommandToServer(NamedPipeManager.PipeNameConnectionManager, commandToSend, commandArguments == null ? null : String.Join(" ", commandArguments));
							Global.Log.Information("{0} command sent to original app instance", commandToSend.ToString());
							commandSent = true;
							break;
					}

				}
			}
			else
			{
				// Handle -closeapp command line switch

				foreach (string commandArgument in Environment.GetCommandLineArgs())
				{
					// Check for - or / prefix characters
					if (commandArgument.StartsWith("-") || commandArgument.StartsWith("/"))
					{
						// With no other instance running, "-closeapp" or "/closeapp" (any case)
						// makes this instance exit at once.
						if (commandArgument.Length > 1 && commandArgument.Substring(1).ToLowerInvariant() == "closeapp")
						{
							commandSent = true; // causes app instance to exit
							break;
						}
					}
				}
			}

			if (commandSent)
			{
				Global.Log.Information("Pipe commands were sent to original app instance - shutting down this instance");
				Environment.Exit(0);
			}

			Global.Log.TraceOut();
		}

		private void BringProcessWindowToForeground(Process process)
		{
			Global.Log.TraceIn();

			// Check if window is minimized
			IntPtr handle = process.MainWindowHandle;
			// A minimized window has to be restored first, or bringing it to the foreground leaves
			// it iconic.
			if (IsIconic(handle))
			{
				ShowWindowAsync(handle, SwRestore);
			}

			/* Bring window to foreground */
			SetForegroundWindow(handle);
			Global.Log.TraceOut();
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Global.Log.TraceIn("sender={0}, args.Name={1}", sender, args.Name);

			// Check for the assembly in the current directory.
			string assemblyName = args.Name.Split(',')[0];
			string currentExecFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string assemblyPath = Path.Combine(currentExecFolder, assemblyName + ".dll");

			Assembly loadedAssembly = null;
			Global.Log.Verbose("Resolving assembly: " + args.Name);

			// Attempt to load the assembly from the executing assembly folder
			try
			{
				if (!File.Exists(assemblyPath))
				{
					Global.Log.Verbose("Trying x64 subfolder");
					// Falls back to the x64 subfolder only when the file is missing from the exe
					// folder.
					assemblyPath = Path.Combine(currentExecFolder + @"\x64", assemblyName + ".dll");
				}

				if (File.Exists(assemblyPath))
				{
					Global.Log.Verbose("Loading assembly {0}", assemblyPath);
					loadedAssembly = Assembly.LoadFrom(assemblyPath);
				}
			}
			catch (Exception ex)
			{
				// The exception will be handled below.
				Global.Log.Error("Exception: {0}", ex.Message);
			}

			if (loadedAssembly == null)
			{
				// Check the ignore list to avoid stopping if we cannot find them
				string assemblyNameUpper = assemblyName.ToUpperInvariant();
				// For these names null is returned and the runtime continues with its own
				// fallback. Resource satellite lookups, for example, go back to the neutral
				// resources instead of ending the process.
				if (assemblyNameUpper.Contains("HP.SUPPORTFRAMEWORK") || 
					assemblyNameUpper.Contains("IXVEVO.SUPPORTFRAMEWORK") ||
					assemblyNameUpper.Contains("HP.PSG.UI.TOOLKIT") ||	// Resolves as HP.PSG.UI.Toolkit.Resources
					assemblyNameUpper.Contains("MICROSOFT.MSHTML") ||	// Workaround for .NET & IE9 or later issue
					assemblyNameUpper.Contains("IXVEVO.MOBILE.XMLSERIALIZERS") ||
					assemblyNameUpper.Contains("CYBEVEX.RESOURCES") ||
					assemblyNameUpper.Contains("IXVEVO.MOBILE.RESOURCE.RESOURCES") ||
                    assemblyNameUpper.Contains("IXVEVO.MOBILE.RESOURCE"))
				{
					Global.Log.Verbose("Assembly ignored");
				}
				else
				{
					// Dump the error and abort
					MessageBox.Show(String.Format("Cannot load assembly:\r\n{0}\r\n\r\nThe application will now exit.", args.Name), Process.GetCurrentProcess().MainModule.ModuleName);

					// Kill the process
					Global.Log.Error("Application is exiting because it cannot load the assembly: " + args.Name);
					Environment.Exit(1);
				}
			}
			else
			{
				Global.Log.Verbose("Resolved assembly: " + loadedAssembly.FullName);
			}

			Global.Log.TraceOut("Returning: {0}", (loadedAssembly == null) ? StringHelper.NullProxy((string)null) : loadedAssembly.FullName);
			return loadedAssembly;
		}

		private static bool ServiceIsInstalled(string serviceName)
		{
			Global.Log.TraceIn();
			bool isInstalled = false;
			// A null name reports not installed.
			if (serviceName != null)
			{
				// Get all services
				ServiceController[] services = ServiceController.GetServices();

				// Attempt to retrieve the specific service
				foreach (ServiceController service in services)
				{
					// Service names are compared without regard to case.
					if (String.Compare(service.ServiceName, serviceName, true) == 0)
					{
						isInstalled = true;
						break;
					}
				}
			}
			Global.Log.TraceOut("Service {0} {1} installed.", serviceName, isInstalled ? "IS" : "is NOT");
			return isInstalled;
		}

		/// <summary>
		/// Check if the service is installed and exit OBRANO if not
		/// </summary>
		private static void ExitIfServiceIsNotInstalled()
		{
			Global.Log.TraceIn();
			if (!ServiceIsInstalled(obraNoServiceName))
			{
				// Display message box
				MessageBox.Show(Resource.Properties.Strings.ServiceNotInstalledText, Resource.Properties.Strings.ServiceNotInstalledCaption, MessageBoxButton.OK);
				Global.Log.Error("Application is exiting because the service is not installed");
				Global.Log.TraceOut("Application is exiting because the service is not installed");
				Environment.Exit(1);
			}
			Global.Log.TraceOut();
		}

		/// <summary>
		/// Handler for any unhandled exceptions on any thread.
		/// </summary>
		/// <param name="sender"><see cref="AppDomain"/> unhandled exception sender</param>
		/// <param name="e"><see cref="System.UnhandledExceptionEventHandler"/></param>
		internal static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Global.Log.TraceIn();

			try
			{
				// The finally ensures the process exits with code 1 even if crash logging itself
				// throws.
				CrashNet.LogUnhandledError((Exception)e.ExceptionObject);
			}
			finally
			{
				Global.Log.TraceOut();
				Environment.Exit(1);
			}
		}

		/// <summary>
		/// Handler for any unhandled exceptions per <see cref="Dispatcher"/>.
		/// </summary>
		/// <param name="sender"><see cref="Dispatcher"/> unhandled exception sender</param>
		/// <param name="e"><see cref="DispatcherUnhandledExceptionEventHandler"/></param>
		private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			Global.Log.TraceIn();

			try
			{
				// The exception is not marked Handled. The process exits with code 1 instead of
				// continuing on the dispatcher.
				CrashNet.LogUnhandledError(e.Exception);
			}
			finally
			{
				Global.Log.TraceOut();
				Environment.Exit(1);
			}
		}
	}
}
