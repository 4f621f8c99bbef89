using System;
using System.Reflection;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using IXVEVO.Mobile.Shared;

namespace Installer.DBUpdate
{
    class Helper
    {
        /// <summary>
        /// Copy buffer size: 8 KB is read and written per pass.
        /// </summary>
        private const int chunkSize = 8192;

        //
        // Logging
        //
        public static hpLog log = null;

        /// <summary>
        /// Static constructor. It runs once, on first use of Helper, and adds a verbose trace
        /// listener and a verbose file listener.
        /// </summary>
        static Helper()
        {
            // instantiate the hpLog singleton object
            log = new hpLog();

            // choose to add the listeners depending on the MinLogLevel (will be set in later build process)
            log.Listeners.Add(new LogListenerTrace(Level.Verbose));

            log.Listeners.Add(new LogListenerFile(Level.Verbose, "IXVEVO Connection Manager DBUpdate", "MinLogLevel", "DBUpdate.log"));
        }

        /// <summary>
        /// File.Create replaces any existing file at filePath, which is how callers overwrite a
        /// live database with the template. The copy then gets an Allow entry for Authenticated
        /// Users with full control, added to the file's existing DACL.
        /// </summary>
        public static void CreateFileFromResource(string resourceName, string filePath)
        {
            // copy from resource to desinated file path
            using (Stream str = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // The output stream is closed before the ACL is changed, so the contents are
                // flushed first.
                using (Stream op = File.Create(filePath))
                {
                    CopyStream(str, op);
                }

                // make sure anybody can read and write the file
                SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
                // The well-known SID is translated to the account name the local system uses, so
                // the group is found whatever its localized name.
                NTAccount account = sid.Translate(typeof(NTAccount)) as NTAccount;
                Helper.AddFileSecurity(filePath, account.ToString(), FileSystemRights.FullControl, AccessControlType.Allow);
            }
        }

        /// <summary>
        /// Copy input stream to output stream
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[chunkSize];
            int len = 0;
            // Read returns 0 only at end of stream. A short read writes just len bytes, so the
            // output matches the resource byte for byte.
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }

        //
        // Set Security Access Control Entry for the given file
        //
        public static void AddFileSecurity(string fileName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            // Windows ACLs only: under Mono on Linux File.GetAccessControl throws PlatformNotSupportedException
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;

            // get the current DACL
            FileSecurity fSecurity = File.GetAccessControl(fileName);

            // Add the FileSystemAccessRule to the security settings. 
            fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));

            // Set the new access settings.
            File.SetAccessControl(fileName, fSecurity);
        }

        /// <summary>
        /// Report an exception, optionally writing its message to the console.
        /// </summary>
        /// <param name="msg">Description of the failed operation</param>
        /// <param name="ex">The exception</param>
        /// <param name="write2console">true to write the exception message to the console</param>
        public static void ProcessException(string msg, Exception ex, bool write2console)
        {
            // Console errors
            if (write2console)
                Console.WriteLine(ex.Message);
        }
    }
}
