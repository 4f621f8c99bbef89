/*
 * Holds the details of one wireless network as a plain data object and derives its display values
 * from them on every read. The SignalStrength setter asks Wlan.Instance for a bar value and a
 * description and keeps both. NetworkSummary builds a five-line text from the profile name or
 * SSID, the signal description, a security description and the network type. The security
 * description comes from NetworkSecurityType, which combines AuthenticationAlgorithm and
 * CipherAlgorithm, so changing either algorithm changes the summary text. Nothing is cached, and
 * no change notifications are raised.
 */
using System;
using System.Windows;

using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Helper;
using System.Security.Principal;

namespace IXVEVO.Mobile.Devices
{   
    /// <summary>
    /// Network related information for connecting
    /// <para>
    /// default:
    ///     NetworkSsid{ get; set; }
    ///     NetworkKey{ get; set; }
    ///     ProfileName{ get; set; }
    ///     SignalStrengthDescription{ get; set; }
    ///     Type{ get; set; }
    ///     AdhocTypeVisibility{ get; }
    ///     AuthenticationAlgorithm{ get; set; }
    ///     CipherAlgorithm{ get; set; }
    /// </para>
    /// </summary>
    public class WlanNetworkInformation
    {
        /// <summary>
        /// Holds the bar value returned by Wlan.Instance, not the raw value assigned to
        /// SignalStrength.
        /// </summary>
        private uint _signalStrength;

        /// <summary>
        /// Public field with no logic in this class; the constructor leaves it at its default of
        /// false.
        /// </summary>
        public bool IsBroadcastProfile;

        /// <summary>
        /// With these defaults NetworkSecurityType reports RsnaPsk, NetworkSummary shows the
        /// generic network type, and the name line falls back to the empty SSID.
        /// </summary>
        public WlanNetworkInformation()
        {
            NetworkSsid = string.Empty;
            NetworkKey = string.Empty;
            ProfileName = string.Empty;
            SignalStrengthDescription = string.Empty;
            Type = Wlan.Dot11BssType.Any;
            AuthenticationAlgorithm = Dot11AuthAlgorithm.RsnaPsk;
            CipherAlgorithm = Dot11CipherAlgorithm.Aes;
        }

        public string NetworkSsid { get; set; }
        public string NetworkKey { get; set; }
        public string ProfileName { get; set; }

        /// <summary>
        /// attribute <c> SignalStrength </c> of the <see cref="WlanNetworkInformation"/>
        /// <para>
        /// automatically update <see cref="WlanNetworkInformation.SignalStrengthDescription"/>
        /// </para>
        /// </summary>
        public uint SignalStrength
        {
            get { return _signalStrength; }
            set
            {
                // Reading SignalStrength back returns the bar value computed here, which can
                // differ from the value just assigned; the description is replaced on every set,
                // even when the value is unchanged.
                uint signalStrengthBar=0;
                string signalStrengthDescription = string.Empty;
                Wlan.Instance.GetSingnalStrengthBarAndDescription(value, out signalStrengthBar, out signalStrengthDescription);
                _signalStrength = signalStrengthBar;
                SignalStrengthDescription = signalStrengthDescription;
            }
        }

        /// <summary>
        /// attribute <c> SignalStrengthDescription </c> of the <see cref="WlanNetworkInformation"/>
        /// <para>
        /// This is updated by <see cref="WlanNetworkInformation.SignalStrength"/> so should not set manually in outside implementation
        /// </para>
        /// </summary>
        public string SignalStrengthDescription { get; set; }
        /// <summary>
        /// Drives both AdhocTypeVisibility and the network type line in NetworkSummary.
        /// </summary>
        public Wlan.Dot11BssType Type { get; set; }

        /// <summary>
        /// attribute <c> Visibility </c> of the <see cref="WlanNetworkInformation.AdhocTypeVisibility"/>
        /// <para>
        /// This is has been computed, so should not set manually in outside implementation
        /// </para>
        /// </summary>
        public Visibility AdhocTypeVisibility
        {
            get
            {
                // Hidden rather than Collapsed, so a WPF layout keeps the space of the ad hoc
                // indicator when it is not shown; only Independent networks make it Visible.
                Visibility visibilityOfAdhocType = Visibility.Hidden;
                if (Type == Wlan.Dot11BssType.Independent)
                {
                    visibilityOfAdhocType = Visibility.Visible;
                }
                return visibilityOfAdhocType;
            }
        }

