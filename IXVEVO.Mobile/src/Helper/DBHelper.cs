/*
 * Runs DbUpdate.exe with the argument "reset" as a hidden child process, blocks the calling thread
 * until it exits, and returns its exit code.
 */
namespace IXVEVO.Mobile.Helper
{
    using IXVEVO.Mobile.Extensions;
    using IXVEVO.Mobile.Resource;
    using Microsoft.Win32;
    using System;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Windows.Resources;

    class DBHelper
    {

        /// <summary>
        /// Call DBUpdate.exe.
        /// This routine waits till the exe returns
        /// </summary>
        /// <returns></returns>
        public static int CallDBUpdateWithReset()
        {
            string sExePath = "DbUpdate.exe";
            string sArguments = "reset";

            // Create a new process.
            System.Diagnostics.Process pProcess = new System.Diagnostics.Process();
            pProcess.StartInfo.FileName = sExePath;
            pProcess.StartInfo.Arguments = sArguments;
            pProcess.StartInfo.UseShellExecute = false;
            pProcess.StartInfo.CreateNoWindow = true;
            pProcess.StartInfo.RedirectStandardOutput = true;

            //Run the Process
            try
            {
                pProcess.Start();
                // All output must be read before WaitForExit: if the child fills the redirected
                // pipe while the parent waits, both processes block forever.
                pProcess.StandardOutput.ReadToEnd();
                pProcess.WaitForExit();
            }
            catch (Exception e)
            {
                // Failures to start or wait surface as InvalidProgramException wrapping the
                // original exception; a non-zero exit code is not treated as an error and is
                // simply returned.
                throw new InvalidProgramException("Error starting or waiting for DBUpdate Process", e);
            }

            return pProcess.ExitCode;
        }
    }
}
