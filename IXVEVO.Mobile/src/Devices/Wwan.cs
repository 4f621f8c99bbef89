/*
 * Wraps the modem interface held in the wwan field as a power-managed device that the UI can bind
 * to. Its properties raise change notifications only when a value really changes. Device calls are
 * wrapped so that failures are logged, usually passed to DeviceException.HandleBadDeviceError, and
 * returned as false, null or -1 instead of thrown. The private constructor fetches the interface;
 * only if that works does it create the data pass account, subscribe to events, refresh policies
 * and initialize properties, and every later call depends on wwan being set. Data profile edits
 * run as read, compare, then write one delta string, gated by provider name and sometimes by a
 * validated master lock code, while connection changes go through SaveConnectionSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace IXVEVO.Mobile.Devices
{
    /// <summary>
    /// Represents a Wwan device
    /// </summary>
    public partial class Wwan : PowerDevice, IConnection, ISignal, IDisposable
    {
        /// <summary>
        /// Fallback firmware value that ChangeProvider writes into a provider profile whose
        /// firmware is not listed in FirmwareList.
        /// </summary>
        private readonly string _genericFirmware = "1";

        // This table has been created to help with selecting a technology for auto connect.
        // here is the table:
        //  providerName           |   rssi[0] |   rssi[1] |   rssi[2] |   rssi[3] |   rssi[4]
        //  ---------------------------------------------------------------------------------
        //  Antier                 |   -110    |   -91     |   -85     |   -77     |    -69
        //  Verizon Wireless       |   -115    |   -101    |   -91     |   -77     |    -65
        //  AT&T Enhancer          |   -105    |   -95     |   -90     |   -85     |    -80
        //  "every other carrier"  |   -105    |   -95     |   -90     |   -85     |    -80


        /// <summary>
        /// Defines the RSSI to Technology used for connection table
        /// </summary>
        public int[][] RssiThresholdTable = new int[][]
        {
        new int[] { -110, -91, -85, -77, -69} ,
        new int[] { -115, -101, -91, -77, -65},
        new int[] { -105, -95, -90, -85, -80 },
        new int[] { -105, -95, -90, -85, -80 }
        }; // matrix[row, column]

        /// <summary>
        /// Time when the last device state changed
        /// </summary>
        private DateTime lastStateChangeTimeStamp = DateTime.Now;

        /// <summary>
        /// Defines the time span to wait before attempting connection retries
        /// </summary>
        private TimeSpan connectionRetryTimeSpan = TimeSpan.FromSeconds(45);

        /// <summary>
        /// Wait time for connection to be ready after a wwan module initialize
        /// </summary>
        public TimeSpan NumberOfSecondsToWaitBeforeReconnectingAfterInitializing = TimeSpan.FromSeconds(35);

        private string ipAddress = string.Empty;

        /// <summary>
        /// The display strings below start empty rather than null, so comparisons and concatenation
        /// on them need no null check; signal strength instead starts with the resource text for a
        /// reading that does not apply.
        /// </summary>
        private string operatorName = string.Empty;
        private string providerName = string.Empty;
        private string signalStrengthDbm = IXVEVO.Mobile.Resource.Properties.Strings.SignalStrengthNotApplicable;
        private string dataClass = string.Empty;
        private string bearerClass = string.Empty;

        /// <summary>
        /// Marked volatile so a write on one thread is seen by reads on other threads without being
        /// cached; it starts true.
        /// </summary>
        private volatile bool allowSMSChangePreferences = true;


        /// <summary>
        /// Starts at DateTime.MinValue, the earliest representable date, until a real value is
        /// stored.
        /// </summary>
        private DateTime _accountExpirationDate = DateTime.MinValue;
        private string _imsi = string.Empty;

        /// <summary>
        /// Connection statistics are kept as preformatted strings; the setters below raise
        /// PropertyChanged only when the text differs.
        /// </summary>
        private string connectionTime = string.Empty;
        private string bytesSent = string.Empty;
        private string bytesReceived = string.Empty;

        #region public Properties

        public string ConnectionTime
        {
            get { return connectionTime; }
            private set
            {
                // Comparing before assigning stops repeated refreshes with the same text from
                // raising PropertyChanged for nothing.
                if (connectionTime != value)
                {
                    connectionTime = value;
                    OnPropertyChanged("ConnectionTime");
                }
            }
        }

        public string BytesSent
        {
            get { return bytesSent; }
            private set
            {
                if (bytesSent != value)
                {
                    bytesSent = value;
                    OnPropertyChanged("BytesSent");
                }
            }
        }

        public string BytesReceived
        {
            get { return bytesReceived; }
            private set
            {
                if (bytesReceived != value)
                {
                    bytesReceived = value;
                    OnPropertyChanged("BytesReceived");
                }
            }
        }

        /// <summary>
        /// Gets provider profile from the wwan
        /// </summary>
        /// <value>
        /// Object containing provider profile
        /// </value>
        public IXVEVO.Mobile.ProviderProfiles.ProviderProfile ProviderProfile
        {
            get { return _providerProfile; }
            private set
            {
                // Uses the type's != operator, so unless ProviderProfile overloads it, only a
                // different instance counts as a change and triggers the log line and the
                // notification.
                if (value != _providerProfile)
                {
                    _providerProfile = value;
                    Global.Log.Verbose("ProviderProfile: " + value);
                    OnPropertyChanged("ProviderProfile");
                }
            }
        }

        public string SmsCenter
        {
            get { return _smsCenter; }
            private set
            {
                if (value != _smsCenter)
                {
                    _smsCenter = value;
                    Global.Log.Verbose("SmsCenter: " + value);
                    OnPropertyChanged("SmsCenter");
                }
            }
        }


        /// <summary>
        /// Changing the preference class also changes the computed NetworkPreferenceType, so both
        /// names are notified.
        /// </summary>
        public IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass NetworkPreferenceClass
        {
            get { return _networkPreferenceClass; }
            private set
            {
                if (value != _networkPreferenceClass)
                {
                    _networkPreferenceClass = value;
                    Global.Log.Verbose("NetworkPreferenceClass: " + value);
                    OnPropertyChanged("NetworkPreferenceClass");
                    // Without this second notification, bindings to NetworkPreferenceType would
                    // keep showing the old value, because that property has no setter of its own
                    // to raise it.
                    OnPropertyChanged("NetworkPreferenceType");
                }
            }
        }


        public NetworkPreferenceTypes NetworkPreferenceType
        {
            get
            {
                // Computed on every read from the preference class and _technology; no value is
                // stored for it.
                return NetworkPreference.GetType(_networkPreferenceClass, _technology);
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the port cannot be opened; unlike the read
        /// methods below, it does not pass the error to DeviceException.HandleBadDeviceError.
        /// </summary>
        public bool OpenDiagPort()
        {
            Global.Log.TraceIn();
            bool returnCode = true;
            try
            {
                wwan.DebugInfoOpen();
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                returnCode = false;
            }
            Global.Log.TraceOut();
            return returnCode;
        }

        public bool CloseDiagPort()
        {
            Global.Log.TraceIn();
            bool returnCode = true;
            try
            {
                wwan.DebugInfoClose();
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                returnCode = false;
            }
            Global.Log.TraceOut();
            return returnCode;
        }


        /// <summary>
        /// Returns null when reading or parsing the XML fails. The verbose log after the catch
        /// still runs and shows the raw XML, or an empty string if the read itself threw.
        /// </summary>
        public IXVEVO.Mobile.DebugViewModels.DebugInfo ReadDebugInfo()
        {
            Global.Log.TraceIn();
            IXVEVO.Mobile.DebugViewModels.DebugInfo debugInfo = null;
            string debugInfoXmlString = string.Empty;

            try
            {
                debugInfoXmlString = wwan.DebugInfo;
                debugInfo = new IXVEVO.Mobile.DebugViewModels.DebugInfo(debugInfoXmlString);
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }
            Global.Log.Verbose("Reading Wwan:DebugInfo: " + debugInfoXmlString);

            Global.Log.TraceOut();
            return debugInfo;
        }

        /// <summary>
        /// Same pattern as ReadDebugInfo: null on any failure, with the raw XML or an empty string
        /// logged afterward.
        /// </summary>
        public IXVEVO.Mobile.DebugViewModels.RTNInfo ReadRTNInfo()
        {
            Global.Log.TraceIn();
            IXVEVO.Mobile.DebugViewModels.RTNInfo rtnInfo = null;
            string rtnInfoXmlString = string.Empty;

            try
            {
                rtnInfoXmlString = wwan.RtnInfo;
                rtnInfo = new IXVEVO.Mobile.DebugViewModels.RTNInfo(rtnInfoXmlString);
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }
            Global.Log.Verbose("Reading Wwan:RTNInfo: " + rtnInfoXmlString);

            Global.Log.TraceOut();
            return rtnInfo;
        }

        /// <summary>
        /// Reads one data profile slot. Both outputs are parsed from the same string read from the
        /// device, so the profile and the global info describe one snapshot. They stay null when
        /// the index is rejected, the provider is not supported or the device call fails.
        /// </summary>
        public bool ReadDataInfo(uint index,
            out IXVEVO.Mobile.DebugViewModels.DataProfileInfo dataProfileInfo,
            out IXVEVO.Mobile.DebugViewModels.DataGlobalInfo dataGlobalInfo)
        {
            Global.Log.TraceIn();
            bool returnCode = true;
            dataProfileInfo = null;
            dataGlobalInfo = null;

            // The index is unsigned, so this check leaves exactly two valid slots, 0 and 1.
            if (index > 1)
            {
                Global.Log.Error("Index is greater than 1: " + index);
                returnCode = false;
            }

            // Skipped once the index check has failed; otherwise the provider name must equal the
            // one literal or pass IsDataPass.
            if (returnCode && this.ProviderName != "Sprint" && !IXVEVO.Mobile.Helper.WwanHelper.IsDataPass(this.ProviderName))
            {
                Global.Log.Error("Only supported on Sprint firmware");
                returnCode = false;
            }

            if (returnCode)
            {
                try
                {

                    string dataInfoStorageString = null;

                    wwan.DataGetProfile(index, out dataInfoStorageString);
                    dataProfileInfo = new IXVEVO.Mobile.DebugViewModels.DataProfileInfo(dataInfoStorageString);
                    // MID is set from the requested slot, for example "1" for index 1, not from
                    // the parsed text.
                    dataProfileInfo.MID = index.ToString();

                    dataGlobalInfo = new IXVEVO.Mobile.DebugViewModels.DataGlobalInfo(dataInfoStorageString);
                }
                catch (System.Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    returnCode = false;
                }
            }

            Global.Log.TraceOut();
            return returnCode;
        }

        /// <summary>
        /// Reads slot 0 and then slot 1 through the single-slot overload. dataGlobalInfo holds the
        /// result of the last call, so on success it comes from slot 1. If a call fails the loop
        /// stops, the list keeps only the profiles read before it, and dataGlobalInfo is null
        /// because the failing call resets it.
        /// </summary>
        public bool ReadDataInfo(
            out List<IXVEVO.Mobile.DebugViewModels.DataProfileInfo> dataInfoProfiles,
            out IXVEVO.Mobile.DebugViewModels.DataGlobalInfo dataGlobalInfo)
        {
            Global.Log.TraceIn();
            bool returnCode = true;

            dataInfoProfiles = new List<IXVEVO.Mobile.DebugViewModels.DataProfileInfo>();
            dataGlobalInfo = null;

            // The bound of 2 matches the single-slot overload, which rejects any index above 1.
            for (uint i = 0; i < 2; i++)
            {
                IXVEVO.Mobile.DebugViewModels.DataProfileInfo dataInfoProfile = null;

                if (!this.ReadDataInfo(i, out dataInfoProfile, out dataGlobalInfo))
                {
                    returnCode = false;
                    break;
                }

                dataInfoProfiles.Add(dataInfoProfile);
            }

            Global.Log.TraceOut();
            return returnCode;
        }

        /// <summary>
        /// Writes only what differs from the device. Each list entry is compared with IsEqual
        /// against the slot with the same index read back from the card. Changed entries, then the
        /// global info if it changed, are appended to one string, followed by the SPC field, and
        /// sent in a single DataSet call. If nothing differs, no write happens and true is
        /// returned.
        /// </summary>
        public bool SaveDataInfo(
            string msilCodeSPC,
            List<IXVEVO.Mobile.DebugViewModels.DataProfileInfo> dataProfileList,
            IXVEVO.Mobile.DebugViewModels.DataGlobalInfo dataGlobalInfo)
        {
            Global.Log.TraceIn();

            bool returnCode = true;

            if (this.ProviderName != "Sprint" && !IXVEVO.Mobile.Helper.WwanHelper.IsDataPass(this.ProviderName))
            {
                returnCode = false;
            }

            if (returnCode && string.IsNullOrEmpty(msilCodeSPC))
            {
                returnCode = false;
            }

            if (returnCode)
            {
                string data = string.Empty;

                try
                {
                    // List position doubles as slot index: the first entry is compared with slot
                    // 0, the second with slot 1. A third entry would request index 2, which
                    // ReadDataInfo rejects, so the method returns false and writes nothing.
                    UInt32 iMID = 0;
                    IXVEVO.Mobile.DebugViewModels.DataProfileInfo dpi = null;
                    IXVEVO.Mobile.DebugViewModels.DataGlobalInfo dataGlobalInfoCard = null;

                    foreach (IXVEVO.Mobile.DebugViewModels.DataProfileInfo dpiItem in dataProfileList)
                    {
                        dpi = null;
                        // A failed read-back ends the loop, and the checks below then skip the
                        // global compare and the write.
                        returnCode = ReadDataInfo(iMID, out dpi, out dataGlobalInfoCard);

                        if (!returnCode)
                        {
                            break;
                        }

                        if (!dpiItem.IsEqual(dpi))
                        {
                            data += dpiItem.Sml.Replace('\u0006', '\a') + '\u0006';
                        }

                        iMID += 1;
                    }

                    if (returnCode)
                    {
                        // dataGlobalInfoCard comes from the last slot read; with an empty list it
                        // stays null, and the global info is neither compared nor written.
                        if ((dataGlobalInfoCard != null) && (!dataGlobalInfo.IsEqual(dataGlobalInfoCard)))
                        {
                            data += dataGlobalInfo.Sml;
                        }
                    }

                    // Adding the SPC field only when data already holds changes keeps an unchanged
                    // configuration from being written back to the device.
                    if (returnCode && !string.IsNullOrEmpty(data))
                    {
                        data += "SPC=" + msilCodeSPC + '\u0006';
                        wwan.DataSet(data);
                    }
                }
                catch (System.Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                    returnCode = false;
                }
            }

            Global.Log.TraceOut();
            return returnCode;
        }

        /// <summary>
        /// Returns -1 when the device read fails; otherwise the device's unsigned index is cast to
        /// int.
        /// </summary>
        public int GetActiveProfile()
        {
            int index = -1;

            Global.Log.TraceIn();

            try
            {
                index = (int)(wwan.DataActiveProfile);
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }

            Global.Log.TraceOut();
            return index;
        }

        /// <summary>
        /// Sets the active profile directly, with no lock code check; returns true only when the
        /// assignment did not throw.
        /// </summary>
        public bool SetActiveProfile(UInt32 index)
        {
            bool retcode = false;

            Global.Log.TraceIn();

            try
            {
                wwan.DataActiveProfile = index;
                retcode = true;
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }

            Global.Log.TraceOut();
            return retcode;

        }

        /// <summary>
        /// This overload first runs ValidateMasterLockCode, which queries the device itself, and
        /// only then sends the code together with the index.
        /// </summary>
        public bool SetActiveProfile(string mislcode, UInt32 index)
        {
            bool retcode = false;

            Global.Log.TraceIn();

            if (ValidateMasterLockCode(mislcode))
            {
                try
                {
                    wwan.DataSetActiveProfile(mislcode, index);
                    retcode = true;
                }
                catch (System.Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    DeviceException.HandleBadDeviceError(ex);
                }
            }

            Global.Log.TraceOut();
            return retcode;
        }

        /// <summary>
        /// Sets whether the device's active-profile setting is enabled; false means the write threw
        /// and was logged.
        /// </summary>
        public bool EnableDataActiveProfile(bool enable)
        {
            bool retcode = false;

            Global.Log.TraceIn("Enable: " + enable);

            try
            {
                wwan.IsDataActiveProfileEnabled = enable;
                retcode = true;
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                DeviceException.HandleBadDeviceError(ex);
            }

            Global.Log.TraceOut();
            return retcode;
        }

        private string MassageIP(string inputIP)
        {
            string returnIP = "";

            if (inputIP == "0")
            {
                returnIP = "0.0.0.0";
            }
            else if (inputIP == "-1")
            {
                returnIP = "255.255.255.255";
            }
            else
            {
                returnIP = inputIP;
            }

            return returnIP;

        }

        /// <summary>
        /// Only the validation step catches exceptions; an exception from the reset call itself
        /// reaches the caller.
        /// </summary>
        public bool ResetModuleToFactoryDefault(string mislcode)
        {
            bool retcode = false;
            Global.Log.TraceIn();

            if (ValidateMasterLockCode(mislcode))
            {
                wwan.ResetModuleToFactoryDefault(mislcode);
                retcode = true;
            }

            Global.Log.TraceOut();
            return retcode;
        }

        /// <summary>
        /// A code is valid only if four checks pass in order: it is not null or empty, the provider
        /// is accepted, it parses as a 32-bit integer, and the device accepts it without throwing.
        /// For example, "12a4" fails with a FormatException and "9999999999" with an
        /// OverflowException before the device is asked.
        /// </summary>
        public bool ValidateMasterLockCode(string mislcode)
        {
            Global.Log.TraceIn();

            bool bIsValid = false;

            if (!string.IsNullOrEmpty(mislcode))
            {
                // Reads ProviderName from the device interface, not the ProviderName property of
                // this class that the data info methods use.
                if ((wwan.ProviderName == "Verizon Wireless")
                    || (wwan.ProviderName == "Sprint")
                    || IXVEVO.Mobile.Helper.WwanHelper.IsDataPass(wwan.ProviderName))
                {
                    try
                    {
                        // The parsed number is discarded; this call only screens out non-numeric
                        // or out-of-range codes, and the device still receives the original
                        // string.
                        Int32.Parse(mislcode);
                        wwan.ValidateMasterLockCode(mislcode);
                        bIsValid = true;
                    }

                    catch (System.Exception ex)
                    {
                        Global.Log.Error(ex.Message);
                        bIsValid = false;
                    }

                }

                else
                {
                    Global.Log.Error("Wwan Provider {0} must either be {1}, {2}, {3}, or {4}", wwan.ProviderName, "Verizon Wireless", "Sprint", "IXVEVO DataPass", "IXVEVO Mobile Connect");
                }


            }
            else
            {
                Global.Log.Error("MasterLock code {0} cannot be null or blank", mislcode);
            }

            Global.Log.TraceOut("MasterLock code Valid: {0}", bIsValid);
            return bIsValid;
        }

        /// <summary>
        /// Returns true only when the name is not empty, the provider is accepted, the file exists
        /// at the moment of the check and the device update call does not throw.
        /// </summary>
        public bool PrlFileUpdate(string fileName)
        {
            Global.Log.TraceIn("PRL file name passed in {0} ", fileName);

            bool bIsValid = false;

            if (!string.IsNullOrEmpty(fileName))
            {

                if ((wwan.ProviderName == "Verizon Wireless")
                    || (wwan.ProviderName == "Sprint")
                    || IXVEVO.Mobile.Helper.WwanHelper.IsDataPass(wwan.ProviderName))
                {
                    try
                    {
                        if (System.IO.File.Exists(fileName))
                        {
                            wwan.PrlFileUpdate(fileName);
                            bIsValid = true;
                        }
                        else
                        {
                            Global.Log.Error("PRL file name {0} does not exists ", fileName);
                        }

                    }

                    catch (System.Exception ex)
                    {
                        Global.Log.Error(ex.Message);
                        bIsValid = false;
                    }

                }
                else
                {
                    Global.Log.Error("Wwan Provider {0} must either be {1}, {2}, {3}, or {4}", wwan.ProviderName, "Verizon Wireless", "Sprint", "IXVEVO DataPass", "IXVEVO Mobile Connect");
                }

            }
            else
            {
                Global.Log.Error("PRL file name {0} cannot be null or blank", fileName);
            }

            Global.Log.TraceOut();
            return bIsValid;
        }

        /// <summary>
        /// Looks up defaults in the APN database only for GSM and only when an operator name is
        /// set. The first record whose operator name and MCC-MNC both match wins. When nothing
        /// matches it returns false and defaultSettings stays null.
        /// </summary>
        public bool DefaultConnectionSettings(IXVEVO.Mobile.ProviderProfiles.ProviderProfile settings, out IXVEVO.Mobile.ProviderProfiles.ProviderProfile defaultSettings)
        {
            bool success = false;
            defaultSettings = null;

            if (Technology == TechnologyType.Gsm && !String.IsNullOrEmpty(settings.OperatorName))
            {
                // A new query object is created on every call, and records are enumerated until
                // the first match.
                foreach (Data.cynotroCarrier carrier in new ApnDatabaseQueries().GetRecords())
                {
                    if (carrier.operatorname == settings.OperatorName && carrier.mccmnc == settings.MccMnc)
                    {
                        defaultSettings = new IXVEVO.Mobile.ProviderProfiles.ProviderProfile(carrier);
                        success = true;
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Replaces only the provider profile: the current NetworkPreferenceClass, NetworkSelection
        /// and SmsCenter are passed back unchanged, so they keep their values.
        /// </summary>
        public bool ChangeProfile(IXVEVO.Mobile.ProviderProfiles.ProviderProfile providerProfile)
        {
            Global.Log.TraceIn();

            bool success = false;

            Global.Log.Information("Changing profile: " + providerProfile);

            if (providerProfile == null)
            {
                Global.Log.Error("ProviderProfile is null");
            }
            else
            {
                success = SaveConnectionSettings(providerProfile, NetworkPreferenceClass, NetworkSelection, SmsCenter);
            }

            Global.Log.TraceOut();

            return success;
        }

        /// <summary>
        /// Unlike ChangeProfile, builds settings that hold only the profile and calls the
        /// one-argument SaveConnectionSettings directly. AutoConnect is therefore not set here, and
        /// UpdateConnectionSettings is not called on failure.
        /// </summary>
        public bool ChangeProvider(IXVEVO.Mobile.ProviderProfiles.ProviderProfile providerProfile)
        {
            Global.Log.TraceIn();

            bool success = false;

            Global.Log.Information("Changing provider: " + providerProfile);

            if (providerProfile == null)
            {
                Global.Log.Error("ProviderProfile is null");
            }
            else
            {

                ConnectionSettings connectionSettings = new ConnectionSettings();

                // Modifies the caller's own profile object: unknown firmware is replaced with
                // _genericFirmware before the save.
                if (!this.FirmwareList.Contains(providerProfile.Firmware))
                {
                    providerProfile.Firmware = this._genericFirmware;
                }

                connectionSettings.ProviderProfile = providerProfile;
                success = SaveConnectionSettings(connectionSettings);

            }

            Global.Log.TraceOut();

            return success;
        }


        /// <summary>
        /// Always saves with AutoConnect set to false, whatever the current setting is.
        /// </summary>
        public bool SaveConnectionSettings(IXVEVO.Mobile.ProviderProfiles.ProviderProfile providerProfile, IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass networkPreference, NetworkSelectionScanItem networkSelection, string smsCenter)
        {
            Global.Log.TraceIn();

            bool success = false;

            if (providerProfile == null)
            {
                Global.Log.Error("ProviderProfile is null");
            }
            else
            {

                ConnectionSettings connectionSettings = new ConnectionSettings
                {
                    ProviderProfile = providerProfile,
                    NetworkPreference = networkPreference,
                    NetworkSelection = networkSelection,
                    SmsCenter = smsCenter
                };

                connectionSettings.AutoConnect = false;

                success = this.SaveConnectionSettings(connectionSettings);

                if (!success)
                {
                    Global.Log.Warning("Saving connection settings failed");

                    // After a failed save, UpdateConnectionSettings is called before false is
                    // returned.
                    this.UpdateConnectionSettings();
                }

            }

            Global.Log.TraceOut();

            return success;
        }

        private string _profile = string.Empty;
        public string Profile
        {
            get { return _profile; }
            private set
            {
                if (value != _profile)
                {
                    _profile = value;
                    OnPropertyChanged("Profile");
                }
            }
        }

        /// <summary>
        /// Returns false when there is no device interface, when the technology is not GSM, or when
        /// the read throws.
        /// </summary>
        public bool MessagesMovedFromSimCard
        {
            get
            {
                bool returnValue = false;

                if (this.wwan != null)
                {
                    try
                    {
                        if (this.Technology == Wwan.TechnologyType.Gsm)
                        {
                            returnValue = this.wwan.MessagesMovedFromSimCard;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Global.Log.Error(ex.Message);
                        DeviceException.HandleBadDeviceError(ex);
                    }
                }

                return returnValue;
            }

        }

        /// <summary>
        /// Guarded like MessagesMovedFromSimCard, but without the technology check.
        /// </summary>
        public bool ProfileAutomaticallyConfigured
        {
            get
            {
                bool returnValue = false;

                if (this.wwan != null)
                {
                    try
                    {
                        returnValue = this.wwan.ProfileAutomaticallyConfigured;
                    }
                    catch (System.Exception ex)
                    {
                        Global.Log.Error(ex.Message);
                        DeviceException.HandleBadDeviceError(ex);
                    }
                }

                return returnValue;
            }
        }

        #endregion

        #region AddressBook
        /// <summary>
        /// Loading is lazy and starts on the first get. It creates an empty collection, sets the
        /// state to Loading and asks the device to start reading the phonebook. The collection is
        /// returned at once and is filled later. Later gets return the same instance without
        /// starting a new read.
        /// </summary>
        public ObservableCollection<IXVEVO.Mobile.Messaging.Contact> SimContacts
        {
            get
            {
                if (wwan == null)
                {
                    throw new InvalidOperationException("wwan cannot be null when get SimContacts is called");
                }

                //If read from sim hasn't been performed yet and the current state is not loaded yet, then start preparing for load.
                if (_simContacts == null && SimContactsLoadState == IXVEVO.Mobile.Messaging.AsyncLoadState.NotLoaded)
                {
                    // If the SIM cannot be reached, the exception text includes the current State.
                    // The load state stays NotLoaded, so a later get tries again.
                    if (CanCommunicateWithSim)
                    {
                        _simContacts = new ObservableCollection<IXVEVO.Mobile.Messaging.Contact>();
                        SimContactsLoadState = IXVEVO.Mobile.Messaging.AsyncLoadState.Loading;

                        try
                        {
                            this.wwan.SimPhonebookStartRead();
                        }
                        catch (System.Exception ex)
                        {
                            Global.Log.Error(ex.Message);
                            DeviceException.HandleBadDeviceError(ex);
                            // Resetting both fields returns the getter to its first-call
                            // condition, so the next get retries the read instead of handing back
                            // an empty collection.
                            _simContacts = null;
                            SimContactsLoadState = IXVEVO.Mobile.Messaging.AsyncLoadState.NotLoaded;
                            throw new IXVEVO.Mobile.Messaging.AddressBookException(IXVEVO.Mobile.Resource.Properties.Strings.AddressBookErrorReadingSIM, IXVEVO.Mobile.Messaging.UserFeedbackHint.MessageBox, ex);
                        }

                    }
                    else
                    {
                        throw new IXVEVO.Mobile.Messaging.AddressBookException(IXVEVO.Mobile.Resource.Properties.Strings.AddressBookCannotLoadSIM + " " + this.State.ToString(), IXVEVO.Mobile.Messaging.UserFeedbackHint.MessageBox, null);
                    }
                }
                return _simContacts;
            }
        }

        public IXVEVO.Mobile.Messaging.AsyncLoadState SimContactsLoadState
        {
            get { return _simContactsLoadState; }
            private set
            {
                if (value != _simContactsLoadState)
                {
                    _simContactsLoadState = value;
                    OnPropertyChanged("SimContactsLoadState");
                }
            }
        }

        /// <summary>
        /// Starts as NotLoaded, the only state in which SimContacts starts a read.
        /// </summary>
        IXVEVO.Mobile.Messaging.AsyncLoadState _simContactsLoadState = IXVEVO.Mobile.Messaging.AsyncLoadState.NotLoaded;

        /// <summary>
        /// Unlike the load state, this setter raises no PropertyChanged, so bindings are not told
        /// when the error changes.
        /// </summary>
        public System.Exception SimContactsLastError
        {
            get { return _SimContactslastError; }
            private set { _SimContactslastError = value; }
        }
        #endregion AddressBook

        string _defaultSmsCenter = string.Empty;
        public string DefaultSmsCenter
        {
            get { return _defaultSmsCenter; }
            private set
            {
                if (value != _defaultSmsCenter)
                {
                    _defaultSmsCenter = value;
                    Global.Log.Verbose("DefaultSmsCenter: " + value);
                    OnPropertyChanged("DefaultSmsCenter");
                }
            }
        }

        #region sms
        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even when
        /// nobody has subscribed.
        /// </summary>
        public event SmsEventHandler SmsReceived = delegate { };
        public event SmsEventHandler SmsSendEvent = delegate { };
        public event SmsEventHandler SmsAdded = delegate { };
        public event DetailedSmsEventHandler SmsRead = delegate { };
        public event DetailedSmsEventHandler SmsDeleted = delegate { };
        public event SmsConversationEventHandler SmsConversationRead = delegate { };
        public event SmsConversationEventHandler SmsConversationDeleted = delegate { };
        #endregion sms

        #region dataPass

        /// <summary>
        /// Returns the instance created in the constructor; it is null when the device interface
        /// could not be obtained.
        /// </summary>
        internal IXVEVO.Mobile.Account.DataPass DataPassPrepaid
        {
            get
            {
                return _dataPass;
            }
        }

        public bool IsDataPassSupportedOnPlatform
        {
            get { return _isDataPassSupportedOnPlatform; }
            private set
            {
                if (value != _isDataPassSupportedOnPlatform)
                {
                    _isDataPassSupportedOnPlatform = value;
                    OnPropertyChanged("IsDataPassSupportedOnPlatform");
                }
            }
        }
        #endregion dataPass


        /// <summary>
        /// Initializes a new instance of the <see cref="Wwan" /> class.
        /// </summary>
        private Wwan()
        {
            // The constructor is private, so instances can be created only from code inside this
            // class, including its other partial parts.
            Global.Log.TraceIn();

            try
            {
                // Both a failed lookup and a failed cast to the WWAN interface are caught below.
                this.wwan = (prireLor.WWAN)this.GetServiceInterfaceFromType(Devices.DeviceType.Wwan);
            }
            catch (System.Exception ex)
            {
                Global.Log.Error(ex.Message);
                // The result of HandleBadDeviceError decides whether ShowError runs: the error is
                // shown only when that call returns false. State then becomes NotPresent and wwan
                // stays null.
                bool bNotHandled = Devices.DeviceException.HandleBadDeviceError(ex);

                if (!bNotHandled)
                {
                    Devices.DeviceException.ShowError(this, ex);
                }
                State = Devices.DeviceState.NotPresent;
            }

            // When no interface was obtained, all setup below is skipped, so events, policies and
            // properties are set up only for a real device.
            if (this.wwan != null)
            {
                this._dataPass = new IXVEVO.Mobile.Account.DataPass();
                this.SubscribeEvents();
                this.RefreshPolicies();
                this.InitializeInternalProperties();
            }

            Global.Log.TraceOut();
        }

        #region IDisposable

        /// <summary>
        /// Only unsubscribes device events. Failures are logged at verbose level and swallowed, so
        /// Dispose does not throw.
        /// </summary>
        public void Dispose()
        {
            if (this.wwan != null)
            {
                try
                {
                    this.UnsubscribeEvents();
                }
                catch (System.Exception ex)
                {
                    Global.Log.Verbose(ex.Message);
                }

            }
        }

        #endregion IDisposable

        #region Privates

        /// <summary>
        /// string for ip address
        /// </summary>
        private string internalIpAddress = string.Empty;

        /// <summary>
        /// string for operator name
        /// </summary>
        private string internalOperatorName = string.Empty;

        /// <summary>
        /// string for base customization folder
        /// </summary>
        private string baseCustomizationFolder = "UI" + System.IO.Path.DirectorySeparatorChar;

        /// <summary>
        /// string for data class
        /// </summary>
        private string internalDataClass = string.Empty;

        /// <summary>
        /// string for bearer class
        /// </summary>
        private string internalBearerClass = string.Empty;

        /// <summary>
        /// object used to lock NotifyUiToPromptUserCallback
        /// </summary>
        private readonly object uiPromptCallbackLock = new object();
        #endregion

        /// <summary>
        /// Subscriptions are forwarded to iw; this class keeps no handler list of its own for this
        /// event.
        /// </summary>
        public event ErrorEventHandler ErrorEvent
        {
            add { iw += value; }
            remove { iw -= value; }
        }

        // This will flip power whether it is on or off.
        public override bool PowerToggle()
        {
            // When power is off it calls PowerOn, otherwise PowerOff, and returns the result of
            // whichever ran.
            if(Power == false)
            {
                return PowerOn();
            }
            else
            {
                return PowerOff();
            }
        }

        /// <summary>
        /// Returns true without doing anything when wwan is null. On the normal path it sets the
        /// PoweringOn state before writing Power, so listeners see the transition first.
        /// </summary>
        public override bool PowerOn()
        {
            Global.Log.TraceIn();

            bool success = true;

            if (this.wwan != null)
            {
                DeviceState prevState = State;

                try
                {
                    // The else branch writes Power without setting the transitional state.
                    if (!Power && IsPowerEnabled)
                    {
                        InternalStateChanged((uint)IXVEVO.Mobile.Devices.Interop.StateCode.Wwan_PoweringOn);
                        Global.Log.Information("Powering on");
                        wwan.Power = true;

                    }
                    else
                    {
                        // This case should never happen because PowerOn() should never be called unless:
                        // 1) Power == false. 
                        // 2)IsPowerEnabled == true. 

                        // But if this case does happen, we need to cross check the state
                        Global.Log.Information("Forcing power on");

                        wwan.Power = true;
                    }
                }
                catch (System.Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    bool bNotHandled = DeviceException.HandleBadDeviceError(ex);

                    if (!bNotHandled)
                    {
                        DeviceException.ShowError(this, ex);
                    }

                    // Restores the state captured before the attempt, so a failed power-on does
                    // not leave the device shown as powering on.
                    InternalStateChanged((uint)prevState);
                    success = false;

                }
            }


            Global.Log.TraceOut("Returning: {0}", success);

            return success;
        }

        /// <summary>
        /// Follows the same pattern as PowerOn. While connected it only requests a disconnect with
        /// powerOffAfterDisconnect set and powers off later, so true here means the disconnect was
        /// requested, not that power is already off.
        /// </summary>
        public override bool PowerOff()
        {
            Global.Log.TraceIn();

            bool success = true;

            if (this.wwan != null)
            {
                DeviceState prevState = State;

                try
                {
                    if (Power && IsPowerEnabled)
                    {
                        if (State == DeviceState.Connected)
                        {
                            Global.Log.Information("Disconnecting before powering off");

                            // The flag has to be set before Disconnect so that it is already
                            // visible when the disconnect notification arrives.
                            powerOffAfterDisconnect = true;

                            // Disconnect, which causes powering off from UiNotification
                            this.Disconnect();

                        }
                        else
                        {
                            // When not connected, it shows PoweringOff before cutting power, just
                            // as PowerOn shows PoweringOn.
                            this.InternalStateChanged((uint)IXVEVO.Mobile.Devices.Interop.StateCode.Wwan_PoweringOff);

                            Global.Log.Information("Powering off");

                            wwan.Power = false;
                        }


                    }
                    else
                    {
                        // This case should never happen because PowerOff() should never be called unless:
                        // 1) Power == true. 
                        // 2)IsPowerEnabled == true. 

                        // But if this case does happen, we need to cross check the state
                        Global.Log.Information("Forcing power off");

                        wwan.Power = false;
                    }

                }
                catch (System.Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    bool bNotHandled = DeviceException.HandleBadDeviceError(ex);

                    if (!bNotHandled)
                    {
                        DeviceException.ShowError(this, ex);
                    }

                    // Rolls back to the captured state so a failed power-off does not leave the
                    // device shown as powering off.
                    InternalStateChanged((uint)prevState);
                    success = false;

                }
            }

            Global.Log.TraceOut("Returning: {0}", success);

            return success;
        }
    }
}
