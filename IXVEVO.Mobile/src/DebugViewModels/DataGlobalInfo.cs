/*
 * Holds string parameters in three groups, Mobile IP values, settings and identifier values, and
 * EV-DO values, and converts them to and from an Sml text through hpSml. The string constructor
 * parses such text with ConvertFromSml. The Sml property serializes the current values with
 * ConvertToSml on every read, and both methods use the same key per property. A copy constructor
 * duplicates all values, while IsEqual compares only a subset of them.
 */
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.DebugViewModels
{
    public class DataGlobalInfo
    {
        /// <summary>
        /// Keys under which each property is written and read in the Sml text. A property
        /// round-trips only while ConvertToSml and ConvertFromSml use the same key for it. Changing
        /// a key stops text written with the old key from being read back into that property.
        /// </summary>
        private const string parameterMobileIpRT = "RT";
        private const string parameterMobileIpMIM = "MIM";
        private const string parameterMobileIpMRI = "MRI";
        private const string parameterMobileIpMH2 = "MH2";
        private const string parameterMobileIpMHA = "MHA";
        private const string parameterMobileIpMRR = "MRR";
        private const string parameterMobileIpMRL = "MRL";
        private const string parameterMobileIpMRP = "MRP";

        private const string parameterSettingsSCI = "SCI";
        private const string parameterSettingsIdHSI = "HSI";
        private const string parameterSettingsIdFSI = "FSI";
        private const string parameterSettingsIdFNI = "FNI";
        private const string parameterSettingsIdMCC = "MCC";
        private const string parameterSettingsIdMNC = "MNC";
        private const string parameterSettingsIdMIN = "MIN";

        private const string parameterEVDOCRZ = "CRZ";
        private const string parameterEVDOCCC = "CCC";
        private const string parameterEVDOCPS = "CPS";
        private const string parameterEVDOCBS = "CBS";
        private const string parameterEVDOCAS = "CAS";

        /// <summary>
        /// This property and the six SettingsId properties have private setters. They change only
        /// through the constructors, which load them from another instance or from Sml text.
        /// </summary>
        public string MobileIpRT { get; private set; }

        /// <summary>
        /// The remaining properties have public setters, so callers can edit them before reading
        /// Sml.
        /// </summary>
        public string MobileIpMIM
        {
            get;
            set;
        }

        public string MobileIpMRI
        {
            get;
            set;
        }

        public string MobileIpMH2
        {
            get;
            set;
        }

        public string MobileIpMHA
        {
            get;
            set;
        }

        public string MobileIpMRR
        {
            get;
            set;
        }

        public string MobileIpMRL
        {
            get;
            set;
        }

        public string MobileIpMRP
        {
            get;
            set;
        }

        public string SettingsSCI
        {
            get;
            set;
        }

        public string SettingsIdHSI { get; private set; }

        public string SettingsIdFSI { get; private set; }

        public string SettingsIdFNI { get; private set; }

        public string SettingsIdMCC { get; private set; }

        public string SettingsIdMNC { get; private set; }

        public string SettingsIdMIN { get; private set; }

        public string EVDOCRZ
        {
            get;
            set;
        }

        public string EVDOCCC
        {
            get;
            set;
        }

        public string EVDOCPS
        {
            get;
            set;
        }

        public string EVDOCBS
        {
            get;
            set;
        }

        public string EVDOCAS
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt from the current values on every read, with no caching, so two reads with a
        /// setter call in between can differ.
        /// </summary>
        public string Sml { get { return ConvertToSml(); } }

        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public DataGlobalInfo()
        {
        }

        /// <summary>
        /// A null source throws ArgumentNullException instead of producing an empty instance.
        /// </summary>
        public DataGlobalInfo(DataGlobalInfo dataGlobalInfo)
        {
            if (dataGlobalInfo == null)
            {
                throw new System.ArgumentNullException("dataGlobalInfo");
            }

            // All twenty values are copied one by one, including those that IsEqual ignores.
            // Strings are immutable, so later changes to either instance do not affect the other.
            this.MobileIpRT = dataGlobalInfo.MobileIpRT;
            this.MobileIpMIM = dataGlobalInfo.MobileIpMIM;
            this.MobileIpMRI = dataGlobalInfo.MobileIpMRI;
            this.MobileIpMH2 = dataGlobalInfo.MobileIpMH2;
            this.MobileIpMHA = dataGlobalInfo.MobileIpMHA;
            this.MobileIpMRR = dataGlobalInfo.MobileIpMRR;
            this.MobileIpMRL = dataGlobalInfo.MobileIpMRL;
            this.MobileIpMRP = dataGlobalInfo.MobileIpMRP;
            this.SettingsSCI = dataGlobalInfo.SettingsSCI;
            this.SettingsIdHSI = dataGlobalInfo.SettingsIdHSI;
            this.SettingsIdFSI = dataGlobalInfo.SettingsIdFSI;
            this.SettingsIdFNI = dataGlobalInfo.SettingsIdFNI;
            this.SettingsIdMCC = dataGlobalInfo.SettingsIdMCC;
            this.SettingsIdMNC = dataGlobalInfo.SettingsIdMNC;
            this.SettingsIdMIN = dataGlobalInfo.SettingsIdMIN;
            this.EVDOCRZ = dataGlobalInfo.EVDOCRZ;
            this.EVDOCCC = dataGlobalInfo.EVDOCCC;
            this.EVDOCPS = dataGlobalInfo.EVDOCPS;
            this.EVDOCBS = dataGlobalInfo.EVDOCBS;
            this.EVDOCAS = dataGlobalInfo.EVDOCAS;
        }

        /// <summary>
        /// Fills all twenty properties from the text in one pass.
        /// </summary>
        public DataGlobalInfo(string dataGlobalInfoString)
        {
            ConvertFromSml(dataGlobalInfoString);
        }

        /// <summary>
        /// Compares the Mobile IP and EV-DO settings with those of another instance.
        /// </summary>
        /// <param name="dataGlobalInfo"></param>
        /// <returns></returns>
        public bool IsEqual(DataGlobalInfo dataGlobalInfo)
        {
            // Starts false, so a null argument returns false.
            var ok = false;

            // The same reference counts as equal at once. Otherwise the seven Mobile IP values
            // other than RT, and the five EV-DO values, must all match through
            // StringHelper.StringsAreEqual. RT and the settings and identifier values are ignored,
            // so two instances that differ only in SettingsIdMCC compare equal.
            if (dataGlobalInfo != null)
            {
                // Compare the objects
                if (object.ReferenceEquals(this, dataGlobalInfo))
                {
                    // References are actually the same object
                    ok = true;
                }
                else if (StringHelper.StringsAreEqual(MobileIpMIM, dataGlobalInfo.MobileIpMIM)
                        && StringHelper.StringsAreEqual(MobileIpMRI, dataGlobalInfo.MobileIpMRI)
                        && StringHelper.StringsAreEqual(MobileIpMH2, dataGlobalInfo.MobileIpMH2)
                        && StringHelper.StringsAreEqual(MobileIpMHA, dataGlobalInfo.MobileIpMHA)
                        && StringHelper.StringsAreEqual(MobileIpMRR, dataGlobalInfo.MobileIpMRR)
                        && StringHelper.StringsAreEqual(MobileIpMRL, dataGlobalInfo.MobileIpMRL)
                        && StringHelper.StringsAreEqual(MobileIpMRP, dataGlobalInfo.MobileIpMRP)
                        && StringHelper.StringsAreEqual(EVDOCRZ, dataGlobalInfo.EVDOCRZ)
                        && StringHelper.StringsAreEqual(EVDOCCC, dataGlobalInfo.EVDOCCC)
                        && StringHelper.StringsAreEqual(EVDOCPS, dataGlobalInfo.EVDOCPS)
                        && StringHelper.StringsAreEqual(EVDOCBS, dataGlobalInfo.EVDOCBS)
                        && StringHelper.StringsAreEqual(EVDOCAS, dataGlobalInfo.EVDOCAS)
                        )
                {
                    ok = true;
                }
            }

            return ok;
        }

        private string ConvertToSml()
        {
            // All twenty keys are set, in the order the properties are declared, before GetSml
            // produces the text.
            var dataGlobalInfoSml = new hpSml();

            dataGlobalInfoSml.Set(parameterMobileIpRT, MobileIpRT);
            dataGlobalInfoSml.Set(parameterMobileIpMIM, MobileIpMIM);
            dataGlobalInfoSml.Set(parameterMobileIpMRI, MobileIpMRI);
            dataGlobalInfoSml.Set(parameterMobileIpMH2, MobileIpMH2);
            dataGlobalInfoSml.Set(parameterMobileIpMHA, MobileIpMHA);
            dataGlobalInfoSml.Set(parameterMobileIpMRR, MobileIpMRR);
            dataGlobalInfoSml.Set(parameterMobileIpMRL, MobileIpMRL);
            dataGlobalInfoSml.Set(parameterMobileIpMRP, MobileIpMRP);
            dataGlobalInfoSml.Set(parameterSettingsSCI, SettingsSCI);
            dataGlobalInfoSml.Set(parameterSettingsIdHSI, SettingsIdHSI);
            dataGlobalInfoSml.Set(parameterSettingsIdFSI, SettingsIdFSI);
            dataGlobalInfoSml.Set(parameterSettingsIdFNI, SettingsIdFNI);
            dataGlobalInfoSml.Set(parameterSettingsIdMCC, SettingsIdMCC);
            dataGlobalInfoSml.Set(parameterSettingsIdMNC, SettingsIdMNC);
            dataGlobalInfoSml.Set(parameterSettingsIdMIN, SettingsIdMIN);
            dataGlobalInfoSml.Set(parameterEVDOCRZ, EVDOCRZ);
            dataGlobalInfoSml.Set(parameterEVDOCCC, EVDOCCC);
            dataGlobalInfoSml.Set(parameterEVDOCPS, EVDOCPS);
            dataGlobalInfoSml.Set(parameterEVDOCBS, EVDOCBS);
            dataGlobalInfoSml.Set(parameterEVDOCAS, EVDOCAS);
            
            return dataGlobalInfoSml.GetSml();
        }

        private void ConvertFromSml(string dataGlobalInfoString)
        {
            // Parses the text once and reads each key into its property. Running inside the class
            // lets it assign the properties that have private setters.
            var dataGlobalInfoSml = new hpSml(dataGlobalInfoString);

            MobileIpRT = dataGlobalInfoSml.Get(parameterMobileIpRT);
            MobileIpMIM = dataGlobalInfoSml.Get(parameterMobileIpMIM);
            MobileIpMRI = dataGlobalInfoSml.Get(parameterMobileIpMRI);
            MobileIpMH2 = dataGlobalInfoSml.Get(parameterMobileIpMH2);
            MobileIpMHA = dataGlobalInfoSml.Get(parameterMobileIpMHA);
            MobileIpMRR = dataGlobalInfoSml.Get(parameterMobileIpMRR);
            MobileIpMRL = dataGlobalInfoSml.Get(parameterMobileIpMRL);
            MobileIpMRP = dataGlobalInfoSml.Get(parameterMobileIpMRP);

            SettingsSCI = dataGlobalInfoSml.Get(parameterSettingsSCI);
            SettingsIdHSI = dataGlobalInfoSml.Get(parameterSettingsIdHSI);
            SettingsIdFSI = dataGlobalInfoSml.Get(parameterSettingsIdFSI);
            SettingsIdFNI = dataGlobalInfoSml.Get(parameterSettingsIdFNI);
            SettingsIdMCC = dataGlobalInfoSml.Get(parameterSettingsIdMCC);
            SettingsIdMNC = dataGlobalInfoSml.Get(parameterSettingsIdMNC);
            SettingsIdMIN = dataGlobalInfoSml.Get(parameterSettingsIdMIN);

            EVDOCRZ = dataGlobalInfoSml.Get(parameterEVDOCRZ);
            EVDOCCC = dataGlobalInfoSml.Get(parameterEVDOCCC);
            EVDOCPS = dataGlobalInfoSml.Get(parameterEVDOCPS);
            EVDOCBS = dataGlobalInfoSml.Get(parameterEVDOCBS);
            EVDOCAS = dataGlobalInfoSml.Get(parameterEVDOCAS);
        }
    }
}
