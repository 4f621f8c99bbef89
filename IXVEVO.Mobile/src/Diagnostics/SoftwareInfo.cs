/*
 * Gathers the software rows of the diagnostics information page once, at construction: operating
 * system, program version and folder, APN database revision, and CASL values. The version and
 * folder come from the entry assembly's location. Only the APN database lookup is guarded. When it
 * throws, its row keeps the not-available text and the error is logged, while the other rows are
 * read unguarded.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    /// <summary>
    /// Operating system, program version and folder, APN database revision and CASL values for
    /// display; the collection is fixed at construction.
    /// </summary>
    public class SoftwareInfo
    {
        private ObservableCollection<NameValuePair> data;

        public string CategoryName
        {
            get { return Strings.DiagnosticsSoftware; }
        }

        public SoftwareInfo()
        {
            // This one file path feeds both the version row and the install folder row.
            string program = Assembly.GetEntryAssembly().Location;

            // As the about page shows it: database revision, then data revision.
            string apnDbVersion = Strings.InformationNotAvailable;
            try
            {
                ApnDatabaseQueries queries = new ApnDatabaseQueries();
                // For example, revisions 3 and 17 give "3.17". If either query throws, the value
                // set before the try remains.
                apnDbVersion = queries.GetApnDataBaseRevision().ToString() + "." + queries.GetApnDataRevision().ToString();
            }
            catch (Exception ex)
            {
                Global.Log.Error("Error retrieving Apn Db Revision" + ex.Message);
            }

            data = new ObservableCollection<NameValuePair>();
            data.Add(new NameValuePair(Strings.InformationSoftwareOS, Environment.OSVersion.ToString()));
            data.Add(new NameValuePair(Strings.InformationSoftwareCMVersion, FileInfo.GetVersion(program)));
            data.Add(new NameValuePair(Strings.InformationSoftwareCMInstallPath, Path.GetDirectoryName(program)));
            data.Add(new NameValuePair(Strings.InformationSoftwareAPNDBVersion, apnDbVersion));
            data.Add(new NameValuePair(Strings.InformationSoftwareCaslVersion, CaslHelper.GetCaslFileVersion()));
            data.Add(new NameValuePair(Strings.InformationSoftwareCaslMachineID, CaslHelper.GetMachineID()));
        }

        public ObservableCollection<NameValuePair> Data
        {
            get
            {
                return data;
            }
        }
    }
}
