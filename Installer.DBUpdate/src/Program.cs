using System;
using System.IO;
using System.Linq;

namespace Installer.DBUpdate
{
    /// <summary>
    /// Flags, one bit per database and operation, combined with OR. A failed SMS and session log
    /// install gives 2|4 = 6; three failed resets give 8|16|32 = 56. InitializationFailed (-1) has
    /// every bit set, so compare it by equality before testing single flags.
    /// </summary>
    [Flags]
    public enum ReturnCode
    {
        InitializationFailed = -1,

        Success = 0,

        APNInstallFailed = 1 << 0,
        SMSInstallFailed = 1 << 1,
        SessionLogInstallFailed = 1 << 2,

        APNResetFailed = 1 << 3,
        SMSResetFailed = 1 << 4,
        SessionLogResetFailed = 1 << 5,
    }

    /// <summary>
    /// DBUpdate - UI-less programs that runs under user context responsible for
    /// database install/reset, database upgrade needs not to run under admin privilege 
    /// unless the ProgramData needs to be accessed
    /// </summary>
    /// <returns>0 = success; otherwise failure</returns>
    class Program
    {
        static void Main(string[] args)
        {
            // CrashNet - logs unhandled exceptions and resolves assemblies from the application folder
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CrashNet.CurrentDomainUnhandledException);
            // Both handlers are attached before the setup objects are created, so failures during
            // initialization are also covered.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CrashNet.CurrentDomainAssemblyResolve);

            // return value
            ReturnCode returnCode = ReturnCode.InitializationFailed;

            // initialize with empty string first
            string cwd = string.Empty;

            // global objects
            ApnDbSetup apnDbSetup = null;
            SmsDbSetup smsDbSetup = null;
            SessionLogSetup sessionLogDbSetup = null;

            // Any exception here leaves returnCode at InitializationFailed and skips all database
            // work.
            try
            {
                // get current working directory. C# automatically set this to current exe's path
                cwd = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // not necessary, just to make sure
                Directory.SetCurrentDirectory(cwd);

                // instantiate objects
                apnDbSetup = new ApnDbSetup();
                smsDbSetup = new SmsDbSetup();
                sessionLogDbSetup = new SessionLogSetup();

                // done
                returnCode = ReturnCode.Success;
            }
            catch (Exception e)
            {
                Helper.ProcessException("DBUpdate initialization Failed", e, false);
                Console.WriteLine("DBUpdate initialization Failed");
            }

            // Only a run without arguments installs. "install" does nothing, and an unknown first
            // argument only prints usage; both leave the exit code at 0.
            if (returnCode == ReturnCode.Success)
            {
                // if no command line args given
                if (args.Count() == 0)
                {
                    returnCode = Install(apnDbSetup, smsDbSetup, sessionLogDbSetup);
                }
                // explicit install argument: nothing to do
                else if (args[0] == "install")
                {
                }
                // reset argument
                else if (args[0] == "reset")
                {
                    returnCode = Reset(apnDbSetup, smsDbSetup, sessionLogDbSetup);
                }
                else
                {
                    Console.WriteLine(IXVEVO.Mobile.Resource.Properties.Strings.DBUpdate_InvalidArgs);
                }
            }

            // Set instead of returned, so the caller sees -1 or the combined failure bits as the
            // process exit code.
            Environment.ExitCode = (int)returnCode;
        }

