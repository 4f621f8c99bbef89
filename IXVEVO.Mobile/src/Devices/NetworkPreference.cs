/*
 * Wraps one network preference type and translates between a generation class (automatic, 2G, 3G,
 * 4G), a localized display label, and the flag set of types a WWAN module and technology can
 * offer. GetType maps a class plus a technology to a concrete type, and ClassOfType maps a type
 * back to its class. GetSupportedNetworkPreferenceTypes builds a bitwise flag mask, and
 * GetSupportedNetworkPreferenceTypesList expands that mask into one NetworkPreference per matching
 * enum member. Instances hold only their Type; GetType also reads the module currently reported by
 * the Wwan singleton.
 */
using System;
using System.Collections.Generic;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Devices
{
    public class NetworkPreference
    {
        public NetworkPreferenceTypes Type { get; private set; }
        /// <summary>
        /// Derived from Type through ClassOfType on every read, so it cannot drift from Type; an
        /// unrecognized type logs an error and yields Automatic.
        /// </summary>
        public IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass Class { get { return ClassOfType(Type); } }
        public NetworkPreference(NetworkPreferenceTypes networkPreferenceType) { Type = networkPreferenceType; }
        public override String ToString()
        {
            // Starts as the Unknown label so the default branch still returns readable text after
            // logging.
            String result = Strings.Unknown;
            switch (Type)
            {
                case NetworkPreferenceTypes.Automatic:
                    result = Strings.NetworkPreferenceTypeAutomatic;
                    break;

                case NetworkPreferenceTypes.Gsm2G:
                // Both 2G types share one label, so a CDMA 2G choice displays the same text as GSM
                // 2G.
                case NetworkPreferenceTypes.Cdma2G:
                    result = Strings.NetworkPreferenceTypeGsmSecondGeneration;
                    break;

                case NetworkPreferenceTypes.Gsm3G:
                    result = Strings.NetworkPreferenceTypeGsmThirdGeneration;
                    break;

                case NetworkPreferenceTypes.Cdma3G:
                    result = Strings.NetworkPreferenceTypeCdmaThirdGeneration;
                    break;

                case NetworkPreferenceTypes.LTE:
                    // LTE uses the GSM fourth-generation label whatever the technology.
                    result = Strings.NetworkPreferenceTypeGsmFourthGeneration;
                    break;

                default:
                    Global.Log.Error("Unexpected network type: " + Type);
                    break;
            }
            return result;
        }
        /// <summary>
        /// Chooses the concrete type by technology first, then by class: ThirdGeneration with Cdma
        /// gives Cdma3G, with Gsm gives Gsm3G, and FourthGeneration gives LTE for both. A
        /// technology that is neither Cdma nor Gsm logs and returns Unknown; a class missing from
        /// the inner switch returns Unknown without logging.
        /// </summary>
        public static NetworkPreferenceTypes GetType(IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass networkPreferenceClass, Wwan.TechnologyType technologyType)
        {
            NetworkPreferenceTypes networkprfType = NetworkPreferenceTypes.Unknown;

            if (Wwan.Instance.Module == Wwan.ModuleType.GobiLTE_VZW)
            {
                // On the GobiLTE_VZW module the CDMA mapping is forced whatever technology was
                // passed, which matches the Automatic, Cdma3G and LTE set built for that module
                // below.
                technologyType = Wwan.TechnologyType.Cdma;
            }

            if (technologyType == Wwan.TechnologyType.Cdma)
            {
                Global.Log.Verbose("Entering into Cdma tech type ");
                switch (networkPreferenceClass)
                {
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.Automatic:
                        networkprfType = NetworkPreferenceTypes.Automatic;
                        break;
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.SecondGeneration:
                        networkprfType = NetworkPreferenceTypes.Cdma2G;
                        break;
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.ThirdGeneration:
                        networkprfType = NetworkPreferenceTypes.Cdma3G;
                        break;
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.FourthGeneration:
                        networkprfType = NetworkPreferenceTypes.LTE;
                        break;
                }
            }
            else if (technologyType == Wwan.TechnologyType.Gsm)
            {
                Global.Log.Verbose("Entering into Gsm tech type ");
                switch (networkPreferenceClass)
                {
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.Automatic:
                        networkprfType = NetworkPreferenceTypes.Automatic;
                        break;
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.SecondGeneration:
                        networkprfType = NetworkPreferenceTypes.Gsm2G;
                        break;
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.ThirdGeneration:
                        networkprfType = NetworkPreferenceTypes.Gsm3G;
                        break;
                    case IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.FourthGeneration:
                        networkprfType = NetworkPreferenceTypes.LTE;
                        break;
                }
            }
            else
            {
                Global.Log.Error("Unexpected Technology Type: " + technologyType);
            }

            return networkprfType;
        }
        public static List<NetworkPreference> GetSupportedNetworkPreferenceTypesList(Wwan.ModuleType moduleType, Wwan.TechnologyType technologyType)
        {
            List<NetworkPreference> networkPreferenceTypesList = new List<NetworkPreference>();
            NetworkPreferenceTypes supportedNetworkPreferenceTypes = GetSupportedNetworkPreferenceTypes(moduleType, technologyType);

            foreach (NetworkPreferenceTypes npType in Enum.GetValues(typeof(NetworkPreferenceTypes)))
            {
                // Adds an entry for each nonzero enum member whose bits overlap the supported
                // mask, in the order Enum.GetValues returns them.
                if (npType != 0 && ((supportedNetworkPreferenceTypes & npType) != 0))
                {
                    networkPreferenceTypesList.Add(new NetworkPreference(npType));
                }
            }
            return networkPreferenceTypesList;
        }
        public static NetworkPreferenceTypes GetSupportedNetworkPreferenceTypes(Wwan.ModuleType moduleType, Wwan.TechnologyType technologyType)
        {
            // The GSM base set is Automatic, Gsm2G and Gsm3G; the CDMA branch replaces it with
            // only Automatic and Cdma3G.
            NetworkPreferenceTypes path = NetworkPreferenceTypes.Automatic | NetworkPreferenceTypes.Gsm2G | NetworkPreferenceTypes.Gsm3G;

            if (technologyType == Wwan.TechnologyType.Cdma)
            {
                path = NetworkPreferenceTypes.Automatic | NetworkPreferenceTypes.Cdma3G;
            }

            // LTE-capable modules add LTE to the base set, and GobiLTE_VZW replaces the set
            // entirely; other modules keep the base set. Example: HWME936 with Gsm yields
            // Automatic, Gsm2G, Gsm3G and LTE.
            switch (moduleType)
            {
                case Wwan.ModuleType.GobiLTE:
                case Wwan.ModuleType.HWME906E:
                case Wwan.ModuleType.Gobi5000:
                case Wwan.ModuleType.NA_1_S3:
                case Wwan.ModuleType.HWME936:
                case Wwan.ModuleType.WW_1_S3:
                    path |= NetworkPreferenceTypes.LTE;
                    break;
                case Wwan.ModuleType.GobiLTE_VZW:
                    path = NetworkPreferenceTypes.Automatic | NetworkPreferenceTypes.Cdma3G | NetworkPreferenceTypes.LTE;
                    break;
            }
            return path;
        }
        public static IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass ClassOfType(NetworkPreferenceTypes types)
        {
            // Defaults to Automatic, so both Automatic and unexpected types return Automatic, and
            // only the unexpected ones are logged.
            IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass result = IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.Automatic;
            switch (types)
            {
                case NetworkPreferenceTypes.Gsm2G:
                case NetworkPreferenceTypes.Cdma2G:
                    result = IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.SecondGeneration;
                    break;
                case NetworkPreferenceTypes.Gsm3G:
                case NetworkPreferenceTypes.Cdma3G:
                    result = IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.ThirdGeneration;
                    break;

                case NetworkPreferenceTypes.LTE:
                    result = IXVEVO.Mobile.ProviderProfiles.NetworkPreferenceClass.FourthGeneration;
                    break;

                case NetworkPreferenceTypes.Automatic:
                    break;

                default:
                    Global.Log.Error("Unexpected network type: " + types);
                    break;
            }
            return result;
        }
    }
}
