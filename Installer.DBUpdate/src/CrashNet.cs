using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Shared;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Installer.DBUpdate
{
    /// <summary>
    /// Process-wide handlers attached in Main. One loads referenced assemblies from the
    /// executable's folder; the other writes a crash log and ends the process with exit code 1.
    /// </summary>
    static class CrashNet
    {
        internal static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // store the requested assembly name
            string assemblyName = args.Name;

            // remove the version information
            assemblyName = assemblyName.Split(',')[0];

            // store file path to the current running assembly (this isn't necessarily the current directory)
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // combine the file path with the dll file name extension to get the assembly file path
            string assemblyPath = Path.Combine(path, assemblyName + ".dll");

            // declare and initialize the assembly variable as null
            Assembly assembly = null;

            // first, try the x86 directory
            try
            {
                // check if the file path exists as we cannot trust the AssemblyResolve event
                if (File.Exists(assemblyPath))
                {
                    // if the file does exist in the x86 directory, that's where we want to find it
                }
                // if not, look in the x64 directory i.e. when running on an x64 operating system
                else
                {
                    // The x64 folder is tried only when the file is absent from the executable's
                    // folder, not when it exists but fails to load.
                    assemblyPath = Path.Combine(path, "x64", assemblyName + ".dll");
                }

                // if the dll exists
                if (File.Exists(assemblyPath))
                {
                    // load the assembly from its file path
                    assembly = Assembly.LoadFrom(assemblyPath);
                }
            }
            catch
            {

            }

            // finally if a non-resource assembly was not found, show a message and close the app
            if (assembly == null && !assemblyName.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
            {
                // generic error message; if the assembly isn't found it'll likely be the case that the config file
                // isn't being accessed properly i.e. set to not copy always in the output directory
                MessageBox.Show(String.Format("Cannot load assembly:\r\n{0}\r\n\r\nThe application will now exit.", args.Name), Process.GetCurrentProcess().MainModule.ModuleName);
                // An exit code of 1 has the same value as ReturnCode.APNInstallFailed, so a caller
                // reading only the code cannot tell the two apart.
                Environment.Exit(1);
            }

            // return the assembly
            return assembly;
        }

        /// <summary>
        /// The log path is %appdata%\hpqlog\&lt;assembly name&gt;_yyyyMMdd-HHmmss.log. Two crashes
        /// within the same second append to one file.
        /// </summary>
        private static String WriteErrorLog(String errorMessage)
        {
            // build out the filename using the current application domain and the date and time
            String outputFilename = Environment.ExpandEnvironmentVariables("%appdata%\\hpqlog\\" + Assembly.GetExecutingAssembly().GetName().Name) + DateTime.Now.ToString("_yyyyMMdd-HHmmss") + ".log";

            // Write errors are swallowed, and the path is returned whether or not anything was
            // written, so the message box always has a path to show.
            try
            {
                // create the error file
                StreamWriter w = File.AppendText(outputFilename);

                // output the error message to the new file
                w.WriteLine(errorMessage);

                // close the file
                w.Close();
            }
            catch
            {

            }

            // return the new filename
            return outputFilename;
        }

        /// <summary>
        /// Generates an error log file
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns></returns>
        private static String GenerateErrorLog(Exception ex)
        {
            // Builds a plain-text report. It holds the executing assembly's details, then, for the
            // exception and each inner exception in turn, the throwing assembly, the message and
            // the stack trace.
            String errorMessage = null;

            // store the assembly related information
            errorMessage = "=============== ASSEMBLY INFORMATION ===============\r\n\r\n";
            errorMessage += "--- Executing Assembly ---\r\n";

            // populate with the assembly full name, location, version, file version and date created
            Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            errorMessage += "Full Name: " + a.FullName + "\r\n";
            errorMessage += "Location: " + a.Location + "\r\n";
            errorMessage += "Version: " + a.GetName().Version.ToString() + "\r\n";
            errorMessage += "File Version: " + FileVersionInfo.GetVersionInfo(a.Location).FileVersion + "\r\n";

            FileInfo fi = new FileInfo(a.Location);

            errorMessage += "Creation Date: " + fi.CreationTime.ToLongDateString() + " " + fi.CreationTime.ToLongTimeString() + "\r\n";
            errorMessage += "Last Modified Date: " + fi.LastWriteTime.ToLongDateString() + " " + fi.LastWriteTime.ToLongTimeString() + "\r\n";

            errorMessage += "\r\n\r\n=============== EXCEPTION ===============\r\n\r\n";

            // store the assembly information (name, version, etc.)
            if (ex.TargetSite != null && ex.TargetSite.Module != null && ex.TargetSite.Module.Assembly != null)
            {
                // get the executing assembly which is generating the exception
                a = ex.TargetSite.Module.Assembly;

                // populate with the assembly full name, location, version, file version and date created
                errorMessage += "--- Assembly ---\r\n";
                // Reached only when TargetSite and its module are known. An exception that was
                // created but never thrown has no TargetSite, so its assembly block is left out.
                errorMessage += "Full Name: " + a.FullName + "\r\n";
                errorMessage += "Location: " + a.Location + "\r\n";
                errorMessage += "Version: " + a.GetName().Version.ToString() + "\r\n";
                errorMessage += "File Version: " + FileVersionInfo.GetVersionInfo(a.Location).FileVersion + "\r\n";

                fi = new FileInfo(a.Location);

                errorMessage += "Creation Date: " + fi.CreationTime.ToLongDateString() + " " + fi.CreationTime.ToLongTimeString() + "\r\n";
                errorMessage += "Last Modified Date: " + fi.LastWriteTime.ToLongDateString() + " " + fi.LastWriteTime.ToLongTimeString();
                errorMessage += "\r\n\r\n";
            }

            // check if there is an exception message
            if (ex.Message != null)
            {
                errorMessage += "--- Error message ---\r\n\r\n";
                errorMessage += ex.Message;
                errorMessage += "\r\n\r\n";
            }

            // check if there is stack trace
            if (ex.StackTrace != null)
            {
                errorMessage += "--- Stack trace ---\r\n\r\n";
                // No line break is added after the stack trace; each following section begins with
                // its own CRLF pair.
                errorMessage += ex.StackTrace;
            }

            // check if there is an inner exception
            while (ex.InnerException != null)
            {
                // set the exception object to the inner exception
                ex = ex.InnerException;

                // store the inner exception message
                errorMessage += "\r\n\r\n=============== INNER EXCEPTION ===============\r\n\r\n";

                // store the assembly information (name, version, etc.)
                if (ex.TargetSite != null && ex.TargetSite.Module != null && ex.TargetSite.Module.Assembly != null)
                {
                    // get the executing assembly which is generating the exception
                    a = ex.TargetSite.Module.Assembly;

                    // populate with the assembly full name, location, version, file version and date created
                    errorMessage += "--- Assembly ---\r\n";
                    // The inner chain is walked until InnerException is null, and every level
                    // repeats the outer layout.
                    errorMessage += "Full Name: " + a.FullName + "\r\n";
                    errorMessage += "Location: " + a.Location + "\r\n";
                    errorMessage += "Version: " + a.GetName().Version.ToString() + "\r\n";
                    errorMessage += "File Version: " + FileVersionInfo.GetVersionInfo(a.Location).FileVersion + "\r\n";

                    fi = new FileInfo(a.Location);

                    errorMessage += "Creation Date: " + fi.CreationTime.ToLongDateString() + " " + fi.CreationTime.ToLongTimeString() + "\r\n";
                    errorMessage += "Last Modified Date: " + fi.LastWriteTime.ToLongDateString() + " " + fi.LastWriteTime.ToLongTimeString();
                    errorMessage += "\r\n\r\n";
                }

                // check if there is an exception message
                if (ex.Message != null)
                {
                    errorMessage += "--- Error message ---\r\n\r\n";
                    errorMessage += ex.Message;
                    errorMessage += "\r\n\r\n";
                }

                // check if there is stack trace
                if (ex.StackTrace != null)
                {
                    errorMessage += "--- Stack trace ---\r\n\r\n";
                    errorMessage += ex.StackTrace;
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Handler for exceptions that no code catches. If ExceptionObject is not an Exception, the
        /// cast throws. The finally block still ends the process with code 1, even when logging or
        /// the message box fails.
        /// </summary>
        internal static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // get the exception object
                Exception ex = (Exception)e.ExceptionObject;

                // generate the error log and store the output file path
                String outputPath = CrashNet.WriteErrorLog(CrashNet.GenerateErrorLog(ex));

                // get the executable name as the application name
                String applicationName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);

                // show a simple message box
                MessageBox.Show(string.Format("{0} has stopped working. A log for this error has been generated at:\r\n\r\n{1}", applicationName, outputPath), string.Format("{0} - Fatal error", applicationName));
            }
            finally
            {
                // exit
                Environment.Exit(1);
            }
        }
    }
}
