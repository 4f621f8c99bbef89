namespace IXVEVO.Mobile.Devices
{
    public partial class Wwan
    {
        /// <summary>
        /// The mobile broadband module fitted; None when no module is present.
        /// </summary>
        public enum ModuleType
        {
            None,
            Unknown,
            Gobi1000,
            Gobi2000,
            Gobi3000,
            Gobi5000,
            GobiLTE,
            GobiLTE_VZW,
            EMP3307_850,
            EMP3307_900,
            EMP3607_850,
            EMP3607_900,
            EMP5321,
            EMP5521,
            HWME906E,
            HWME936,
            HWMU736,
            NA_1_S3,
            WW_1_S3
        }

        /// <summary>
        /// Radio technology of the module, as the service reports it; GsmCdma supports both.
        /// </summary>
        public enum TechnologyType : uint
        {
            Unknown = 0,
            Gsm = 1,
            Cdma = 2,
            GsmCdma = Gsm | Cdma
        }
    }
}
