/*
 * Gathers the notebook model name and BIOS version from CaslHelper into two properties and a
 * two-row name and value list for the diagnostics view.
 */
using System.Collections.ObjectModel;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public class NoteBookHardwareInfo
    {
        public string NotebookModel { get; set; }

        public string BiosRevision { get; set; }

        private ObservableCollection<NameValuePair> data;

        public string CategoryName
        {
            get { return Strings.DiagnosticsNoteBookHardware; }
        }

        public NoteBookHardwareInfo()
        {
            // These defaults are replaced by whatever the CaslHelper calls return, including null
            // or empty values.
            NotebookModel = Strings.InformationNotAvailable;
            BiosRevision = Strings.InformationNotAvailable;

            NotebookModel = CaslHelper.GetModelName();
            BiosRevision = CaslHelper.GetBiosVersion();

            // Rows keep this order: model first, then BIOS revision.
            data = new ObservableCollection<NameValuePair>();
            data.Add(new NameValuePair(Strings.InformationNotebookHardwareNotebookModel, NotebookModel));
            data.Add(new NameValuePair(Strings.InformationNotebookHardwareBiosRevision, BiosRevision));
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
