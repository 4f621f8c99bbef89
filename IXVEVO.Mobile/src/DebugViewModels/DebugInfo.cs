/*
 * Parses a debug status text through hpSml into string fields for display and data-contract
 * serialization; nothing is written back to text. Most fields come straight from keys in the text.
 * Signal strength and RSSI are taken instead from `Wwan.Instance` at the moment of construction.
 * The CSP value is split into groups of channel, PN and strength, and the groups that pass a check
 * become `CurrentServicePilot` entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.DebugViewModels
{
    /// <summary>
    /// One pilot group parsed from the CSP value; all three parts are kept as the original text and
    /// are not converted to numbers.
    /// </summary>
    [DataContract]
    public class CurrentServicePilot
    {
        [DataMember]
        public string Channel { get; set; }

        [DataMember]
        public string PN { get; set; }

        [DataMember]
        public string Strength { get; set; }

        public CurrentServicePilot()
        { }
    }

    [DataContract]
    public class DebugInfo
    {
        private const string parameterCommonCurrentService = "RT";
        private const string parameterCommonSignalStrength = "SS";
        private const string parameterCommonRoamIndicator = "RI";
        private const string parameterCommonChannel = "CH";
        private const string parameterCommonRSSI = "SS";
        private const string parameterCommonSID = "SID";
        private const string parameterCommonNID = "NID";
        private const string parameterCommonPacketZoneID = "PZ";
        private const string parameterCommonPacketCallCtrlState = "PDS";
        private const string parameterCommonMIPErrorErrorCode = "MEC";
        private const string parameterCommonIPAddress = "IPA";

        private const string parameterEvdoPN = "SPO";
        private const string parameterEvdoSubnetColorCode = "SCC";
        private const string parameterEvdoHDRSessionState = "HSS";
        private const string parameterEvdoMACIndex = "PMI";
        private const string parameterEvdoSubnetID = "SSI";
        private const string parameterEvdoUAT1024 = "UAI";
        private const string parameterEvdoAA_AAA = "N/A";
        private const string parameterEvdoPacketErrorRate = "EPE";
        private const string parameterEvdoDRCRequest = "DRC";
        private const string parameterRttP_Rev = "PRE";
        private const string parameterRttFrameErrorRate = "FER";
        private const string parameterRttDominantPN = "DPN";
        private const string parameterCurrentServicePilots = "CSP";

        /// <summary>
        /// CSP layout: groups are separated by ';' and the fields inside a group by ','. For
        /// example, "100,12,-80;0,5,-90" yields one pilot (100, 12, -80); the second group is
        /// dropped because its channel is "0".
        /// </summary>
        private const char cspFieldSeparator = ',';
        private const char cspGroupSeparator = ';';
        [DataMember]
        public string CommonCurrentService { get; set; }

        [DataMember]
        public string CommonSignalStrength { get; set; }

        [DataMember]
        public string CommonRoamIndicator { get; set; }

        [DataMember]
        public string CommonChannel { get; set; }

        [DataMember]
        public string CommonRSSI { get; set; }

        [DataMember]
        public string CommonSID { get; set; }

        [DataMember]
        public string CommonNID { get; set; }

        [DataMember]
        public string CommonPacketZoneID { get; set; }

        [DataMember]
        public string CommonPacketCallCtrlState { get; set; }

        [DataMember]
        public string CommonMIPErrorErrorCode { get; set; }

        [DataMember]
        public string CommonIPAddress { get; set; }

        [DataMember]
        public string EvdoPN { get; set; }

        [DataMember]
        public string EvdoSubnetColorCode { get; set; }

        [DataMember]
        public string EvdoHDRSessionState { get; set; }

        [DataMember]
        public string EvdoMACIndex { get; set; }

        [DataMember]
        public string EvdoSubnetID { get; set; }

        [DataMember]
        public string EvdoUAT1024 { get; set; }

        [DataMember]
        public string EvdoAA_AAA { get; set; }

        [DataMember]
        public string EvdoPacketErrorRate { get; set; }

        [DataMember]
        public string EvdoDRCRequest { get; set; }

        [DataMember]
        public string RttP_Rev { get; set; }

        [DataMember]
        public string RttFrameErrorRate { get; set; }

        [DataMember]
        public string RttDominantPN { get; set; }

        /// <summary>
        /// Set to a new list by the string constructor, so after parsing it is non-null and may be
        /// empty. The parameterless constructor leaves it null.
        /// </summary>
        [DataMember]
        public List<CurrentServicePilot> CurrentServicesPilots { get; set; }

        public DebugInfo()
        { 
            
        }

        /// <summary>
        /// Parsing happens once, so the signal values read from `Wwan` are a snapshot taken at this
        /// moment.
        /// </summary>
        public DebugInfo(string debugInfoString)
        {
            ConvertFromSml(debugInfoString);
        }

        private void ConvertFromSml(string debugInfoString)
        {
            hpSml hpSmlInstance = new hpSml(debugInfoString);
            CommonCurrentService = hpSmlInstance.Get(parameterCommonCurrentService);
            // Taken from the live `Wwan` instance rather than from the text.
            CommonSignalStrength = Wwan.Instance.SignalStrengthDbm;
            CommonRoamIndicator = hpSmlInstance.Get(parameterCommonRoamIndicator);
            CommonChannel = hpSmlInstance.Get(parameterCommonChannel);
            // The same `Wwan` reading with the `Strings.SignalStrengthDbm` text removed and
            // surrounding whitespace trimmed, leaving only the number.
            CommonRSSI = Wwan.Instance.SignalStrengthDbm.Replace(Strings.SignalStrengthDbm, string.Empty).Trim();
            CommonSID = hpSmlInstance.Get(parameterCommonSID);
            CommonNID = hpSmlInstance.Get(parameterCommonNID);
            CommonPacketZoneID = hpSmlInstance.Get(parameterCommonPacketZoneID);
            CommonPacketCallCtrlState = hpSmlInstance.Get(parameterCommonPacketCallCtrlState);
            CommonMIPErrorErrorCode = hpSmlInstance.Get(parameterCommonMIPErrorErrorCode);
            // A missing or empty MEC is shown as "0"; the other fields keep whatever `Get`
            // returned.
            if (string.IsNullOrEmpty(CommonMIPErrorErrorCode))
            {
                CommonMIPErrorErrorCode = "0";
            }
            CommonIPAddress = hpSmlInstance.Get(parameterCommonIPAddress);
            EvdoPN = hpSmlInstance.Get(parameterEvdoPN);
            EvdoSubnetColorCode = hpSmlInstance.Get(parameterEvdoSubnetColorCode);
            EvdoHDRSessionState = hpSmlInstance.Get(parameterEvdoHDRSessionState);
            EvdoMACIndex = hpSmlInstance.Get(parameterEvdoMACIndex);
            EvdoSubnetID = hpSmlInstance.Get(parameterEvdoSubnetID);
            EvdoUAT1024 = hpSmlInstance.Get(parameterEvdoUAT1024);
            EvdoAA_AAA = hpSmlInstance.Get(parameterEvdoAA_AAA);
            EvdoPacketErrorRate = hpSmlInstance.Get(parameterEvdoPacketErrorRate);
            EvdoDRCRequest = hpSmlInstance.Get(parameterEvdoDRCRequest);
            RttP_Rev = hpSmlInstance.Get(parameterRttP_Rev);
            RttFrameErrorRate = hpSmlInstance.Get(parameterRttFrameErrorRate);
            RttDominantPN = hpSmlInstance.Get(parameterRttDominantPN);
            // Created before the CSP check so the list exists even when CSP is missing or empty.
            CurrentServicesPilots = new List<CurrentServicePilot>();
            string currentServicesPilotsString = hpSmlInstance.Get(parameterCurrentServicePilots);
            if (!string.IsNullOrEmpty(currentServicesPilotsString))
            {
                // A trailing ';' yields an empty last group, which splits into one field and fails
                // the three-field check below.
                string[] currentServicesPilotsArray = currentServicesPilotsString.Split(cspGroupSeparator);
                CurrentServicePilot currentServicesPilot;
                string[] currentServicesPilotViteristic;
                foreach (string currenServicesPilot in currentServicesPilotsArray)
                {
                    currentServicesPilotViteristic = currenServicesPilot.Split(cspFieldSeparator);
                    // An exception while handling one group is logged, and parsing continues with
                    // the next group.
                    try
                    {
                        // A group is kept only when it has exactly three fields and none equals
                        // "0". Groups with two or four fields, or with any zero field, are skipped
                        // silently. The comparison is exact text, so "00" or " 0" still pass.
                        if (currentServicesPilotViteristic.Length == 3 &&
                            currentServicesPilotViteristic[0] != "0" && currentServicesPilotViteristic[1] != "0" && currentServicesPilotViteristic[2] != "0")
                        {
                            currentServicesPilot = new CurrentServicePilot();
                            currentServicesPilot.Channel = currentServicesPilotViteristic[0];
                            currentServicesPilot.PN = currentServicesPilotViteristic[1];
                            currentServicesPilot.Strength = currentServicesPilotViteristic[2];
                            CurrentServicesPilots.Add(currentServicesPilot);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Global.Log.Error(ex.Message);
                    }

                }
            }            
         }
    }
}
