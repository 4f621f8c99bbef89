namespace IXVEVO.Mobile.Helper
{
    using System;
    using System.IO;

    /// <summary>
    /// Used to keep track of the very first time the app is run
    /// </summary>
    public class AppFirstRun
    {
        /// <summary>
        /// True only for the run that created the marker file; every later run, and any failure,
        /// reports false.
        /// </summary>
        public bool IsFirstRun { get; private set; }

        public AppFirstRun(string firstRunFilePath)
        {
            Initialize(firstRunFilePath);
        }

        private void Initialize(string firstRunFilePath)
        {
            bool isFirstRun = false;
            try
            {
                if (!File.Exists(firstRunFilePath))
                {
                    //Create the path to the file if it doesn't exist
                    int indexSlash = firstRunFilePath.LastIndexOf('\\');
                    // A path with no backslash, or with one only at index 0, creates nothing and
                    // reports false.
                    if (indexSlash > 0)
                    {
                        string directoryPath = firstRunFilePath.Substring(0, indexSlash);
                        if (!Directory.Exists(directoryPath))
                        {
                            Directory.CreateDirectory(directoryPath);
                        }

                        //Now create the file so it's first run time for future usage.
                        FileStream fileStream = File.Create(firstRunFilePath);
                        if (fileStream != null)
                        {
                            fileStream.Close();
                            isFirstRun = true;
                        }
                    }
                }
            }
            catch
            {
                // Ignore if we cannot create this first run file. App will continue to run.
            }

            IsFirstRun = isFirstRun;
        }
    }
}
