using System.Runtime.Serialization;

using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.DebugViewModels
{
    [DataContract]
    public class DataProfileInfo
    {
        /// <summary>
        /// Keys under which each field is stored in the hpSml text; renaming one breaks reading
        /// text that was written with the old key.
        /// </summary>
        private const string parameterProfileMID = "MID";
        private const string parameterProfileNAI = "NAI";
        private const string parameterProfileSSC = "SSC";
        private const string parameterProfileASP = "ASP";
        private const string parameterProfileHSP = "HSP";
        private const string parameterProfileHIA = "HIA";
        private const string parameterProfileMIP = "MIP";
        private const string parameterProfilePHA = "PHA";
        private const string parameterProfileSHA = "SHA";
        private const string parameterProfileHAS = "HAS";
        private const string parameterProfileRVT = "RVT";

        [DataMember]
        public string MID { get; set; }

        [DataMember]
        public string NAI { get; set; }

        [DataMember]
        public string SSC { get; set; }

        [DataMember]
        public string ASP { get; set; }

        [DataMember]
        public string HSP { get; set; }

        [DataMember]
        public string HIA { get; set; }

        [DataMember]
        public string MIP { get; set; }

        [DataMember]
        public string PHA { get; set; }

        [DataMember]
        public string SHA { get; set; }

        [DataMember]
        public string HAS { get; set; }

        [DataMember]
        public string RVT { get; set; }

        /// <summary>
        /// Rebuilt from the fields on every read with no cached copy, so later property changes
        /// always show up here.
        /// </summary>
        public string Sml
        {
            get
            {
                return ConvertToSml();
            }
        }

        public DataProfileInfo()
        { 
            
        }
        /// <summary>
        /// Parses once at construction; the instance holds no reference to the source text
        /// afterwards.
        /// </summary>
        public DataProfileInfo(string dataProfileInfoString)
        {
            ConvertFromSml(dataProfileInfoString);
        }

        /// <summary>
        /// Returns false for null and true for the same instance. Otherwise it returns true only
        /// when all eleven fields match under `StringHelper.StringsAreEqual`; the first mismatch
        /// short-circuits the rest.
        /// </summary>
        public bool IsEqual(DataProfileInfo dataProfileInfo)
        {
            bool isEqual = false;

            if (dataProfileInfo != null)
            {
                if (object.ReferenceEquals(this, dataProfileInfo))
                {
                    isEqual = true;
                }
                else if (StringHelper.StringsAreEqual(MID, dataProfileInfo.MID) && StringHelper.StringsAreEqual(NAI, dataProfileInfo.NAI) && StringHelper.StringsAreEqual(SSC, dataProfileInfo.SSC) && StringHelper.StringsAreEqual(ASP, dataProfileInfo.ASP) && StringHelper.StringsAreEqual(HSP, dataProfileInfo.HSP) && StringHelper.StringsAreEqual(HIA, dataProfileInfo.HIA) && StringHelper.StringsAreEqual(MIP, dataProfileInfo.MIP) && StringHelper.StringsAreEqual(PHA, dataProfileInfo.PHA) && StringHelper.StringsAreEqual(SHA, dataProfileInfo.SHA) && StringHelper.StringsAreEqual(HAS, dataProfileInfo.HAS) && StringHelper.StringsAreEqual(RVT, dataProfileInfo.RVT))
                {
                    isEqual = true;
                }
            }

            return isEqual;
        }

        /// <summary>
        /// Writes all eleven fields in a fixed order with no null or empty check, unlike
        /// `ConnectionSettings`, which skips empty strings.
        /// </summary>
        private string ConvertToSml()
        {
            hpSml hpSmlInstance = new hpSml();
            hpSmlInstance.Set(parameterProfileMID, MID);
            hpSmlInstance.Set(parameterProfileNAI, NAI);
            hpSmlInstance.Set(parameterProfileSSC, SSC);
            hpSmlInstance.Set(parameterProfileASP, ASP);
            hpSmlInstance.Set(parameterProfileHSP, HSP);
            hpSmlInstance.Set(parameterProfileHIA, HIA);
            hpSmlInstance.Set(parameterProfileMIP, MIP);
            hpSmlInstance.Set(parameterProfilePHA, PHA);
            hpSmlInstance.Set(parameterProfileSHA, SHA);
            hpSmlInstance.Set(parameterProfileHAS, HAS);
            hpSmlInstance.Set(parameterProfileRVT, RVT);

            return hpSmlInstance.GetSml();
        }

		private string MassageIP(string inputIP)
        {
            string outputIP = "";

            if (inputIP == "0")
            {
                outputIP = "0.0.0.0";
            }
            else if (inputIP == "-1")
            {
                outputIP = "255.255.255.255";
            }
            else
            {
                outputIP = inputIP;
            }

            return outputIP;
        }

        /// <summary>
        /// Every key is read from the same parsed instance, so the order of these assignments has
        /// no effect on the result.
        /// </summary>
        private void ConvertFromSml(string dataProfileInfoString)
        {
            hpSml hpSmlInstance = new hpSml(dataProfileInfoString);
            MID = hpSmlInstance.Get(parameterProfileMID);
            NAI = hpSmlInstance.Get(parameterProfileNAI);
            SSC = hpSmlInstance.Get(parameterProfileSSC);
            ASP = hpSmlInstance.Get(parameterProfileASP);
            HSP = hpSmlInstance.Get(parameterProfileHSP);
            MIP = hpSmlInstance.Get(parameterProfileMIP);

            // Only these three address fields go through the mapping; the other fields keep the
            // raw text returned by `Get`.
            HIA = MassageIP(hpSmlInstance.Get(parameterProfileHIA));
            PHA = MassageIP(hpSmlInstance.Get(parameterProfilePHA));
            SHA = MassageIP(hpSmlInstance.Get(parameterProfileSHA));

            HAS = hpSmlInstance.Get(parameterProfileHAS);
            RVT = hpSmlInstance.Get(parameterProfileRVT);
        }
    }
}