        private static ReturnCode Install(ApnDbSetup apnDbSetup, SmsDbSetup smsDbSetup, SessionLogSetup sessionLogDbSetup)
        {
            // All three failure bits start set, and each is cleared only on success. An exception
            // or a false result leaves its bit set.
            ReturnCode returnCode = (ReturnCode.APNInstallFailed | ReturnCode.SMSInstallFailed | ReturnCode.SessionLogInstallFailed);

            try
            {
                // Each database is handled on its own, so a failed APN step does not stop the SMS
                // or session log steps.
                if (apnDbSetup.Install())
                {
                    // unset the bit to indicate success
                    returnCode &= ~ReturnCode.APNInstallFailed;
                }
            }
            catch (Exception e)
            {
                // false keeps the exception text off the console during install.
                Helper.ProcessException("APN Database Install Failed", e, false);
            }
            finally
            {
                // clean up all .bak and .new files, in their full file path, 
                // it's only a temp files, so don't check if it's success
                try
                {
                    // Runs whether Install succeeded or threw. A missing file is not an error for
                    // File.Delete, and any other error is ignored. This also removes a .bak left
                    // by the reset fallback inside Install.
                    File.Delete(apnDbSetup.DbBakFilePath);
                    File.Delete(apnDbSetup.DbNewFilePath);
                }
                catch
                {
                }
            }

            try
            {
                if (smsDbSetup.Install())
                {
                    // unset the bit to indicate success
                    returnCode &= ~ReturnCode.SMSInstallFailed;
                }
            }
            catch (Exception e)
            {
                Helper.ProcessException("SMS Database Install Failed", e, false);
            }
            finally
            {
                // clean up all .bak and .new files, in their full file path, 
                // it's only a temp files, so don't check if it's success
                try
                {
                    File.Delete(smsDbSetup.DbBakFilePath);
                    File.Delete(smsDbSetup.DbNewFilePath);
                }
                catch
                {
                }
            }

            try
            {
                if (sessionLogDbSetup.Install())
                {
                    // unset the bit to indicate success
                    returnCode &= ~ReturnCode.SessionLogInstallFailed;
                }
            }
            catch (Exception e)
            {
                Helper.ProcessException("SessionLog Database Install Failed", e, false);
            }
            finally
            {
                // clean up all .bak and .new files, in their full file path, 
                // it's only a temp files, so don't check if it's success
                try
                {
                    File.Delete(sessionLogDbSetup.DbBakFilePath);
                    File.Delete(sessionLogDbSetup.DbNewFilePath);
                }
                catch
                {
                }
            }

            return returnCode;
        }

        private static ReturnCode Reset(ApnDbSetup apnDbSetup, SmsDbSetup smsDbSetup, SessionLogSetup sessionLogDbSetup)
        {
            // Reset uses the upper three bits (8, 16, 32), so its failures never overlap the
            // install codes.
            ReturnCode returnCode = (ReturnCode.APNResetFailed | ReturnCode.SMSResetFailed | ReturnCode.SessionLogResetFailed);

            // Unlike Install, only the .new file is removed afterwards; a .bak made by a reset is
            // kept.
            try
            {
                if (apnDbSetup.Reset())
                {
                    // unset the bit to indicate success
                    returnCode &= ~ReturnCode.APNResetFailed;
                }
            }
            catch (Exception e)
            {
                // true prints the exception message, because reset is run by hand from the
                // console.
                Helper.ProcessException("APN Database Reset Failed", e, true);
            }
            finally
            {
                // clean up temp file, in its full file path
                File.Delete(apnDbSetup.DbNewFilePath);
            }

            try
            {
                if (smsDbSetup.Reset())
                {
                    // unset the bit to indicate success
                    returnCode &= ~ReturnCode.SMSResetFailed;
                }
            }
            catch (Exception e)
            {
                Helper.ProcessException("SMS Database Reset Failed", e, true);
            }
            finally
            {
                // clean up temp file, in its full file path
                File.Delete(smsDbSetup.DbNewFilePath);
            }

            try
            {
                if (sessionLogDbSetup.Reset())
                {
                    // unset the bit to indicate success
                    returnCode &= ~ReturnCode.SessionLogResetFailed;
                }
            }
            catch (Exception e)
            {
                Helper.ProcessException("SessionLog Database Reset Failed", e, true);
            }
            finally
            {
                // clean up temp file, in its full file path
                File.Delete(sessionLogDbSetup.DbNewFilePath);
            }

            return returnCode;
        }
    }
}
