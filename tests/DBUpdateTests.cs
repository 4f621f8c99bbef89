/*
 * Runs DBUpdate.exe as a separate process against real files. Each test instance copies the built
 * binaries into its own temporary app folder and writes a shell script that prepares the isolated
 * /usr/share, and Dispose deletes the whole folder afterwards. Run starts that script through
 * unshare and returns DBUpdate's exit code and standard output. Version reads the newest
 * recordindex of each database, so the tests can check what install, reset and argument handling
 * left behind.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IXVEVO.Tests
{
    /// <summary>
    /// Runs DBUpdate.exe under Mono from a fresh copy of the program in a temporary folder (the APN
    /// database lands beside IXVEVO.Mobile.Data.dll). Mono's CommonApplicationData is the fixed
    /// /usr/share, so each run gets its own mount namespace (unshare, as root) in which the
    /// folder's data/ is bound on /usr/share/IXVEVO, over an overlay of /usr/share: a real install
    /// there is neither seen nor touched.
    /// </summary>
    public class DBUpdateTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own GUID-named root
        /// and cannot see another test's files.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "dbupdate-" + Guid.NewGuid().ToString("N"));
        readonly string app, data;

        public DBUpdateTests()
        {
            app = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
            data = Directory.CreateDirectory(Path.Combine(root, "data")).FullName;
            // ov and ovw are the overlay's upper and work directories named in run.sh, so writes
            // to /usr/share inside the namespace end up in ov.
            Directory.CreateDirectory(Path.Combine(root, "ov"));
            Directory.CreateDirectory(Path.Combine(root, "ovw"));
            // CodeBase is the test assembly's location as a URI, and LocalPath turns it into the
            // build folder whose binaries are copied.
            string bin = Path.GetDirectoryName(new Uri(typeof(DBUpdateTests).Assembly.CodeBase).LocalPath);
            foreach (string pattern in new[] { "*.dll", "*.exe", "*.config" })
                foreach (string file in Directory.GetFiles(bin, pattern))
                    File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
            // The && chain stops at the first failing mount, exec replaces the shell with mono so
            // the exit code and output Run sees are DBUpdate's own, and "$@" passes Run's
            // arguments through.
            File.WriteAllText(Path.Combine(root, "run.sh"),
                "mount -t overlay overlay -o lowerdir=/usr/share,upperdir=" + root + "/ov,workdir=" + root + "/ovw /usr/share" +
                " && mkdir -p /usr/share/IXVEVO && mount --bind " + data + " /usr/share/IXVEVO" +
                " && cd " + app + " && exec mono DBUpdate.exe \"$@\"\n");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        int Run(string args, out string output)
        {
            // unshare -m needs root. The args string goes to sh as words after the script path, so
            // an empty string runs DBUpdate with no arguments.
            ProcessStartInfo psi = new ProcessStartInfo("unshare", "-m sh " + root + "/run.sh " + args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            // MONO_IOMAP=all makes Mono map Windows-style paths, such as backslashes or a
            // different letter case, onto the files that exist.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Any path DBUpdate builds from %appdata% falls inside root, so Dispose removes it
            // along with everything else.
            psi.EnvironmentVariables["appdata"] = root;
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to the end before waiting, so a child that fills the
                // pipe buffer cannot block WaitForExit.
                output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "DBUpdate did not finish");
                return p.ExitCode;
            }
        }

        /// <summary>
        /// The APN database sits beside the binaries in app, while the SMS and session log
        /// databases go to data, which is bound on /usr/share/IXVEVO.
        /// </summary>
        string Nap { get { return Path.Combine(app, "hpqnap.ext"); } }
        string Sms { get { return Path.Combine(data, "hpqsms.db"); } }
        string SessionLog { get { return Path.Combine(data, "hpqsessionlog.db"); } }

        // the newest row of each version table, read as the sqlite3 tool would
        static long Version(string file, string table)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory("System.Data.SQLite");
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + file + ";FailIfMissing=True";
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT max(recordindex) FROM " + table;
                    // max over a table with rows comes back as a long. On an empty table it gives
                    // DBNull, and the cast then throws.
                    return (long)command.ExecuteScalar();
                }
            }
        }

        long[] Versions()
        {
            return new[] { Version(Nap, "apndbversion"), Version(Sms, "smsdbversion"), Version(SessionLog, "sessionlogdbversion") };
        }

        [Fact]
        public void InstallOnEmptyFolderCreatesTheThreeDatabases()
        {
            string output;
            Assert.Equal(0, Run("", out output));

            // After a fresh install, each of the three version tables has 1 as its newest
            // recordindex.
            Assert.Equal(new long[] { 1, 1, 1 }, Versions());
            string[] files = Array.ConvertAll(Directory.GetFiles(data), Path.GetFileName);
            Array.Sort(files);
            // data holds exactly these two files after the install: the APN database is not there,
            // and neither is any backup.
            Assert.Equal(new[] { "hpqsessionlog.db", "hpqsms.db" }, files);
            // A completed install leaves no .new file beside the APN database.
            Assert.False(File.Exists(Nap + ".new"));
        }

        [Fact]
        public void ResetReplacesACorruptDatabaseAndKeepsItsBackup()
        {
            string output;
            Assert.Equal(0, Run("", out output));
            File.WriteAllText(Sms, "not a database");

            // reset moves the unreadable file aside as .bak and creates a new database, then exits
            // with 0.
            Assert.Equal(0, Run("reset", out output));

            Assert.Equal("not a database", File.ReadAllText(Sms + ".bak"));
            Assert.Equal(new long[] { 1, 1, 1 }, Versions());
        }

        [Fact]
        public void InstallSetsOnlyTheBitOfTheDatabaseItCannotInstall()
        {
            // unreadable SMS database and a backup in the way: the reset fallback refuses
            File.WriteAllText(Sms, "not a database");
            File.WriteAllText(Sms + ".bak", "earlier backup");

            string output;
            // Per the test's name, exit code 2 is the bit for the SMS database alone: that file
            // stays untouched, while the APN and session log databases are still created.
            Assert.Equal(2, Run("", out output));

            Assert.Equal("not a database", File.ReadAllText(Sms));
            Assert.True(File.Exists(Nap) && File.Exists(SessionLog));
        }

        [Fact]
        public void UnknownArgumentPrintsUsageAndExitsZero()
        {
            string output;
            // An unknown argument is expected to print the usage text from the resource strings
            // and exit with 0 without creating any database.
            Assert.Equal(0, Run("bogus", out output));

            Assert.Contains(IXVEVO.Mobile.Resource.Properties.Strings.DBUpdate_InvalidArgs, output);
            Assert.False(File.Exists(Nap));
            Assert.Empty(Directory.GetFiles(data));
        }
    }
}
