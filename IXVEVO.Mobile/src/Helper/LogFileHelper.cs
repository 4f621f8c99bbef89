using System;
using System.IO;

namespace IXVEVO.Mobile.Helper
{
    /// <summary>
    /// The program's log files, written by the file log listeners to %appdata%\hpqlog.
    /// </summary>
    public static class LogFileHelper
    {
        /// <summary>
        /// Copies every log file there into the given folder, replacing files of the same name; a
        /// file that cannot be copied is logged and skipped.
        /// </summary>
        public static void CopyLogFiles(string destinationFolder)
        {
            Global.Log.TraceIn("destinationFolder={0}", destinationFolder);
            string logFolder = Environment.ExpandEnvironmentVariables(@"%appdata%\hpqlog");
            if (Directory.Exists(logFolder))
            {
                foreach (string logFile in Directory.GetFiles(logFolder, "*.log"))
                {
                    try
                    {
                        File.Copy(logFile, Path.Combine(destinationFolder, Path.GetFileName(logFile)), true);
                    }
                    catch (Exception ex)
                    {
                        Global.Log.Error("Cannot copy log file {0}: {1}", logFile, ex.Message);
                    }
                }
            }
            Global.Log.TraceOut();
        }
    }
}
