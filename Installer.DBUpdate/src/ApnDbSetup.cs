using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Resource.Properties;
using System;
using System.IO;

namespace Installer.DBUpdate
{
    /// <summary>
    /// Software Component for APN DB Setup
    /// </summary>
    class ApnDbSetup
    {
        /// <summary>
        /// Manifest resource name of the template used to create, reset and upgrade the APN
        /// database. It must match the embedded resource name exactly; an unknown name gives a null
        /// stream and the copy throws.
        /// </summary>
        private const string DbResFileName = "Installer.DBUpdate.Resources.hpqnap.ext";

        /// <summary>
        /// Full Path of APN Database Backup File
        /// </summary>
        public string DbBakFilePath {
            get {
                // The backup sits beside the live file with ".bak" appended, so <path> becomes
                // <path>.bak. Reset refuses to run while this file exists.
                return cynotroNapEntities.NapDBFilePath + ".bak";
            }
        }

        /// <summary>
        /// Full Path of new APN Database file
        /// </summary>
        public string DbNewFilePath {
            get {
                // Scratch copy of the template, written only so Upgrade can read the template's
                // version without touching the live file. Program deletes it after every install
                // and reset.
                return cynotroNapEntities.NapDBFilePath + ".new";
            }
        }

        /// <summary>
        /// Perform a safe installation (upgrade APN database if exists and is newer/no data loss; otherwise reset APN database)
        /// </summary>
        /// <returns></returns>
        public bool Install()
        {
            // return value
            bool success = false;

            // check if database file exists; if not, create one
            if (!cynotroNapEntities.IsDatabaseExists())
            {
                // make a copy from the resource file in embedded in assembly
                Helper.CreateFileFromResource(ApnDbSetup.DbResFileName, cynotroNapEntities.NapDBFilePath);

                // check if DB is accessible
                success = IsDBAccessible();
            }
            else
            {
                // check if can still access APN database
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
            if (!cynotroNapEntities.IsDatabaseExists())
            {
                // make a copy from the resource file in embedded in assembly
                Helper.CreateFileFromResource(ApnDbSetup.DbResFileName, cynotroNapEntities.NapDBFilePath);

                // check if DB is accessible
                success = IsDBAccessible();
            }
            else
            {
                // check if can still access APN database
                if (IsDBAccessible())
                {
                    // just do nothing
                    cynotroNapEntities napEntities = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.NapDBConn);
                    // The live database is left as it is, and the message reports the version it
                    // already holds.
                    string message = String.Format(Strings.DBUpdate_NoResetNeeded, cynotroNapEntities.NapDBFilePath, napEntities.VersionDB);
                    System.Console.WriteLine(message);
                    success = true;
                }
                else
                {
                    // do not overwrite existing backup files
                    if (File.Exists(DbBakFilePath))
                    {
                        // An earlier backup is never overwritten. Reset returns false and leaves
                        // the unreadable database in place until the .bak file is removed.
                        string message = String.Format(Strings.DBUpdate_DbBakExists, DbBakFilePath);
                        System.Console.WriteLine(message);
                        // exit with failure code
                        return success;
                    }

                    // move current database to backup
                    File.Move(cynotroNapEntities.NapDBFilePath, DbBakFilePath);
                    // make a copy from the resource file in embedded in assembly
                    Helper.CreateFileFromResource(ApnDbSetup.DbResFileName, cynotroNapEntities.NapDBFilePath);

                    // notify
                    string message1 = String.Format(Strings.DBUpdate_DbRenamed, DbBakFilePath);
                    System.Console.WriteLine(message1);

                    // check if DB is accessible
                    success = IsDBAccessible();
                }
            }

            // return
            return success;
        }

        /// <summary>
        /// Determine if current APN DB needs to be upgraded, and perform upgrade if needed
        /// </summary>
        private bool Upgrade()
        {
            // copy from assembly
            Helper.CreateFileFromResource(ApnDbSetup.DbResFileName, DbNewFilePath);

            // return value
            bool upgrade = false;

            // use existing DB to access current version
            using (cynotroNapEntities currentContext = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.NapDBConn))
            {
                // use new DB to access current version and compare db version
                using (cynotroNapEntities newContext = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.getNapDBConn(DbNewFilePath)))
                {
                    // save the current version
                    long currentValue = -1;
                    // A version that cannot be read counts as 0, so any template with a positive
                    // version wins the comparison below.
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
            // Only a strictly greater template version triggers the copy. An equal or older one
            // leaves the live file untouched, and the method still reports success. File.Create
            // truncates, so the current contents are replaced by the template.
            if (upgrade)
            {
                // make a copy from the resource file in embedded in assembly to the current location
				Helper.CreateFileFromResource(ApnDbSetup.DbResFileName, cynotroNapEntities.NapDBFilePath);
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
            cynotroNapEntities napContext = null;

            // The database counts as usable only when its version reads back above 0. A version of
            // 0, or any exception such as a missing or corrupt file, gives false.
            try
            {
                // ok to use existing DB
                napContext = new cynotroNapEntities(IXVEVO.Mobile.Data.Helper.NapDBConn);
                // version must be greater than nothing
                res = (napContext.VersionDB) > 0;
            }
            catch (Exception e)
            {
                // Printed so the console shows why a reset or a failure follows.
                System.Console.WriteLine(e.Message);
                // not ok, can't use existing DB; fall through
                res = false;
            }

            return res;
        }
    }
}
