/*
 * Builds Entity Framework connection strings for three SQLite-backed models (Nap, Sms and
 * SessionLog) and finds the shared application-data folder. Each connection property reads a
 * database file path from its entities type and passes it to the matching get method. That method
 * packs the model's metadata resources, the provider name and the data source into an
 * EntityConnectionStringBuilder. The static constructor runs once, before any static member is
 * used, so the resource hook is in place before a connection string is handed out.
 */
using System;
using System.Data.EntityClient;

namespace IXVEVO.Mobile.Data
{
    public class Helper
    {
        /// <summary>
        /// Mono's System.Data.Entity lacks its schema resources (System.Data.Resources.*.xsd) that
        /// loading the model needs; EF6's assembly holds the same resources under the same names.
        /// </summary>
        static Helper()
        {
            // The handler answers only for resource names with this prefix and returns null for
            // all others, so normal resolution continues for them.
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) => args.Name.StartsWith("System.Data.Resources.")
                ? System.Reflection.Assembly.Load("EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089") : null;
        }

        //common application data + IXVEVO
        public static string AllUsersProfileHPFolder
        {
            get
            {
                string _allUsersProfileFolder = string.Empty;
                try
                {
                    _allUsersProfileFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                }
                catch (System.Security.SecurityException se)
                {
                    // The security error is wrapped so that callers need to catch only the
                    // library's base exception type.
                    throw new CaldeRixDataException("IXVEVO.Mobile.Data: Could not path to common application data", se);
                }

                // The path is joined with a fixed backslash. For example, C:\ProgramData becomes
                // C:\ProgramData\IXVEVO.
                string _filePath = _allUsersProfileFolder + "\\IXVEVO";

                // CreateDirectory runs only when the folder is missing, so later reads just
                // rebuild and return the same path.
                if (!System.IO.Directory.Exists(_filePath))
                {
                    try
                    {
                        // Any failure here, such as a permission or IO error, is rethrown as
                        // CaldeRixDataException with the cause kept.
                        System.IO.Directory.CreateDirectory(_filePath);
                    }
                    catch (Exception ex)
                    {
                        throw new CaldeRixDataException("IXVEVO.Mobile.Data: Cannot create the IXVEVO directory under ALLUSERSPROFILE", ex);
                    }
                }

                // The returned path has no trailing separator.
                return _filePath;
            }
        }

        public static string NapDBConn
        {
            get
            {
                // The file path is read again on every access; nothing is cached here.
                return getNapDBConn(cynotroNapEntities.NapDBFilePath);
            }
        }

        public static string getNapDBConn(string dbFilePath)
        {
            Global.log.Information("getNapDBConn - dbFilePath " + dbFilePath);
            // Only the Nap variant logs; the Sms and SessionLog builders do the same work
            // silently.
            Global.log.TraceIn();
            string _napDBConn = string.Empty;

            EntityConnectionStringBuilder _builder = new EntityConnectionStringBuilder
            {
                Metadata = "res://*/cynotroNapExt.csdl|res://*/cynotroNapExt.ssdl|res://*/cynotroNapExt.msl",
                Provider = "System.Data.SQLite",
                ProviderConnectionString = new System.Data.SqlClient.SqlConnectionStringBuilder
                {
                    DataSource = dbFilePath
                }.ConnectionString,
            };

            _napDBConn = _builder.ConnectionString;
            Global.log.TraceOut();
            return _napDBConn;
        }

        public static string SmsDBConn
        {
            get
            {
                // Same pattern as NapDBConn, but the file path comes from cynotroSmsEntities.
                return getSmsDBConn(cynotroSmsEntities.SmsDBFilePath);
            }
        }

        public static string getSmsDBConn(string dbFilePath)
        {
            string _SmsDBConn = string.Empty;

            // Built like the Nap string, but it points at the cynotroSmsDb model resources.
            EntityConnectionStringBuilder _builder = new EntityConnectionStringBuilder
            {
                Metadata = "res://*/cynotroSmsDb.csdl|res://*/cynotroSmsDb.ssdl|res://*/cynotroSmsDb.msl",
                Provider = "System.Data.SQLite",
                ProviderConnectionString = new System.Data.SqlClient.SqlConnectionStringBuilder
                {
                    DataSource = dbFilePath
                }.ConnectionString,
            };

            _SmsDBConn = _builder.ConnectionString;
            return _SmsDBConn;
        }

        public static string SessionLogDBConn
        {
            get
            {
                // Same pattern, with the path taken from cynotroSessionLogEntities.
                return getSessionLogDBConn(cynotroSessionLogEntities.SessionLogDBFilePath);
            }
        }

        public static string getSessionLogDBConn(string dbFilePath)
        {
            string _sessionLogDBConn = string.Empty;

            // Points at the cynotroSessionLogDb resources; the provider and data-source handling
            // match the other two builders.
            EntityConnectionStringBuilder _builder = new EntityConnectionStringBuilder
            {
                Metadata = "res://*/cynotroSessionLogDb.csdl|res://*/cynotroSessionLogDb.ssdl|res://*/cynotroSessionLogDb.msl",
                Provider = "System.Data.SQLite",
                ProviderConnectionString = new System.Data.SqlClient.SqlConnectionStringBuilder
                {
                    DataSource = dbFilePath
                }.ConnectionString,
            };

            _sessionLogDBConn = _builder.ConnectionString;
            return _sessionLogDBConn;
        }
    }
}
