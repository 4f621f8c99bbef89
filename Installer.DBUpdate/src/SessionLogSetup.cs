using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.IO;

namespace Installer.DBUpdate
{
    /// <summary>
    /// Software Component for Session Log DB Setup
    /// </summary>
    class SessionLogSetup
    {
        /// <summary>
        /// Manifest resource name of the session log template. It must match the embedded name
        /// exactly, or the stream is null and the copy throws.
        /// </summary>
        private const string DbResFileName = "Installer.DBUpdate.Resources.hpqsessionlog.db";

        /// <summary>
        /// Full Path of Session Log Database Backup File
        /// </summary>
        public string DbBakFilePath
        {
            get
            {
                // Backup path beside the live file: <path> becomes <path>.bak. While it exists,
                // Reset makes no changes and returns false.
                return cynotroSessionLogEntities.SessionLogDBFilePath + ".bak";
            }
        }

        /// <summary>
        /// Full Path of new Session Log Database file
        /// </summary>
        public string DbNewFilePath
        {
            get
            {
                // Scratch copy of the template, used by Upgrade only to read its version. Program
                // deletes it after install and reset.
                return cynotroSessionLogEntities.SessionLogDBFilePath + ".new";
            }
        }

        /// <summary>
        /// Perform a safe installation (upgrade Session Log database if exists and is newer/no data loss; otherwise reset Session Log database)
        /// </summary>
        /// <returns></returns>
        public bool Install()
        {
            // return value
            bool success = false;

            // check if database file exists; if not, create one
            if (!cynotroSessionLogEntities.IsDatabaseExists())
            {
                // make a copy from the resource file in embedded in assembly
                Helper.CreateFileFromResource(SessionLogSetup.DbResFileName, cynotroSessionLogEntities.SessionLogDBFilePath);

                // check if DB is accessible
                success = IsDBAccessible();
            }
            else
            {
                // check if can still access Session Log database
                if (IsDBAccessible())
                    // do upgrade (or just do nothing)
                    success = Upgrade();
                else
                    // do reset
                    success = Reset();
            }

            // return
            return success;
        }

        /// <summary>
        /// Perform hard-reset of database (move current database file to backup)
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            // return value
            bool success = false;

            // check if database file exists; if not, create one
            if (!cynotroSessionLogEntities.IsDatabaseExists())
            {
                // make a copy from the resource file in embedded in assembly
                Helper.CreateFileFromResource(SessionLogSetup.DbResFileName, cynotroSessionLogEntities.SessionLogDBFilePath);

                // check if DB is accessible
                success = IsDBAccessible();
            }
            else
            {
                // check if can still access Session Log database
                if (IsDBAccessible())
                {
                    // just do nothing
                    cynotroSessionLogEntities sessionLogEntities = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.SessionLogDBConn);
                    // No reset is needed because the file is readable; the live database stays as
                    // it is and its current version is reported.
                    string message = String.Format(Strings.DBUpdate_NoResetNeeded, cynotroSessionLogEntities.SessionLogDBFilePath, sessionLogEntities.VersionDB);
                    Console.WriteLine(message);
                    success = true;
                }
                else
                {
                    // do not overwrite existing backup files
                    if (File.Exists(DbBakFilePath))
                    {
                        // A backup from an earlier run is never overwritten. The unreadable
                        // database stays in place until that .bak file is removed.
                        string message = String.Format(Strings.DBUpdate_DbBakExists, DbBakFilePath);
                        Console.WriteLine(message);
                        // exit with failure code
                        return success;
                    }

                    // move current database to backup
                    File.Move(cynotroSessionLogEntities.SessionLogDBFilePath, DbBakFilePath);
                    // make a copy from the resource file in embedded in assembly
                    Helper.CreateFileFromResource(SessionLogSetup.DbResFileName, cynotroSessionLogEntities.SessionLogDBFilePath);

                    // notify
                    string message1 = String.Format(Strings.DBUpdate_DbRenamed, DbBakFilePath);
                    Console.WriteLine(message1);

                    // check if DB is accessible
                    success = IsDBAccessible();
                }
            }

            // return
            return success;
        }

        /// <summary>
        /// Determine if current Session Log DB needs to be upgraded, and perform upgrade if needed
        /// </summary>
        private bool Upgrade()
        {
            // copy from assembly
            Helper.CreateFileFromResource(SessionLogSetup.DbResFileName, DbNewFilePath);

            // return value
            bool upgrade = false;

            // use existing DB to access current version
            using (cynotroSessionLogEntities currentContext = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.SessionLogDBConn))
            {
                // use new DB to access current version and compare db version
                using (cynotroSessionLogEntities newContext = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.getSessionLogDBConn(DbNewFilePath)))
                {
                    // save the current version
                    long currentValue = -1;
                    // An unreadable current version is treated as 0, so any template with a
                    // positive version replaces the file.
                    try
                    {
                        currentValue = currentContext.VersionDB;
                    }
                    catch (Exception)
                    {
                        // not good; treat as version 0
                        currentValue = 0;
                    }
                    // decide if upgrade is needed
                    if (newContext.VersionDB > currentValue)
                    {
                        // version in .new (new) is bigger, need to upgrade
                        upgrade = true;
                    }
                }
            }

            // Copy new database file to existing location
            bool success = true;
            // The template is copied only when its version is strictly greater. Equal or lower
            // versions leave the live file alone and count as success. File.Create truncates, so
            // the template replaces the current contents entirely.
            if (upgrade)
            {
                // make a copy from the resource file in embedded in assembly to the current location
                Helper.CreateFileFromResource(SessionLogSetup.DbResFileName, cynotroSessionLogEntities.SessionLogDBFilePath);
                success = IsDBAccessible();
            }

            return success;
        }

        /// <summary>
        /// Verify if database file is usable
        /// </summary>
        /// <returns>true if accessible, or false if corrupt or other reasons</returns>
        private bool IsDBAccessible()
        {
            // return value
            bool res = false;
            cynotroSessionLogEntities smsContext = null;

            // Usable means the version reads back above 0. A version of 0, or any exception from
            // opening or reading, returns false.
            try
            {
                // ok to use existing DB
                smsContext = new cynotroSessionLogEntities(IXVEVO.Mobile.Data.Helper.SessionLogDBConn);
                // version must be greater than nothing
                res = (smsContext.VersionDB) > 0;
            }
            catch (Exception e)
            {
                // Printed so the console shows the reason before a reset or a failure.
                Console.WriteLine(e.Message);
                // not ok, can't use existing DB; fall through
                res = false;
            }

            return res;
        }
    }

}