        /// <summary>
        /// attribute <c> NetworkSummary </c> of the <see cref="WlanNetworkInformation.NetworkSummary"/>
        /// <para>
        /// This is has been computed, so should not set manually in outside implementation
        /// </para>
        /// </summary>
        public string NetworkSummary
        {
            get
            {
                string result = string.Empty;
                string networkType = string.Empty;
                // Independent and Infrastructure get their own labels; Any and every other value
                // fall back to the generic network type text.
                if (Type == Wlan.Dot11BssType.Independent)
                {
                    networkType = IXVEVO.Mobile.Resource.Properties.Strings.AdHocNetworkType;
                }
                else if(Type == Wlan.Dot11BssType.Infrastructure)
                {
                    networkType = IXVEVO.Mobile.Resource.Properties.Strings.InfrastructureNetworkType;
                }
                else
                {
                    networkType = IXVEVO.Mobile.Resource.Properties.Strings.NetworkTypeAny;
                }
                // ProfileName wins for the name line, and an empty or null ProfileName falls back
                // to the SSID; for example, an empty ProfileName with NetworkSsid Lab gives a name
                // line ending in Lab.
                String elementName = ProfileName;
                if (string.IsNullOrEmpty(elementName))
                {
                    elementName = NetworkSsid;
                }
                // Builds five label: value lines joined by newlines, in the order name, signal,
                // security, type and SSID; the SSID appears on the last line even when it also
                // filled the name line.
                result = string.Format("{0}: {1}\n{2}: {3}\n{4}: {5}\n{6}: {7}\n{8}: {9}",
                                                            IXVEVO.Mobile.Resource.Properties.Strings.NetworkName,
                                                            elementName,
                                                            IXVEVO.Mobile.Resource.Properties.Strings.NetworkSignaStrength,
                                                            SignalStrengthDescription,
                                                            IXVEVO.Mobile.Resource.Properties.Strings.NetworkSecurityType,
                                                            SecurityTypeDescription,
                                                            IXVEVO.Mobile.Resource.Properties.Strings.InformationNetworkNetworkType,
                                                            networkType,
                                                            IXVEVO.Mobile.Resource.Properties.Strings.NetworkSSID,
                                                            NetworkSsid);
                return result;
            }
        }
        
        /// <summary>
        /// attribute <c> NetworkSecurityType </c> of the <see cref="WlanNetworkInformation.NetworkSecurityType"/>
        /// <para>
        /// This is has been computed, so should not set manually in outside implementation
        /// </para>
        /// </summary>
        public Wlan.SecurityType NetworkSecurityType
        {
            get
            {
                // Any authentication algorithm not matched below leaves the network UnSecured.
                Wlan.SecurityType securityType = Wlan.SecurityType.UnSecured;
                switch (AuthenticationAlgorithm)
                {
                    case Dot11AuthAlgorithm.Ieee80211Open:
                    {
                        // For open authentication only a WEP cipher counts as secured; any other
                        // cipher leaves the type UnSecured.
                        switch (CipherAlgorithm)
                        {
                            case Dot11CipherAlgorithm.Wep:
                            {
                                securityType = Wlan.SecurityType.Wep;
                                break;
                            }
                            default:
                                break;
                        }
			            break;
                    }
                    case Dot11AuthAlgorithm.Ieee80211SharedKey:
                    {
                        // Shared-key authentication likewise maps to Wep only with a WEP cipher;
                        // other ciphers also leave the type UnSecured.
                        switch (CipherAlgorithm)
                        {
                            case Dot11CipherAlgorithm.Wep:
                            {
                                securityType = Wlan.SecurityType.Wep;
                                break;
                            }
                            default:
                                break;
                        }
			            break;
                    }
                    // For the WPA and RSNA families the cipher is not consulted; the
                    // authentication algorithm alone picks the type.
                    case Dot11AuthAlgorithm.RsnaPsk:
                    {
                        securityType = Wlan.SecurityType.RsnaPsk;
                        break;
                    }
                    case Dot11AuthAlgorithm.WpaPsk:
                    {
                        securityType = Wlan.SecurityType.WpaPsk;
                        break;
                    }
                    case Dot11AuthAlgorithm.Wpa:
                    {
                         securityType = Wlan.SecurityType.Wpa;
                        break;
                    }
                    case Dot11AuthAlgorithm.RSNA:
                    {
                        securityType = Wlan.SecurityType.Rnsa;
                        break;
                    }
                    default:
                        break;
                }
                return securityType;
            }
        }

        /// <summary>
        /// attribute <c> SecurityTypeDescription </c> of the <see cref="WlanNetworkInformation.SecurityTypeDescription"/>
        /// <para>
        /// This is has been computed, so should not set manually in outside implementation
        /// </para>
        /// </summary>
        public string SecurityTypeDescription
        {
            get
            {
                string result = string.Empty;
                // Recomputes NetworkSecurityType on each read; every value that getter can return
                // has a case here, so the empty default is never reached from it.
                switch (NetworkSecurityType)
                {
                    case Wlan.SecurityType.Rnsa:
                       result=IXVEVO.Mobile.Resource.Properties.Strings.RsnaSecurityType;
                       break;
                    case Wlan.SecurityType.RsnaPsk:
                        result = IXVEVO.Mobile.Resource.Properties.Strings.RsnaPskSecurityType;
                        break;
                    case Wlan.SecurityType.UnSecured:
                        result = IXVEVO.Mobile.Resource.Properties.Strings.UnSecuredNetwork;
                        break;
                    case Wlan.SecurityType.Wep:
                        result = IXVEVO.Mobile.Resource.Properties.Strings.WepSecurityType;
                        break;
                    case Wlan.SecurityType.Wpa:
                        result = IXVEVO.Mobile.Resource.Properties.Strings.WpaSecurityType;
                        break;
                    case Wlan.SecurityType.WpaPsk:
                        result = IXVEVO.Mobile.Resource.Properties.Strings.WpaPskSecurityType;
                        break;
                    default:
                       break;
                }
                return result;
            }
        }
        /// <summary>
        /// This pair is what NetworkSecurityType reads; the constructor starts them at RsnaPsk with
        /// Aes.
        /// </summary>
        public Dot11AuthAlgorithm AuthenticationAlgorithm { get; set; }
        public Dot11CipherAlgorithm CipherAlgorithm { get; set; }
    }
}
