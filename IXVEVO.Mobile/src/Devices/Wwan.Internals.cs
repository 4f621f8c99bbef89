/*
 * Turns raw device notifications and readings from the wwan object into the properties this class
 * shows: bearer-class labels, a roaming flag adjusted by provider rules, module identity from USB
 * IDs, identity fields from a feature string, and connection statistics refreshed every second.
 * The notification handlers hand their work to ProcessHelper.UiThreadTryInvoke and finish with
 * UpdateProperties, so dependent values are set before anything reads them. Online activation
 * picks an external program by provider name, runs it between wwan.BeginActivation and
 * wwan.EndActivation, and afterwards undoes any temporary install or registry change. Network scan
 * results arrive as one delimited string; they are parsed, filtered by the preferred network
 * class, merged by PLMN and ordered. Shared network rules, parsed from the provider profile's
 * Overrides string, can replace the operator name or clear roaming for matching PLMNs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Management;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;


using IXVEVO.Mobile.Data;
using Mobile = IXVEVO.Mobile.Data;

using IXVEVO.Mobile.Helper;

using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.ProviderProfiles;

namespace IXVEVO.Mobile.Devices
{
    public partial class Wwan : PowerDevice, IConnection, ISignal, IDisposable
    {
        /// <summary>
        /// Maps the data class to a label in internalBearerClass, then re-runs UpdateSignalStrength
        /// with the device's current reading. A failure in that refresh is only logged, so the new
        /// label is kept either way.
        /// </summary>
        private void UpdateBearerClass(DataClassType dataClass)
        {
            string bearerClass = null;
            switch (dataClass)
            {
                // These values give an empty label, so no generation text is shown for them.
                case DataClassType.None:
                case DataClassType.Umb:
                case DataClassType.Umb_1:
                case DataClassType.Custom:
                    bearerClass = string.Empty;
                    break;

                case DataClassType.Gprs:
                case DataClassType.Edge:
                case DataClassType.Gsm:
                    bearerClass = Strings.BearerClass2G;
                    break;

                // These values always give the 3G label, whatever the provider or module.
                case DataClassType.OneXRtt:
                case DataClassType.OneXEvdo:
                case DataClassType.OneXEvdo_1:
                case DataClassType.OneXEvdoRevA:
                case DataClassType.OneXEvdoRevA_1:
                case DataClassType.OneXEvdoRevB:
                case DataClassType.OneXEvdoRevB_1:
                case DataClassType.OneXEvdv:
                case DataClassType.OneXEvdv_1:
                case DataClassType.OneX3Rtt:
                case DataClassType.OneX3Rtt_1:
                    bearerClass = Strings.BearerClass3G;
                    break;

                // These start as the 3G label. Only for one exact provider name and the modules
                // listed below do they become 4G. For example, Hspa on a Gobi3000 whose firmware
                // passes IsGobi4GSupportedFirmware shows 4G, the same module with other firmware
                // stays 3G, and a module not listed stays 3G.
                case DataClassType.Umts:
                case DataClassType.Hsdpa:
                case DataClassType.Hsupa:
                case DataClassType.Hspa:
                case DataClassType.HspaPlus:
                    bearerClass = Strings.BearerClass3G;
                    // The provider name is compared exactly and case-sensitively, so a name that
                    // differs in case or spacing keeps the 3G label.
                    if (ProviderName == "AT&T")
                    {
                        switch (Module)
                        {
                            case ModuleType.EMP5321:
                            case ModuleType.GobiLTE:
                            case ModuleType.HWMU736:
                            case ModuleType.HWME906E:
                            case ModuleType.Gobi5000:
                            case ModuleType.HWME936:
                            case ModuleType.WW_1_S3:
                            case ModuleType.NA_1_S3:
                                bearerClass = Strings.BearerClass4G;
                                break;

                            // Gobi3000 is promoted only when the firmware check on
                            // Instance.FirmwareRevision passes; otherwise the 3G label set above
                            // remains.
                            case ModuleType.Gobi3000:
                                if (IXVEVO.Mobile.Helper.WwanHelper.IsGobi4GSupportedFirmware(Instance.FirmwareRevision))
                                {
                                    bearerClass = Strings.BearerClass4G;
                                }
                                break;
                        }

                    }
                    break;

                // For the same provider name the LTE label is the 4G text, a space, then the LTE
                // text; every other provider gets the 4G text alone.
                case DataClassType.Lte:
                    bearerClass = Strings.BearerClass4G;
                    if (ProviderName == "AT&T")
                    {
                        bearerClass = Strings.BearerClass4G + " " + Strings.DataClassLte;
                    }
                    break;

                // Any value not listed falls back to its enum name, and an undefined numeric value
                // prints as its number, so an unknown data class is still shown rather than left
                // blank.
                default:
                    bearerClass = dataClass.ToString();
                    break;
            }

            internalBearerClass = bearerClass;

            try
            {
                UpdateSignalStrength(wwan.SignalStrength);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Wwan.UpdateBearerClass:" + ex.Message);
            }

            Global.Log.Verbose("Bearer Class: " + internalBearerClass);
        }

        /// <summary>
        /// Logs the raw value and queues the update through ProcessHelper.UiThreadTryInvoke.
        /// Inside, FixDataClass normalizes the raw number once, and the same fixed value feeds both
        /// UpdateDataClass and UpdateBearerClass so the two cannot disagree. UpdateProperties runs
        /// last so it sees both new values.
        /// </summary>
        protected void InternalDataClassChanged(uint dataClass)
        {
            Global.Log.TraceIn();
            Global.Log.Information("Data class changed: {0}", dataClass);
            
            ProcessHelper.UiThreadTryInvoke(delegate
            {
                var d = FixDataClass(dataClass);
                UpdateDataClass(d);
                UpdateBearerClass(d);
                UpdateProperties();
            });

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Works in two stages that can only turn roaming off. First, a case-insensitive match of
        /// operatorName against the provider profile's comma-separated Mno list clears it; then the
        /// shared network rules are checked against GsmPlmn. For example, Mno "X,Y" with
        /// operatorName "y" gives not roaming. A false input is never changed to true.
        /// </summary>
        private void UpdateRoaming(bool isRoaming)
        {
            Global.Log.Verbose("Roaming (before rules): " + isRoaming);

            if (isRoaming)
            {
                // check Mno. If operator name is in list, set roaming to false
                string mnoString = null;
                if (ProviderProfile != null)
                {
                    mnoString = ProviderProfile.Mno;
                }

                // Without a profile, an Mno value or an operator name, this first stage is skipped
                // and only the PLMN rules can still clear roaming.
                if (!string.IsNullOrEmpty(mnoString) && !string.IsNullOrEmpty(operatorName))
                {
                    // Entries are compared as split, with no trimming, so any space around a comma
                    // becomes part of that entry.
                    string[] mnoList = mnoString.Split(',');
                    foreach (string mno in mnoList)
                    {
                        if (string.Compare(mno, operatorName, true) == 0)
                        {
                            isRoaming = false;
                        }
                    }
                }
            }

            // The PLMN rules are consulted only when the Mno check left roaming set.
            if (isRoaming)
            {
                isRoaming = RoamingWithRules(isRoaming, GsmPlmn);
            }

            internalIsRoaming = isRoaming;
            Global.Log.Verbose("Roaming (with rules): " + internalIsRoaming);
        }

        /// <summary>
        /// When the device can communicate with the network, UpdateNetworkProperties runs instead
        /// and the passed flag is not applied here; the flag is used only in the other case.
        /// UpdateProperties always runs afterwards inside the same queued call.
        /// </summary>
        private void InternalIsRoamingChanged(bool isRoaming)
        {
            Global.Log.TraceIn();
            Global.Log.Information("Roaming changed: {0}", isRoaming);
            
            ProcessHelper.UiThreadTryInvoke(delegate
            {
                if (CanCommunicateWithNetwork)
                {
                    UpdateNetworkProperties();
                }
                else
                {
                    UpdateRoaming(isRoaming);
                }
                UpdateProperties();
            });

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Sets Module and ModuleName from the device state and USB IDs. NotPresent gives Module
        /// None and PowerOff gives Unknown; both clear VID and PID. In other states VID and PID are
        /// read in separate try blocks, so a failure in one still lets the other be read. Each
        /// failure is logged and passed to DeviceException.HandleBadDeviceError.
        /// </summary>
        private void UpdateModule(DeviceState newState)
        {
            ModuleType module = ModuleType.Unknown;
            String moduleName = Strings.Unknown;

            if (newState == DeviceState.NotPresent || newState == DeviceState.PowerOff)
            {
                UsbVid = null;
                UsbPid = null;
                module = (newState == DeviceState.NotPresent) ? ModuleType.None : ModuleType.Unknown;
            }
            else
            {
                try
                {
                    UsbVid = wwan.Vid;
                }
                catch (Exception e)
                {
                    Global.Log.Error("Update VID failed: " + e.Message);
                    DeviceException.HandleBadDeviceError(e);
                }

                try
                {
                    UsbPid = wwan.Pid;
                }
                catch (Exception e)
                {
                    Global.Log.Error("Update PID failed: " + e.Message);
                    DeviceException.HandleBadDeviceError(e);
                }

                // A module is identified only when both IDs are present and the VID equals this
                // fixed value. Both IDs are upper-cased, so "03f0" and "03F0" match alike. A PID
                // not in the table leaves Unknown with the Strings.Unknown name.
                if (!string.IsNullOrEmpty(UsbPid) && !string.IsNullOrEmpty(UsbVid) && UsbVid.ToUpperInvariant() == "03F0")
                {
                    switch (UsbPid.ToUpperInvariant())
                    {
                        case "1F1D":
                            module = ModuleType.Gobi1000;
                            moduleName = "IXVEVO un2400 Mobile Broadband Module";
                            break;

                        case "251D":
                            module = ModuleType.Gobi2000;
                            moduleName = "IXVEVO un2420 Mobile Broadband Module";
                            break;

                        case "261D":
                            module = ModuleType.EMP3607_850;
                            moduleName = "IXVEVO hs2320 HSPA Mobile Broadband Module";
                            break;

                        case "271D":
                            module = ModuleType.EMP3607_900;
                            moduleName = "IXVEVO hs2330 HSPA Mobile Broadband Module";
                            break;

                        case "301D":
                            module = ModuleType.EMP3307_850;
                            moduleName = "IXVEVO lc2000 Mobile Broadband Module";
                            break;

                        case "2F1D":
                            module = ModuleType.EMP3307_900;
                            moduleName = "IXVEVO lc2010 Mobile Broadband Module";
                            break;

                        case "3A1D":
                            module = ModuleType.EMP5521;
                            moduleName = "hs2340 HSPA+ Mobile Broadband Module";
                            break;

                        case "3D1D":
                            module = ModuleType.EMP5321;
                            moduleName = "hs2350 HSPA+ Mobile Broadband Module";
                            break;

                        case "371D":
                            module = ModuleType.Gobi3000;
                            moduleName = "IXVEVO un2430 Mobile Broadband Module";
                            break;

                        case "421D":
                            module = ModuleType.GobiLTE;
                            moduleName = "IXVEVO lt2523 Mobile Broadband Module";
                            break;

                        case "411D":
                            module = ModuleType.GobiLTE_VZW;
                            moduleName = "IXVEVO lt2522 Mobile Broadband Module";
                            break;

                        case "931D":
                            module = ModuleType.HWME936;
                            moduleName = "IXVEVO lt4110 LTE/HSPA+ 4G Mobile Network Device";
                            break;

                        case "521D":
                            module = ModuleType.HWMU736;
                            moduleName = "IXVEVO hs3110 HSPA+ Mobile Broadband Module";
                            break;

                        case "581D":
                            module = ModuleType.HWME906E;
                            moduleName = "IXVEVO lt4112 Gobi 4G Module Network Device";
                            break;

                        case "4E1D":
                            module = ModuleType.Gobi5000;
                            moduleName = "IXVEVO lt4111 LTE/EV-DO/HSPA+ Mobile Broadband Module Network Device";
                            break;

                        case "911D":
                            module = ModuleType.NA_1_S3;
                            moduleName = "IXVEVO lt4211 Gobi 4G Network Adapter";
                            break;

                        case "9D1D":
                            module = ModuleType.WW_1_S3;
                            moduleName = "IXVEVO lt4210 Gobi 4G Network Adapter";
                            break;
                    }
                }
            }

            // Both properties are assigned on every path, so an identity from an earlier state
            // never outlives a state change.
            Module = module;
            ModuleName = moduleName;
        }

        /// <summary>
        /// Reads the device's feature string once and copies tagged fields out of it through an
        /// hpSml object; each property takes the value hpSml returns for its tag. If the read
        /// throws, feature stays null and no property is touched, so earlier values stay in place.
        /// </summary>
        private void UpdateGetFeatures()
        {
            Global.Log.TraceIn();

            string feature = null;

            try
            {
                feature = wwan.Features;
                Global.Log.Verbose("UpdateGetFeatures: " + feature);
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
                DeviceException.HandleBadDeviceError(e);
            }

            if (feature != null)
            {
                var hpSmlObj = new hpSml(feature);

                // The "WT" number is cast straight to TechnologyType; the cast does no validation,
                // so an undefined number is kept as it is.
                TechnologyTypeSupported = (TechnologyType) hpSmlObj.GetUint("WT");

                GsmIccid = hpSmlObj.Get("ICC");
                GsmImei = hpSmlObj.Get("IME");
                CdmaMeid = hpSmlObj.Get("MEI");
                CdmaEsn = hpSmlObj.Get("ESN");
                CdmaHomeSid = hpSmlObj.Get("HSI");
                CdmaMin = hpSmlObj.Get("MIN");
                CdmaPrl = hpSmlObj.Get("PRL");

                PhoneNumber = hpSmlObj.Get("PHN");

                FirmwareRevision = hpSmlObj.Get("FWR");
                GobiBootloaderVersion = hpSmlObj.Get("GBL");
                EmpCustomizationVersion = hpSmlObj.Get("ECV");
                

                Global.Log.Verbose("Technology Type Supported: " + TechnologyTypeSupported);
                Global.Log.Verbose("Phone Number: " + PhoneNumber);
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Fills ConnectionTime, BytesSent and BytesReceived only while State is Connected.
        /// Otherwise, or when the device query fails, all three become empty strings so no stale
        /// figures are left showing.
        /// </summary>
        private void UpdateConnectionData()
        {
            if (State == DeviceState.Connected)
            {
                ulong time = 0, sent = 0, received = 0;

                try
                {
                    wwan.GetConnectionData(out time, out sent, out received);
                    // The device reports whole seconds, formatted by TimeSpan: 3725 gives
                    // "01:02:05", and 90061 gives "1.01:01:01" with a day prefix.
                    ConnectionTime = TimeSpan.FromSeconds(time).ToString();
                    BytesSent = ResourceHelper.DataString(sent);
                    BytesReceived = ResourceHelper.DataString(received);
                }
                catch (Exception e)
                {
                    Global.Log.Error(e.Message);
                    DeviceException.HandleBadDeviceError(e);
                    ConnectionTime = BytesSent = BytesReceived = String.Empty;
                }
            }
            else
            {
                ConnectionTime = BytesSent = BytesReceived = String.Empty;
            }
        }

        /// <summary>
        /// Does nothing if a timer already exists, so repeated calls never stack timers. The first
        /// refresh is queued at once so figures appear without waiting a full second, and later
        /// refreshes come from a one-second DispatcherTimer.
        /// </summary>
        private void StartConnectionTimer()
        {
            if (connectionTimer == null)
            {
                ProcessHelper.UiThreadTryInvoke(delegate { UpdateConnectionData(); });

                connectionTimer = new DispatcherTimer();
                connectionTimer.Interval = new TimeSpan(0, 0, 1);
                connectionTimer.Tick += connectionTimer_Tick;
                connectionTimer.Start();
            }
        }

        /// <summary>
        /// Each tick goes through UiThreadTryInvoke like the first refresh, so every update of the
        /// three fields follows the same path.
        /// </summary>
        private void connectionTimer_Tick(object sender, EventArgs e)
        {
            ProcessHelper.UiThreadTryInvoke(delegate { UpdateConnectionData(); });
        }

        /// <summary>
        /// Unhooking the handler and nulling the field lets StartConnectionTimer create a fresh
        /// timer later. The final UpdateConnectionData call runs directly and clears the fields
        /// once State is no longer Connected.
        /// </summary>
        private void StopConnectionTimer()
        {
            if (connectionTimer != null)
            {
                connectionTimer.Stop();
                connectionTimer.Tick -= connectionTimer_Tick;
                connectionTimer = null;
                UpdateConnectionData();
            }
        }

        /// <summary>
        /// Casts the raw result to PinPukResult and passes it, with the tries left, to ix when ix
        /// is set; with ix null the result is dropped.
        /// </summary>
        private void InternalPinPukCompleted(uint triesLeft, uint pinPukResult)
        {
            if (ix != null)
            {
                ix((uint)triesLeft, (PinPukResult)pinPukResult);
            }
        }

        /// <summary>
        /// Casts the raw state to ActivationSessionState and passes it to iy only when iy is set.
        /// </summary>
        private void InternalActivationSessionStateChanged(uint activationSessionState)
        {
            if (iy != null)
            {
                iy((ActivationSessionState)activationSessionState);
            }
        }

        #region methods for launching activation apps

        /// <summary>
        /// Chooses an activation program from ProviderName, checks that its files exist, runs it,
        /// and waits for it with the device in activation mode. It returns true only when State
        /// reads Ready after all cleanup and a final 500 ms pause. Unknown providers or missing
        /// files show a message and return false without starting anything.
        /// </summary>
        private bool OnlineActivation()
        {
            Global.Log.TraceIn();
            Boolean ret = false;

            String fileName = null;
            String arguments = null;
            // The provider branches below may turn the window off or back on.
            Boolean showWindow = true; // assume the apps will have a UI
            String verb = String.Empty;
            Boolean useShellExecute = false;
            // A timeout of -1 makes WaitForExit wait with no limit, so the kill branch below is
            // reached only if this value is changed.
            Int32 activationTimeOut = -1;
            Boolean killProcessOnTimeOut = false;
            Boolean installCertificate = false;
            Boolean warningDisabled = false;
            // The registry value read before any change, kept so it can be written back after the
            // activation program exits.
            UInt32 originalCertificateRevocationSetting = 0;
            String gobiDll = null;
            Boolean knownProvider = false;
            Boolean isDssEmbeddedInstalled = false;
            Boolean wasDssEmbeddedInstalled = false;

            // Get the directory of our executable for fully qualified paths to child executables
            String appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            switch (ProviderName)
            {
                // The DLL sits in a subfolder of this assembly's folder and is named for the
                // module by WwanHelper.GobiDllName. The program is looked for in that same folder
                // and gets the quoted modem name after "-t" and the quoted DLL path after "-w".
                case "Verizon Wireless":
                    gobiDll = Path.Combine(appDir + Path.DirectorySeparatorChar + "QuickAccess", IXVEVO.Mobile.Helper.WwanHelper.GobiDllName(Module) + ".dll");

                    fileName = Path.Combine(Path.GetDirectoryName(gobiDll), "QuickAccess.exe");
                    arguments = "-t \"" + IXVEVO.Mobile.Helper.WwanHelper.GobiModemName(Module) + "\" -w \"" + gobiDll + "\"";
                    knownProvider = true;
                    break;

                // This branch uses a hidden program in the app folder by default. It is replaced
                // only for a Gobi3000 on Windows 7 or later.
                case "Sprint":
                    fileName = Path.Combine(appDir, "ValreRex.exe");
                    showWindow = false;

                    // FOR GOBI 3K WIN7 DEVICES ONLY - USE "DSSEmbedded.exe" activator
                    if (Module == ModuleType.Gobi3000 && SystemHelper.IsWin7OrLater())
                    {
                        // The alternative program is searched for in this order: the app folder,
                        // its DSSEmbedded subfolder, the installed Program Files locations, and
                        // finally an install from the bundled MSI.
                        var fileListInAppDirectory = GetFullFileNameIfFound(appDir, dssEmbeddedExe);
                        if (fileListInAppDirectory == null)
                        {
                            fileListInAppDirectory = GetFullFileNameIfFound(appDir + Path.DirectorySeparatorChar + "DSSEmbedded", dssEmbeddedExe);
                        }

                        // Only when the program was found in one of the app folders: a notice is
                        // shown, then rootsupd.exe from the same folder runs elevated with /q and
                        // is waited on. Its failure is only logged, and activation goes on.
                        if (fileListInAppDirectory != null)
                        {
                            MessageNotification.Show(Strings.ActivationDialogAcceptSecurityAlerts,
                                MessageBoxImage.Asterisk);
                            string rootsupdExe = Path.Combine(Path.GetDirectoryName(fileListInAppDirectory), "rootsupd.exe");
                            if (File.Exists(rootsupdExe))
                            {
                                var rootsupdStartInfo = new ProcessStartInfo(rootsupdExe, "/q")
                                {
                                    Verb = "runas",
                                    CreateNoWindow = true,
                                    UseShellExecute = true
                                };
                                try
                                {
                                    Global.Log.Information("Running rootsupd.exe /q");
                                    Process.Start(rootsupdStartInfo).WaitForExit();
                                    Global.Log.Information("rootsupd.exe has exited normally");
                                }
                                catch (Exception reex)
                                {
                                    Global.Log.Error("Exception running rootsupd.exe: {0}", reex.Message);
                                }
                            }
                        }

                        if (fileListInAppDirectory == null)
                        {
                            fileListInAppDirectory = DssEmbeddedInstalledPath();
                        }

                        // wasDssEmbeddedInstalled records that this call did the install, so the
                        // program is uninstalled again after activation.
                        if (fileListInAppDirectory == null)
                        {
                            wasDssEmbeddedInstalled = InstallSprintDss();
                            if (wasDssEmbeddedInstalled)
                            {
                                fileListInAppDirectory = DssEmbeddedInstalledPath();
                            }
                        }

                        // Once found, the program runs elevated through the shell with a window.
                        // The per-user registry warning value is set to 0 only when it is not
                        // already 0, and warningDisabled records whether it must be written back
                        // later.
                        if (fileListInAppDirectory != null)
                        {
                            fileName = fileListInAppDirectory;
                            showWindow = true;
                            useShellExecute = true;
                            verb = "runas";

                            originalCertificateRevocationSetting = GetIECertificateRevocationWarning();
                            if (originalCertificateRevocationSetting != 0)
                            {
                                warningDisabled = SetIECertificateRevocationWarning(0);
                            }
                        }
                    }
                    knownProvider = true;
                    break;

                // An unrecognized provider leaves knownProvider false, so the checks below show an
                // error and nothing is launched.
                default:
                    Global.Log.Error("Invalid provider name: {0}", ProviderName);
                    break;
            }

            #region Determine if we will allow the call to launch the Process and then start it
            // The checks run in order: unknown provider, missing program, then missing DLL. The
            // DLL check applies only when gobiDll was set by the first provider branch. The first
            // failing check ends the method with false.
            if (!knownProvider)
            {
                MessageNotification.Show(String.Format(Strings.ActivationDialogProviderNotSupported, ProviderName), MessageBoxImage.Error);
                Global.Log.Error("Invalid provider name: {0}", ProviderName);
            }
            else if (!File.Exists(fileName))
            {
                MessageNotification.Show(String.Format(Strings.FileMissingStr, fileName), MessageBoxImage.Error);
                Global.Log.Error("File {0} could not be found", fileName);
            }
            else if (gobiDll != null && !File.Exists(gobiDll))
            {
                MessageNotification.Show(String.Format(Strings.FileMissingStr, gobiDll), MessageBoxImage.Error);
                Global.Log.Error("File {0} could not be found", gobiDll);
            }
            else
            {
                // For that provider, the per-device file named after the MEID in the common
                // application data folder is moved aside before launch. For example, with MEID
                // "A1", "A1.qa" becomes "A1.qa.backup", replacing any older backup, so the
                // original path is empty when the program starts.
                if (providerName == "Verizon Wireless")
                {
                    string databaseDir = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "Verizon Wireless" + Path.DirectorySeparatorChar +  "QuickAccess");

                    if (Directory.Exists(databaseDir))
                    {
                        string meid = this.CdmaMeid;

                        string qaDbFile = Path.Combine(databaseDir, meid + ".qa");
                        if (File.Exists(qaDbFile ))
                        {
                            string qaDbBackup = Path.Combine(databaseDir, meid + ".qa.backup");
                            if ( File.Exists(qaDbBackup) )
                            {
                                File.Delete(qaDbBackup);
                            }

                            // The backup was just deleted if it existed, so the target is free;
                            // File.Move throws when its target already exists.
                            if (!File.Exists(qaDbBackup ))
                            {
                                File.Move(qaDbFile, qaDbBackup);
                            }
                        }
                    }
                }

                // In activation mode, disable device state polling
                try
                {
                    // LAUNCH THE ACTIVATION APP
                    wwan.BeginActivation();

                    // Null arguments become an empty string, and CreateNoWindow is the inverse of
                    // showWindow. The "runas" verb takes effect only with UseShellExecute true,
                    // which only the elevated branch sets.
                    var activationStartInfo = new ProcessStartInfo(fileName, arguments ?? string.Empty)
                    {
                        UseShellExecute = useShellExecute,
                        CreateNoWindow = !showWindow,
                        Verb = verb ?? string.Empty
                    };

                    Global.Log.Verbose("Launching process {0}, Arguments: {1}", fileName, arguments ?? string.Empty);

                    Process activationProcess = Process.Start(activationStartInfo);

                    // This call blocks the current thread until the program exits, or until
                    // activationTimeOut when that is not -1.
                    bool activationExited = activationProcess.WaitForExit(activationTimeOut);
                    if (activationExited)
                    {
                        Global.Log.Verbose("Process has exited with code {0}", activationProcess.ExitCode);
                    }
                    else
                    {
                        Global.Log.Verbose("Process has not exited");
                        if (killProcessOnTimeOut)
                        {
                            Global.Log.Verbose("Killing rogue process");
                            activationProcess.Kill();
                        }
                    }

                    // After EndActivation the device gets 100 ms to leave activation mode. If
                    // State still reads Activation, Reset is called to force it out.
                    Global.Log.Verbose("Telling prireLor to end Activation mode");
                    wwan.EndActivation();
                    Global.Log.Verbose("Should no longer be in Activation mode");
                    Thread.Sleep(100);
                    if (this.State == DeviceState.Activation)
                    {
                        Global.Log.Verbose("Wwan device still in Activation state.  Resetting device.");
                        this.Reset();
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Error("Exception {0}", e.Message);
                    try
                    {
                        wwan.EndActivation();
                    }
                    catch (Exception endEx)
                    {
                        Global.Log.Error("Exception {0}", endEx.Message);
                    }
                    DeviceException.HandleBadDeviceError(e);
                }

                // This cleanup runs after the try block whether the launch succeeded or not, so a
                // temporary install and the registry change are both undone.
                if (wasDssEmbeddedInstalled)
                {
                    UninstallSprintDss();
                }

                if (warningDisabled)
                {
                    SetIECertificateRevocationWarning(originalCertificateRevocationSetting);
                }

                // A final pause before State is read for the return value.
                Thread.Sleep(500);

                ret = this.State == DeviceState.Ready;
            }
            #endregion
            Global.Log.TraceOut("Returning {0}", ret);
            return ret;
        }

        /// <summary>
        /// Returns 0 when the key cannot be opened. Otherwise it returns whatever
        /// RegistryHelper.GetValue gives, with 0u passed as the default.
        /// </summary>
        private static UInt32 GetIECertificateRevocationWarning()
        {
            UInt32 value = 0;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(ieCertificateRevocationKey);
            if (key != null)
            {
                value = RegistryHelper.GetValue(key, ieCertificateRevocationValue, 0u);
            }
            return value;
        }

        /// <summary>
        /// Returns false when the key cannot be opened for writing. When the current value already
        /// equals the requested one it returns true without writing; otherwise it returns
        /// RegistryHelper.SetValue's result. For example, restoring a value that is already back in
        /// place succeeds without a write.
        /// </summary>
        private static Boolean SetIECertificateRevocationWarning(UInt32 certificateRevocationWarning)
        {
            Boolean success = false;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(ieCertificateRevocationKey, true);
            if (key != null)
            {
                if (certificateRevocationWarning == GetIECertificateRevocationWarning())
                {
                    success = true;
                }
                else
                {
                    success = RegistryHelper.SetValue(key, ieCertificateRevocationValue, certificateRevocationWarning);
                }
            }
            return success;
        }

        /// <summary>
        /// Returns the combined path only when a file exists there, otherwise null. Null arguments
        /// throw before any file check.
        /// </summary>
        private static string GetFullFileNameIfFound(string path, string file)
        {
            string ret = null;

            if (path == null)
            {
                throw new ArgumentNullException(path);
            }

            if (file == null)
            {
                throw new ArgumentNullException(file);
            }

            string fileName = Path.Combine(path, file);
            if (File.Exists(fileName))
            {
                ret = fileName;
            }

            return ret;
        }

        /// <summary>
        /// The relative part starts with a separator, so it is appended by string concatenation;
        /// Path.Combine would treat such a rooted second argument as the whole path and drop the
        /// Program Files root. The "(x86)" variant is checked before the plain Program Files
        /// folder, and null is returned if neither holds the program.
        /// </summary>
        private static string DssEmbeddedInstalledPath()
        {
            string ret = null;

            string relativePathFromProgramFilesRoot =
                Path.DirectorySeparatorChar +
                "Sprint" + Path.DirectorySeparatorChar +
                "SelfService";

            var pfpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            var pf32path = pfpath + " (x86)";

            string dssEmbeddedPath = null;

            if (File.Exists(dssEmbeddedPath = Path.Combine(pf32path + relativePathFromProgramFilesRoot, dssEmbeddedExe)))
            {
                ret = dssEmbeddedPath;
            }
            else if (File.Exists(dssEmbeddedPath = Path.Combine(pfpath + relativePathFromProgramFilesRoot, dssEmbeddedExe)))
            {
                ret = dssEmbeddedPath;
            }

            return ret;
        }

        /// <summary>
        /// Installs from the MSI that sits next to the entry assembly, with a passive UI, and waits
        /// for msiexec to exit. Success is judged by whether DssEmbeddedInstalledPath then finds
        /// the program, not by the exit code. A missing MSI or a thrown exception gives false.
        /// </summary>
        private static bool InstallSprintDss()
        {
            bool ret = false;

            string selfServiceIntallMsiPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string msi = Path.Combine(selfServiceIntallMsiPath, selfServiceMsi);

            if (File.Exists(msi))
            {
                try
                {
                    MessageNotification.Show(Strings.ActivationDialogInstallingSprintActivationAgent, MessageBoxImage.Asterisk);

                    var msiPassStartInfo = new ProcessStartInfo(msiexecExe, "/i \"" + msi + "\" /passive")
                    {
                        UseShellExecute = false,
                        CreateNoWindow = false
                    };
                    if (System.Environment.OSVersion.Version >= SystemHelper.WindowsVistaVersion)
                    {
                        msiPassStartInfo.Verb = "runas";
                    }
                    Global.Log.Information("Installing Sprint activator for Win7/Gobi3");
                    Process.Start(msiPassStartInfo).WaitForExit();

                    ret = null != DssEmbeddedInstalledPath();
                }
                catch (Exception iex)
                {
                    Global.Log.Error("Exception: {0}", iex.Message);
                }
            }

            return ret;
        }

        /// <summary>
        /// Uninstalls with the same MSI and waits. The result is true only when the program can no
        /// longer be found at the installed locations, so a missing MSI or an exception gives
        /// false.
        /// </summary>
        private static bool UninstallSprintDss()
        {
            bool ret = false;

            string selfServiceIntallMsiPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string msi = Path.Combine(selfServiceIntallMsiPath, selfServiceMsi);

            if (File.Exists(msi))
            {
                try
                {
                    MessageNotification.Show(Strings.ActivationDialogUninstallingSprintActivationAgent, MessageBoxImage.Asterisk);

                    string msiPassArgs = "/x \"" + msi + "\" /quiet /passive";

                    var msiPassStartInfo = new ProcessStartInfo(msiexecExe, msiPassArgs)
                    {
                        UseShellExecute = false,
                        CreateNoWindow = false
                    };
                    Global.Log.Information("Uninstalling Sprint activator for Win7/Gobi3");
                    Process.Start(msiPassStartInfo).WaitForExit();

                    ret = null == DssEmbeddedInstalledPath();
                }
                catch (Exception iex)
                {
                    Global.Log.Error("Exception: {0}", iex.Message);
                }
            }

            return ret;
        }

        /// <summary>
        /// Requires a non-null array with at least one element and casts the first element to
        /// String before passing it to wwan.AutomaticActivation. It returns true whenever that call
        /// does not throw.
        /// </summary>
        private bool OneTouchActivation(object[] args)
        {
            Global.Log.TraceIn();

            if (args == null)
            {
                throw new ArgumentException("Args is null");
            }
            if (args.Length < 1)
            {
                throw new ArgumentException("Args count is zero");
            }

            wwan.AutomaticActivation((String)args[0]);

            Global.Log.TraceOut();
            return true;
        }
        #endregion


        #region Network Selection

        /// <summary>
        /// NetworkSelectionScanning is cleared before the listener check, so the flag resets even
        /// when ja is null. The list string is parsed and filtered only when ja is set.
        /// </summary>
        private void InternalNetworkSelectionScanResult(uint networkSelectionScanResult, string networkList)
        {
            ProcessHelper.UiThreadTryInvoke(delegate
            {
                Global.Log.Verbose("Network scan result (Return code: " + networkSelectionScanResult + "): " + networkList);
                NetworkSelectionScanning = false;
                if (ja != null)
                {
                    var list = ParseAndFilterNetworkList(networkList);

                    ja(networkSelectionScanResult, list);
                }                
            });
        }

        #endregion

        /// <summary>
        /// Casts the raw state to OmaDmSessionState and passes it to jb only when jb is set.
        /// </summary>
        private void InternalOmaDmSessionStateChanged(uint omaDmSessionState)
        {
            if (jb != null)
            {
                jb((OmaDmSessionState)omaDmSessionState);
            }
        }

        #region Shared network rules (AT&T only)

        /// <summary>
        /// Any preference change, whichever property it names, triggers a full UpdateProperties.
        /// </summary>
        private void MobileBroadbandPreferences_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Checks for matches to the Imsi from the Overrides string
        /// </summary>
        private List<SharedNetworkRule> SharedNetworkRules
        {
            // Rebuilt on every read, and empty unless the technology is GSM with an IMSI.
            // Overrides holds ';'-separated entries of four ',' fields: prefix, IMSI prefix, then
            // two values passed to SharedNetworkRule. For example, "<prefix>,31041,a,b" is kept
            // when the IMSI starts with "31041". Entries with another field count or prefix are
            // skipped.
            get
            {
                var rules = new List<SharedNetworkRule>();

                if (Technology == TechnologyType.Gsm && !string.IsNullOrEmpty(Imsi))
                {
                    string overrides = null;
                    if (ProviderProfile != null)
                    {
                        overrides = ProviderProfile.Overrides;
                    }

                    if (!string.IsNullOrEmpty(overrides))
                    {
                        string[] rulesStrings = overrides.Split(';');

                        foreach (string ruleString in rulesStrings)
                        {
                            string[] ruleElements = ruleString.Split(',');
                            if (ruleElements.Length == 4 && ruleElements[0] == SharedNetworkRulePrefix
                                    && Imsi.StartsWith(ruleElements[1]))
                            {
                                rules.Add(new SharedNetworkRule(ruleElements[2], ruleElements[3]));
                            }
                        }
                    }
                }
                return rules;
            }
        }

        /// <summary>
        /// Updates the name of the operator. Checks for PLMN shared network operator name rules. Only applicable for US AT&T devices
        /// </summary>
        /// <param name="operatorName">The operator name as parsed from the device</param>
        /// <param name="plmn">The PLMN</param>
        /// <returns>Effective network name</returns>
        private string OperatorNameWithRules(string operatorName, string plmn)
        {
            // The first rule whose PLMN matches wins. With an empty PLMN, or no matching rule, the
            // device's name is returned unchanged.
            var rules = SharedNetworkRules;

            if (!string.IsNullOrEmpty(plmn))
            {
                foreach (SharedNetworkRule rule in rules)
                {
                    if (plmn == rule.Plmn)
                    {
                        operatorName = rule.OperatorName;
                        break;
                    }
                }
            }
            return operatorName;
        }

        /// <summary>
        /// Checks roaming status against shared network rules. Only applicable for US AT&T devices.
        /// If PLMN belongs to shared networks list, negates roaming
        /// </summary>
        private bool RoamingWithRules(bool roaming, string plmn)
        {
            if (roaming)
            {
                List<SharedNetworkRule> rules = SharedNetworkRules;

                if (!string.IsNullOrEmpty(plmn))
                {
                    foreach (SharedNetworkRule rule in rules)
                    {
                        Global.Log.Verbose("GsmPlmn, shared network rule plmn: " + plmn + ", " + rule.Plmn);
                        if (plmn == rule.Plmn)
                        {
                            Global.Log.Verbose("plmn equals rule.Plmn. Roaming icon should not be displayed");
                            roaming = false;
                            break;
                        }
                    }
                }
                else
                {
                    Global.Log.Verbose("GsmPlmn is empty");
                }
            }
            return roaming;
        }

        /// <summary>
        /// Items with an empty PLMN are dropped. A missing name comes from ProviderNameFromPlmn, or
        /// failing that the PLMN itself, and roaming rules are applied before placement. Only
        /// visible items are inserted. The list order is registered first, then preferred, then
        /// other networks, and forbidden ones added at the end.
        /// </summary>
        private void ProcessNetworkScanItem(List<NetworkSelectionScanItem> networkItemList, NetworkSelectionScanItem networkItem)
        {
            if (!string.IsNullOrEmpty(networkItem.Plmn))
            {
                // Assign network name from operator service database
                if (string.IsNullOrEmpty(networkItem.Name))
                {
                    networkItem.Name = ProviderNameFromPlmn(networkItem.Plmn);

                    if (string.IsNullOrEmpty(networkItem.Name))
                    {
                        networkItem.Name = networkItem.Plmn;
                    }
                }

                // Process roaming rules
                networkItem.IsRoaming = RoamingWithRules(networkItem.IsRoaming, networkItem.Plmn);

                if (networkItem.IsVisible)
                {
                    // Remove duplicate
                    for (int i = 0; i < networkItemList.Count; i++)
                    {
                        // Only the first entry with the same PLMN is merged, which is enough
                        // because each insert keeps at most one entry per PLMN.
                        if (networkItemList[i].Plmn == networkItem.Plmn)
                        {
                            NetworkSelectionScanItem oldNetworkItem = networkItemList[i];
                            networkItemList.RemoveAt(i);

                            // The flags of the removed duplicate are OR-ed in, so a PLMN reported
                            // once with a 3G class and once with LTE becomes one entry carrying
                            // both.
                            networkItem.State |= oldNetworkItem.State;
                            networkItem.DataClass |= oldNetworkItem.DataClass;

                            break;
                        }
                    }

                    // Insert new network
                    if (networkItem.IsRegistered)
                    {
                        networkItemList.Insert(0, networkItem);
                        return;
                    }

                    if (networkItem.IsForbidden)
                    {
                        networkItemList.Add(networkItem);
                        return;
                    }
                    
                    // Defaults to the end when no suitable slot is found.
                    int index = networkItemList.Count;

                    for (int i = 0; i < networkItemList.Count; i++)
                    {
                        // A preferred item goes before the first non-registered entry. For
                        // example, [RegA, PrefB, OtherC] plus preferred E gives [RegA, E, PrefB,
                        // OtherC].
                        if (networkItem.IsPreferred)
                        {
                            if (networkItemList[i].IsRegistered)
                            {
                                continue;
                            }

                            index = i;
                            break;
                        }
                        else
                        {
                            // Any other item goes before the first entry that is neither
                            // registered nor preferred. Forbidden entries qualify, so new plain
                            // items land ahead of them.
                            if (!networkItemList[i].IsRegistered && !networkItemList[i].IsPreferred)
                            {
                                index = i;
                                break;
                            }
                        }
                    }

                    networkItemList.Insert(index, networkItem);

                }
            }
        }

        /// <summary>
        /// Parses and filters the network list by the given preference.
        /// </summary>
        /// <param name="networkList">String from SMS device.</param>
        /// <returns>
        /// Network list which satisfies the given preference.
        /// </returns>
        private List<NetworkSelectionScanItem> ParseAndFilterNetworkList(string networkList)
        {
            // Splits the scan string into ';'-separated items of exactly four ',' fields: name,
            // PLMN, state and data class, the last two as unsigned decimal numbers. Items with
            // another field count are skipped silently. A number that fails to parse is logged and
            // only that item is lost; the rest are still processed.
            List<NetworkSelectionScanItem> filteredNetworkList = new List<NetworkSelectionScanItem>();

            if (!string.IsNullOrEmpty(networkList))
            {
                string[] scanList = networkList.Split(';');

                foreach (string scanItem in scanList)
                {
                    string[] scanElements = scanItem.Split(',');

                    if (scanElements.Length == 4)
                    {
                        try
                        {
                            string name = scanElements[0];
                            string plmn = scanElements[1];
                            NetworkSelectionScanItemState state = (NetworkSelectionScanItemState)UInt64.Parse(scanElements[2]);
                            DataClassType dataClass = (DataClassType)UInt64.Parse(scanElements[3]);

                            bool passPreference = false;

                            // An item with no data class always passes, as does every item when
                            // the preference is None; otherwise the item's class must belong to
                            // the preferred generation.
                            if (dataClass == DataClassType.None)
                            {
                                passPreference = true;
                            }
                            else if (NetworkPreferenceClass == NetworkPreferenceClass.None)
                            {
                                passPreference = true;
                            }
                            else if (NetworkPreferenceClass == NetworkPreferenceClass.SecondGeneration)
                            {
                                if (NetworkSelectionScanItem.Is2G(dataClass))
                                {
                                    passPreference = true;
                                }
                            }
                            else if (NetworkPreferenceClass == NetworkPreferenceClass.ThirdGeneration)
                            {
                                if (NetworkSelectionScanItem.Is3G(dataClass))
                                {
                                    passPreference = true;
                                }
                            }
                            else if (NetworkPreferenceClass == NetworkPreferenceClass.FourthGeneration)
                            {
                                if (NetworkSelectionScanItem.Is4G(dataClass))
                                {
                                    passPreference = true;
                                }
                            }

                            if (passPreference)
                            {
                                // Each passing item is merged into the growing list, so duplicates
                                // and ordering are handled as items arrive.
                                NetworkSelectionScanItem networkSelectionScanItem = new NetworkSelectionScanItem(plmn, name, state, dataClass);
                                this.ProcessNetworkScanItem(filteredNetworkList, networkSelectionScanItem);
                            }
                        }
                        catch (Exception e)
                        {
                            Global.Log.Error(e.Message);
                        }
                    }
                }
            }

            return filteredNetworkList;
        }

        #endregion
    }
}
