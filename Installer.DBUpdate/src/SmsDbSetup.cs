using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.IO;

namespace Installer.DBUpdate
{
    /// <summary>
    /// Software Component for Sms DB Setup
    /// </summary>
    class SmsDbSetup
    {
        /// <summary>
        /// Manifest resource name of the SMS template. It must equal the embedded name exactly, or
        /// the stream is null and the copy throws.
        /// </summary>
        private const string DbResFileName = "Installer.DBUpdate.Resources.hpqsms.db";

        /// <summary>
        /// Full Path of Sms Database Backup File
        /// </summary>
        public string DbBakFilePath
        {
            get
            {
                // Backup path next to the live SMS file: <path> becomes <path>.bak. Reset will not
                // proceed while it exists.
                return cynotroSmsEntities.SmsDBFilePath + ".bak";
            }
        }

        /// <summary>
        /// Full Path of new Sms Database file
        /// </summary>
        public string DbNewFilePath
        {
            get
            {
                // Scratch copy of the template, read by Upgrade only for its version. Program
                // removes it after each install and reset.
                return cynotroSmsEntities.SmsDBFilePath + ".new";
            }
        }

        /// <summary>
        /// Perform a safe installation (upgrade Sms database if exists and is newer/no data loss; otherwise reset Sms database)
        /// </summary>
        /// <returns></returns>
        public bool Install()
        {
            // return value
            bool success = false;

            // check if database file exists; if not, create one
            if (!cynotroSmsEntities.IsDatabaseExists())
            {
                // make a copy from the resource file in embedded in assembly
                Helper.CreateFileFromResource(SmsDbSetup.DbResFileName, cynotroSmsEntities.SmsDBFilePath);

                // check if DB is accessible
                success = IsDBAccessible();
            }
            else
            {
                // check if can still access Sms database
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
            if (!cynotroSmsEntities.IsDatabaseExists())
            {
                // make a copy from the resource file in embedded in assembly
                Helper.CreateFileFromResource(SmsDbSetup.DbResFileName, cynotroSmsEntities.SmsDBFilePath);

                // check if DB is accessible
                success = IsDBAccessible();
            }
            else
            {
                // check if can still access Sms database
                if (IsDBAccessible())
                {
                    // just do nothing
                    cynotroSmsEntities smsEntities = new cynotroSmsEntities(IXVEVO.Mobile.Data.Helper.SmsDBConn);
                    // The file is still readable, so nothing is reset; the message shows the
                    // version the existing database holds.
                    string message = String.Format(Strings.DBUpdate_NoResetNeeded, cynotroSmsEntities.SmsDBFilePath, smsEntities.VersionDB);
                    Console.WriteLine(message);
                    success = true;
                }
                else
                {
                    // do not overwrite existing backup files
                    if (File.Exists(DbBakFilePath))
                    {
                        // An existing backup is never overwritten. Reset fails and leaves the
                        // unreadable database untouched until the .bak is removed.
                        string message = String.Format(Strings.DBUpdate_DbBakExists, DbBakFilePath);
                        Console.WriteLine(message);
                        // exit with failure code
                        return success;
                    }

                    // move current database to backup
                    File.Move(cynotroSmsEntities.SmsDBFilePath, DbBakFilePath);
                    // make a copy from the resource file in embedded in assembly
                    Helper.CreateFileFromResource(SmsDbSetup.DbResFileName, cynotroSmsEntities.SmsDBFilePath);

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
        /// Determine if current Sms DB needs to be upgraded, and perform upgrade if needed
        /// </summary>
        private bool Upgrade()
        {
            // copy from assembly
            Helper.CreateFileFromResource(SmsDbSetup.DbResFileName, DbNewFilePath);

            // return value
            bool upgrade = false;

            // use existing DB to access current version
            using (cynotroSmsEntities currentContext = new cynotroSmsEntities(IXVEVO.Mobile.Data.Helper.SmsDBConn))
            {
                // use new DB to access current version and compare db version
                using (cynotroSmsEntities newContext = new cynotroSmsEntities(IXVEVO.Mobile.Data.Helper.getSmsDBConn(DbNewFilePath)))
                {
                    // save the current version
                    long currentValue = -1;
                    // If the current version cannot be read, it counts as 0, so a template with
                    // any positive version takes over.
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
            // The copy happens only for a strictly newer template version; otherwise the live file
            // is kept and success is reported. The truncating copy replaces the existing contents
            // with the template.
            if (upgrade)
            {
                // make a copy from the resource file in embedded in assembly to the current location
                Helper.CreateFileFromResource(SmsDbSetup.DbResFileName, cynotroSmsEntities.SmsDBFilePath);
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
            cynotroSmsEntities smsContext = null;

            // The database is usable only when its version reads back above 0. A zero version or
            // any exception counts as unusable.
            try
            {
                // ok to use existing DB
                smsContext = new cynotroSmsEntities(IXVEVO.Mobile.Data.Helper.SmsDBConn);
                // version must be greater than nothing
                res = (smsContext.VersionDB) > 0;
            }
            catch (Exception e)
            {
                // Printed so the console shows the cause before a reset or a failure.
                Console.WriteLine(e.Message);
                // not ok, can't use existing DB; fall through
                res = false;
            }

            return res;
        }
    }
}
