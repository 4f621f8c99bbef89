/*
 * Prepares the APN database that the queries under test read: Install runs DBUpdate's own setup
 * type by reflection, and Insert then writes rows into the file at
 * cynotroNapEntities.NapDBFilePath, so Install has to run before any Insert.
 */
using System;
using System.Data.Common;
using IXVEVO.Mobile.Data;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// The APN database beside IXVEVO.Mobile.Data.dll, where the queries read it: installed by
    /// DBUpdate's own setup, then given rows: the values are the parameters @p0, @p1, ...
    /// </summary>
    static class ApnDatabase
    {
        public static void Install()
        {
            // With throwOnError set to true, a missing DBUpdate assembly or type fails the test
            // here instead of giving null.
            Type apnDbSetup = Type.GetType("Installer.DBUpdate.ApnDbSetup, DBUpdate", true);
            // Passing true to Activator.CreateInstance lets it use a non-public constructor, and
            // the test fails unless Install returns true.
            Assert.True((bool)apnDbSetup.GetMethod("Install").Invoke(Activator.CreateInstance(apnDbSetup, true), null));
        }

        public static void Insert(string sql, params object[] values)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.SQLite");
            using (DbConnection connection = factory.CreateConnection())
            {
                // With FailIfMissing=True, Open throws instead of creating an empty file, so an
                // Insert without a prior Install fails here.
                connection.ConnectionString = "Data Source=" + cynotroNapEntities.NapDBFilePath + ";FailIfMissing=True";
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (int i = 0; i < values.Length; i++)
                    {
                        DbParameter parameter = command.CreateParameter();
                        // Parameters are named by position: values[0] binds @p0, values[1] binds
                        // @p1, and so on, so the SQL must use those names in that order.
                        parameter.ParameterName = "@p" + i;
                        parameter.Value = values[i];
                        command.Parameters.Add(parameter);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
