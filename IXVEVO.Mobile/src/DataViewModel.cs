/*
 * Loads mobile-data profile settings from the WWAN device into a table for binding, and writes
 * them back. The constructor calls Refresh with reload true, which reads profile and global info
 * from Wwan.Instance into fields and then rebuilds ProfilesTable from the cached list. SaveData
 * later passes those same fields, plus Msilcode, back to the device. Both steps act only when the
 * device can be queried and its provider name is either one fixed literal or passes
 * WwanHelper.IsDataPass; on any other device the fields stay null and the table stays empty.
 * ActiveProfile queries the device on every read.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.DebugViewModels;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile
{
    public class DataViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled only by Refresh(true) or the DataGlobalInfo setter. SaveData sends whatever these
        /// hold, which is null if no load has run.
        /// </summary>
        private DataGlobalInfo dataGlobalInfo;
        private List<DataProfileInfo> dataProfilesInfo;
        /// <summary>
        /// Overwritten from the device each time ActiveProfile is read, so a value set here lasts
        /// only until the next read.
        /// </summary>
        private int activeProfile;
        private Cursor oldCursor = Cursors.Arrow;
        /// <summary>
        /// Backing store for ProfilesTable. It starts as an empty table with no columns, and
        /// Refresh replaces it rather than editing it.
        /// </summary>
        DataTable profilesTable = new DataTable();
        /// <summary>
        /// Sent to the device by SaveData. It starts empty and changes only through Msilcode.
        /// </summary>
        string msilcode = "";

        #region Constructors

        public DataViewModel()
        {
            Global.Log.TraceIn();
            Refresh(true);
            Global.Log.TraceOut();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// With reload false the table is rebuilt from the cached lists with no device read. With
        /// reload true both caches are cleared and read from the device first.
        /// </summary>
        public void Refresh(bool reload)
        {
            Global.Log.TraceIn();

            if (WwanHelper.CanQueryDevice(Wwan.Instance))
            {
                if (Wwan.Instance.ProviderName == "Sprint" 
                    || WwanHelper.IsDataPass(Wwan.Instance.ProviderName))
                {

                    if (reload)
                    {
                        this.dataProfilesInfo = null;

                        this.dataGlobalInfo = null;

                        Wwan.Instance.ReadDataInfo(out this.dataProfilesInfo, out this.dataGlobalInfo);
                    }

                    // A new local table shadows the field, so the assignment through ProfilesTable
                    // below sees a different reference and raises the change notification.
                    DataTable profilesTable = new DataTable();
                    profilesTable.Columns.Add("Profile", typeof(string));
                    profilesTable.Columns.Add("UserNAI", typeof(string));
                    profilesTable.Columns.Add("HomeIPAddress", typeof(string));
                    profilesTable.Columns.Add("PrimaryIPAddress", typeof(string));
                    profilesTable.Columns.Add("SecondaryIPAddress", typeof(string));
                    profilesTable.Columns.Add("AAASPI", typeof(string));
                    profilesTable.Columns.Add("HASPI", typeof(string));
                    profilesTable.Columns.Add("ReverseTunneling", typeof(string));
                    profilesTable.Columns.Add("Enabled", typeof(string));


                    // The Profile column holds the zero-based position of each entry in the list;
                    // for example, the third profile reads "2".
                    int x = 0;

                    if (this.dataProfilesInfo != null)
                    foreach (DataProfileInfo eachDataProfile in this.dataProfilesInfo)
                    {
                        // RVT and MIP become "TRUE" only when they are exactly "1". Any other
                        // value, including null, shows "FALSE".
                        profilesTable.Rows.Add(x.ToString(), eachDataProfile.NAI,
                                               eachDataProfile.HIA,
                                               eachDataProfile.PHA, eachDataProfile.SHA,
                                               eachDataProfile.ASP, eachDataProfile.HSP,
                                               eachDataProfile.RVT == "1" ? "TRUE" : "FALSE",
                                               eachDataProfile.MIP == "1" ? "TRUE" : "FALSE");
                        x++;
                    }

                    ProfilesTable = profilesTable;
                }
            }

            Global.Log.TraceOut();
        }

        public void SaveData()
        {
            Global.Log.TraceIn();

            // Uses the same device and provider test as Refresh. If it fails, nothing is written
            // and only an error is logged.
            if (WwanHelper.CanQueryDevice(Wwan.Instance)
                && (Wwan.Instance.ProviderName == "Sprint"
                    || WwanHelper.IsDataPass(Wwan.Instance.ProviderName)))
            {
                Wwan.Instance.SaveDataInfo(msilcode, dataProfilesInfo, dataGlobalInfo);
            }
            else
            {
                Global.Log.Error("Wwan device unavailable from saving profile data");
            }

            Global.Log.TraceOut();
        }
        #endregion

        #region Public Properties
        public DataTable ProfilesTable
        {
            get { return profilesTable; }
            set
            {
                // This is a reference comparison, so the notification fires only when a different
                // table object is assigned.
                if (profilesTable != value)
                {
                    profilesTable = value;
                    OnPropertyChanged("ProfilesTable");
                }
            }
        }

        public List<DataProfileInfo> DataProfilesInfo
        {
            get { return dataProfilesInfo; }
        }

        public int ActiveProfile
        {
            get
            {
                // Each read replaces the stored value with the device's current profile.
                activeProfile = Wwan.Instance.GetActiveProfile();
                return activeProfile;
            }

            set
            {
                if (this.activeProfile != value)
                {
                    this.activeProfile = value;
                }

                // The notification is raised on every set, even when the value did not change.
                OnPropertyChanged("ActiveProfile");
            }
        }

        public DataGlobalInfo DataGlobalInfo
        {
            get { return dataGlobalInfo; }

            set
            {
                this.dataGlobalInfo = value;

                OnPropertyChanged("DataGlobalInfo");
            }
        }

        public string Msilcode
        {
            get { return msilcode; }
            set
            {
                msilcode = value;
                OnPropertyChanged("Msilcode");
            }
        }

        #endregion

    }
}
