/*
 * Static helpers that read a file's version string and pick the most recently written file from a
 * list.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace IXVEVO.Mobile.Diagnostics
{
    public class FileInfo
    {
        public static string GetVersion(string fileName)
        {
            string tVersion = "";

            if (File.Exists(fileName))
            {
                string tFileVersion = FileVersionInfo.GetVersionInfo(fileName).FileVersion;
                if (!string.IsNullOrEmpty(tFileVersion))
                {
                    tFileVersion = tFileVersion.Replace(",", ".").Replace(". ", ".").Trim();
                    int tLabel = tFileVersion.IndexOfAny(new char[] { ' ', '(' });
                    if (tLabel > 0)
                    {
                        tFileVersion = tFileVersion.Substring(0, tLabel);
                    }
                    // A label after the numbers is dropped; throws if the rest holds other text or fewer than two parts.
                    Version tVers = new Version(tFileVersion);
                    // Build and Revision are -1 when the version has only two or three parts, and
                    // that -1 appears in the result.
                    tVersion = tVers.Major.ToString() + "." + tVers.Minor.ToString() + "." + tVers.Build.ToString() + "." + tVers.Revision.ToString();
                }
            }

            return tVersion;
        }

        /// <summary>
        /// Returns an empty string for an empty array or when no file is newer than the start
        /// value. Because the comparison is strict, the earlier entry wins when two times are
        /// equal.
        /// </summary>
        public static string FindLatestFile(string[] sFiles)
        {
            string tFile = "";
            DateTime tLatest = DateTime.Parse("1,1,1900");
            foreach (string sFile in sFiles)
            {
                DateTime tMostRecent = File.GetLastWriteTime(sFile);
                if (tMostRecent > tLatest)
                {
                    tLatest = tMostRecent;
                    tFile = sFile;
                }
            }
            return tFile;
        }
    }
}
