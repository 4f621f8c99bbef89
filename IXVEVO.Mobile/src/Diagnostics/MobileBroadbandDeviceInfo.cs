/*
 * Collects identity and status values of the mobile broadband module into string properties and an
 * ordered list of name and value rows for display. The constructor does all the work. It first
 * sets every property to the not-available text. Then, only when WwanHelper says the device can be
 * queried, it reads values from Devices.Wwan.Instance, WwanHelper and the phone number view model.
 * Which rows are added depends on whether the technology is GSM, on the module type and on the
 * provider name.
 */
using System.Collections.ObjectModel;
using System.Management;

using IXVEVO.Mobile.DeviceViewModels;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public class MobileBroadbandDeviceInfo
    {
        public string Model { get; set; }

        public string Manufacturer { get; set; }

        public string ModuleHardwareRevision { get; set; }

        public string DriverPackageRevision { get; set; }

        public string ModemPort { get; set; }

        public string ModuleFirmwareRevision { get; set; }

        public string ModuleBootLoaderRevision { get; set; }

        public string PrlRevision { get; set; }

        public string SignalStrengthDBM { get; set; }

        public string ActivationState { get; set; }

        public string PhoneNumber { get; set; }

        public string SMSServiceCenterNumber { get; set; }

        public string CdmaMeid { get; set; }

        public string GsmImei { get; set; }

        public string GsmImsi { get; set; }

        public string GsmIccid { get; set; }

        public string CdmaEsn { get; set; }

        public string CdmaHomeSid { get; set; }

        public string CdmaMin { get; set; }

        /// <summary>
        /// Stays null when the device can't be queried, so Data then returns null rather than an
        /// empty list.
        /// </summary>
        private ObservableCollection<NameValuePair> data;

        public string CategoryName
        {
            get { return Strings.DiagnosticsDevice; }
        }

        public MobileBroadbandDeviceInfo()
        {
            Model = Strings.InformationNotAvailable;
            Manufacturer = Strings.InformationNotAvailable;
            ModuleHardwareRevision = Strings.InformationNotAvailable;
            DriverPackageRevision = Strings.InformationNotAvailable;
            ModemPort = Strings.InformationNotAvailable;
            ModuleFirmwareRevision = Strings.InformationNotAvailable;
            ModuleBootLoaderRevision = Strings.InformationNotAvailable;
            PrlRevision = Strings.InformationNotAvailable;
            SignalStrengthDBM = Strings.InformationNotAvailable;
            ActivationState = Strings.InformationNotAvailable;
            PhoneNumber = Strings.InformationNotAvailable;
            SMSServiceCenterNumber = Strings.InformationNotAvailable;
            CdmaMeid = Strings.InformationNotAvailable;
            GsmImei = Strings.InformationNotAvailable;
            GsmImsi = Strings.InformationNotAvailable;
            GsmIccid = Strings.InformationNotAvailable;
            CdmaEsn = Strings.InformationNotAvailable;
            CdmaHomeSid = Strings.InformationNotAvailable;
            CdmaMin = Strings.InformationNotAvailable;

            // When this is false, no rows are built and all properties keep the not-available
            // text.
            if (WwanHelper.CanQueryDevice(Devices.Wwan.Instance))
            {
                // Any technology other than Gsm is treated as the non-GSM case below. That case
                // gets the PRL, MEID, ESN, home SID and MIN rows instead of the SMS center, IMEI,
                // IMSI and ICCID rows.
                bool isGsmTech = (Devices.Wwan.Instance.Technology == Devices.Wwan.TechnologyType.Gsm) ? true : false;

                data = new ObservableCollection<NameValuePair>();

                // The current property values, still the not-available text at this point, are
                // passed to the helper by ref as starting values and then copied back.
                string manufacturer = this.Manufacturer;
                string model = this.Model;
                string modemPort = this.ModemPort;
                WwanHelper.QueryWMIForManufacturerAndModemPortValues(ref manufacturer, ref modemPort);
                this.Manufacturer = manufacturer;
                this.ModemPort = modemPort;
                // The model comes from the device description, not from the helper query.
                Model = Devices.Wwan.Instance.Description;
                data.Add(new NameValuePair(Strings.InformationHardwareModemModel, Model));
                data.Add(new NameValuePair(Strings.InformationHardwareManufacturer, Manufacturer));

                ModuleHardwareRevision = Devices.Wwan.Instance.Module.ToString();
                data.Add(new NameValuePair(Strings.InformationModuleHardwareRevision, ModuleHardwareRevision));

                string driverPackageRev = "";
                // CheckDrivers runs only if the device is still queryable. Otherwise
                // driverPackageRev stays empty, and the missing-driver text is shown with nothing
                // after the colon.
                bool areDriversUpToDate = WwanHelper.CanQueryDevice(Devices.Wwan.Instance) && WwanHelper.CheckDrivers(Devices.Wwan.Instance.Module, ref driverPackageRev);
                if (areDriversUpToDate)
                {
                    DriverPackageRevision = driverPackageRev;
                }
                else
                {
                    if (driverPackageRev != "0.0.0.0")
                    {
                        DriverPackageRevision = Strings.MissingOrOutdatedDriver + " : " + driverPackageRev;
                    }
                    else
                    {
                        DriverPackageRevision = Strings.MissingOrOutdatedDriver;
                    }
                }
                data.Add(new NameValuePair(Strings.InformationDriverPackageRevision, DriverPackageRevision));

                // The port row uses whatever the helper left in ModemPort, which is still the
                // not-available text if the helper set nothing.
                data.Add(new NameValuePair(Strings.InformationHardwarePort, ModemPort));
                ModuleFirmwareRevision = Devices.Wwan.Instance.FirmwareRevision;
                data.Add(new NameValuePair(Strings.InformationHardwareFirmwareRevision, ModuleFirmwareRevision));

                // The boot loader row is added only for these five module types. For all other
                // types, ModuleBootLoaderRevision keeps the not-available text.
                if (Devices.Wwan.Instance.Module == Devices.Wwan.ModuleType.Gobi1000 || Devices.Wwan.Instance.Module == Devices.Wwan.ModuleType.Gobi2000 || Devices.Wwan.Instance.Module == Devices.Wwan.ModuleType.Gobi3000 ||
                    Devices.Wwan.Instance.Module == Devices.Wwan.ModuleType.NA_1_S3 || Devices.Wwan.Instance.Module == Devices.Wwan.ModuleType.WW_1_S3)
                {
                    ModuleBootLoaderRevision = Devices.Wwan.Instance.GobiBootloaderVersion;
                    data.Add(new NameValuePair(Strings.InformationHardwareRadioBootLoader, ModuleBootLoaderRevision));
                }

                if (!isGsmTech)
                {
                    PrlRevision = Devices.Wwan.Instance.CdmaPrl;
                    data.Add(new NameValuePair(Strings.InformationNetworkPRL, PrlRevision));
                }

                // For this one provider name an extra frequency band row is added; its value is
                // not stored in any property.
                if (Devices.Wwan.Instance.ProviderName == "Sprint")
                {
                    data.Add(new NameValuePair(Strings.InformationDeviceActiveFrequencyBand, Devices.Wwan.Instance.GetActiveFrequencyBand()));
                }
                SignalStrengthDBM = Devices.Wwan.Instance.SignalStrengthDbm;
                data.Add(new NameValuePair(Strings.InformationNetworkSignalStrengthDBM, SignalStrengthDBM));

                ActivationState = Devices.Wwan.Instance.StateDescription;
                data.Add(new NameValuePair(Strings.InformationActivationState, ActivationState));

                // The phone number is taken from the label text held by the view model rather than
                // read from the device.
                PhoneNumber = WwanControlViewModel.Instance.PhoneNumberLabel.Text;
                data.Add(new NameValuePair(Strings.InformationDevicePhoneNumber, PhoneNumber));

                // LTE VZW module does not support SmsCenter
                if (Devices.Wwan.Instance.Module != Devices.Wwan.ModuleType.GobiLTE_VZW)
                {
                    if (isGsmTech)
                    {
                        SMSServiceCenterNumber = Devices.Wwan.Instance.SmsCenter;
                        data.Add(new NameValuePair(Strings.InformationSMSServiceCenterNumber, SMSServiceCenterNumber));
                    }
                }

                if (!isGsmTech)
                {
                    CdmaMeid = Devices.Wwan.Instance.CdmaMeid;
                    data.Add(new NameValuePair(Strings.InformationDeviceMeid, CdmaMeid));
                }

                // For the GSM identifiers, a null or empty reading is replaced by the
                // not-available text. The non-GSM values are stored exactly as read.
                if (isGsmTech)
                {
                    GsmImei = Devices.Wwan.Instance.GsmImei;
                    if (string.IsNullOrEmpty(GsmImei))
                    {
                        GsmImei = Strings.InformationNotAvailable;
                    }

                    data.Add(new NameValuePair(Strings.InformationDeviceImei, GsmImei));
                }

                if (isGsmTech)
                {
                    GsmImsi = Devices.Wwan.Instance.Imsi;
                    if (string.IsNullOrEmpty(GsmImsi))
                    {
                        GsmImsi = Strings.InformationNotAvailable;
                    }

                    data.Add(new NameValuePair(Strings.InformationDeviceImsi, GsmImsi));
                }

                if (isGsmTech)
                {
                    GsmIccid = Devices.Wwan.Instance.GsmIccid;
                    if (string.IsNullOrEmpty(GsmIccid))
                    {
                        GsmIccid = Strings.InformationNotAvailable;
                    }

                    data.Add(new NameValuePair(Strings.InformationDeviceIccid, GsmIccid));
                }

                if (!isGsmTech)
                {
                    CdmaEsn = Devices.Wwan.Instance.CdmaEsn;
                    data.Add(new NameValuePair(Strings.InformationDeviceEsn, CdmaEsn));
                }

                if (!isGsmTech)
                {
                    CdmaHomeSid = Devices.Wwan.Instance.CdmaHomeSid;
                    data.Add(new NameValuePair(Strings.InformationDeviceHomesid, CdmaHomeSid));
                }

                if (!isGsmTech)
                {
                    CdmaMin = Devices.Wwan.Instance.CdmaMin;
                    data.Add(new NameValuePair(Strings.InformationDeviceMin, CdmaMin));
                }
            }
        }

        public ObservableCollection<NameValuePair> Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Searches WMI modems for one whose DeviceID contains both parts built from the device's
        /// USB ids. For example, UsbPid 1234 and UsbVid ABCD require both PID_1234 and VID_ABCD.
        /// The first match supplies Manufacturer and ModemPort. A ManagementException is logged and
        /// leaves both values as they were.
        /// </summary>
        private void QueryWMIForManufacturerAndModemPortValues()
        {
            string usb_devicepath_gps = "PID_" + Devices.Wwan.Instance.UsbPid;
            string usb_devicepath_port = "VID_" + Devices.Wwan.Instance.UsbVid;
            string devicePath = "";

            try
            {
                ManagementObjectSearcher pmos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_POTSModem");
                foreach (ManagementObject pmo in pmos.Get())
                {
                    devicePath = pmo["DeviceID"] as string;
                    if (devicePath.Contains(usb_devicepath_gps) && devicePath.Contains(usb_devicepath_port))
                    {
                        Manufacturer = pmo["ProviderName"] as string;
                        ModemPort = pmo["AttachedTo"] as string;
                        string driverPathPath = pmo["ModemInfPath"] as string;
                        break;
                    }
                }
            }
            catch (ManagementException e)
            {
                Global.Log.Error("exception in HardwareInfo(): " + e.Message);
            }
        }
    }
}
