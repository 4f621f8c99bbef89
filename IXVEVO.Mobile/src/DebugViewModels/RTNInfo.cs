/*
 * Parses a device status text through hpSml into display strings for statistics, refurbished
 * details and device identity; nothing is written back to text. Only the TXD, RXD, ESN, HID, FWR,
 * PRL and MEI keys are read from the text. The remaining fields are filled from constants in this
 * class, so they show the same value for every device.
 */
using System.Runtime.Serialization;

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.DebugViewModels
{
    [DataContract]
    public class RTNInfo
    {
        /*Statistics Values*/
        private const string parameterStatisticsLifeTimer = "N/A";
        /// <summary>
        /// Like the constant above, this is assigned directly as the field's value and is never
        /// looked up as a key.
        /// </summary>
        private const string parameterStatisticsLifetimeTotalByte = "N/A";
        /// <summary>
        /// Real keys whose values are read from the text.
        /// </summary>
        private const string parameterStatisticsByteSent = "TXD";
        private const string parameterStatisticsByteReceived = "RXD";

        /*REFURBISHED VALUES*/
        private const string parameterRefurbishedStatus = "No";
        /// <summary>
        /// These refurbished constants are likewise fixed display values rather than keys.
        /// </summary>
        private const string parameterRefurbishedProvider = "N/A";
        private const string parameterRefurbishedDate = "N/A";

        /*DEVICE VALUES*/
        private const string parameterDeviceESN = "ESN";
        private const string parameterDeviceHardwareID = "HID";
        private const string parameterDeviceFirmwareVersion = "FWR";
        private const string parameterDevicePRLVersion = "PRL";
        private const string parameterDeviceMEID = "MEI";
        /// <summary>
        /// Fixed display value, not a key.
        /// </summary>
        private const string parameterDeviceOrigActiveDate = "N/A";

        [DataMember]
        public string StatisticsLifeTimer { get; set; }

        [DataMember]
        public string StatisticsLifetimeTotalByte { get; set; }

        [DataMember]
        public string StatisticsByteSent { get; set; }

        [DataMember]
        public string StatisticsByteReceived { get; set; }

        [DataMember]
        public string RefurbishedStatus { get; set; }

        [DataMember]
        public string RefurbishedProvider { get; set; }

        [DataMember]
        public string RefurbishedDate { get; set; }

        [DataMember]
        public string DeviceESN { get; set; }

        [DataMember]
        public string DeviceHardwareID { get; set; }

        [DataMember]
        public string DeviceFirmwareVersion { get; set; }

        [DataMember]
        public string DevicePRLVersion { get; set; }

        [DataMember]
        public string DeviceMEID { get; set; }

        [DataMember]
        public string DeviceOrigActiveDate { get; set; }

        public RTNInfo()
        { 
            
        }
        /// <summary>
        /// Parsing happens once, at construction.
        /// </summary>
        public RTNInfo(string dataProfileInfoString)
        {
            ConvertFromSml(dataProfileInfoString);
        }

        private void ConvertFromSml(string rtnInfoString)
        {
            hpSml hpSmlInstance = new hpSml(rtnInfoString);
            // These five fields are set from constants and never from the text.
            StatisticsLifeTimer = parameterStatisticsLifeTimer;
            StatisticsLifetimeTotalByte = parameterStatisticsLifetimeTotalByte;
            // Byte counters are kept as the returned text, with no numeric parsing or formatting.
            StatisticsByteSent = hpSmlInstance.Get(parameterStatisticsByteSent);
            StatisticsByteReceived = hpSmlInstance.Get(parameterStatisticsByteReceived);
            RefurbishedStatus = parameterRefurbishedStatus;
            RefurbishedProvider = parameterRefurbishedProvider;
            RefurbishedDate = parameterRefurbishedDate;
            // Device identity fields are copied straight from their keys.
            DeviceESN = hpSmlInstance.Get(parameterDeviceESN);
            DeviceHardwareID = hpSmlInstance.Get(parameterDeviceHardwareID);
            DeviceFirmwareVersion = hpSmlInstance.Get(parameterDeviceFirmwareVersion);
            DevicePRLVersion = hpSmlInstance.Get(parameterDevicePRLVersion);
            DeviceMEID = hpSmlInstance.Get(parameterDeviceMEID);
            DeviceOrigActiveDate = parameterDeviceOrigActiveDate;
        }
    }
}
