/*
 * Edits one data profile and the shared global data settings of a DataViewModel in a modal window,
 * with tabs for profile, Mobile IP, settings and EV-DO values. When the window loads, ReadData
 * copies the selected profile and the global settings into the controls and keeps the working bit
 * masks and mode flags in fields. Each edit handler calls MarkDirty, which compares every control
 * with the stored values through HasChanged and enables the OK button only while something
 * differs. OK validates the three IP address boxes, then WriteData copies the controls back into
 * the profile and global objects and stores them in the view model. The caller must set
 * DataViewModel and ProfileIndex before the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using hpUIFramework;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
using System.Net;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for DataDetailDialog.xaml
    /// </summary>
    public partial class DataDetailDialog : StyleWindow
    {
        #region private static strings

        /// <summary>
        /// Display strings for the radio type code; ConvertRTToString picks one of these for the
        /// Mobile IP RT label.
        /// </summary>
        private const string HPWAN_RADIO_UNKNOWN = "UNKNOWN";
        private const string HPWAN_RADIO_NO_SERVICE = "NO_SERVICE";
        private const string HPWAN_RADIO_CDMA_1XRTT = "CDMA 1XRTT";
        private const string HPWAN_RADIO_CDMA_EVDO = "CDMA EVDO";
        private const string HPWAN_RADIO_AMPS = "AMPS";
        private const string HPWAN_RADIO_GSM = "GSM";
        private const string HPWAN_RADIO_UMTS = "UMTS";

        /// <summary>
        /// Message shown both on leaving an IP box with bad text and when validation on OK fails.
        /// </summary>
        private const string InvalideIPAddress = "Invalid IP address entered";

        #endregion

        #region public properties

        /// <summary>
        /// Source and target of the edit; it must be set before the Loaded event, because ReadData
        /// reads DataProfilesInfo and DataGlobalInfo from it.
        /// </summary>
        public DataViewModel DataViewModel { get; set; }
        /// <summary>
        /// Index into DataViewModel.DataProfilesInfo of the profile being edited; WriteData stores
        /// the edited profile back at the same index.
        /// </summary>
        public int ProfileIndex { get; set; }

        #endregion

        #region private member variables

        /// <summary>
        /// True while the controls differ from the stored values; it drives buttonOk.IsEnabled and
        /// is recomputed only by MarkDirty.
        /// </summary>
        private bool isDirty = false;
        /// <summary>
        /// Stays false until ReadData has filled the controls, so the change handlers that fire
        /// while the controls are being filled do not mark the dialog dirty.
        /// </summary>
        private bool isLoaded = false;

        /// <summary>
        /// Working copies of the parsed EVDOCAS and EVDOCPS values; WriteData sets or clears only
        /// the bits the checkboxes show, so any higher bits read from the stored value are kept.
        /// </summary>
        private int nEVDOCASBits = 0;
        private int nEVDOCPSBits = 0;

        /// <summary>
        /// The profile and global objects read in ReadData; HasChanged compares the controls
        /// against them, and WriteData writes into them.
        /// </summary>
        private IXVEVO.Mobile.DebugViewModels.DataProfileInfo profileInfo = null;
        private IXVEVO.Mobile.DebugViewModels.DataGlobalInfo globalInfo = null;

        /// <summary>
        /// Mode flags derived from the selected EV-DO radio button; RZ and CC are written to
        /// EVDOCRZ and EVDOCCC, and PS decides whether WriteData writes the EVDOCPS mask.
        /// </summary>
        private bool bEVDOCRZ = false;
        private bool bEVDOCCC = false;
        private bool bEVDOCPS = false;

        #endregion

        public DataDetailDialog()
        {
            // Takes the window's text flow direction from ResourceHelper.
            Global.Log.TraceIn();
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            Global.Log.TraceOut();
        }

        #region private methods

        /// <summary>
        /// Fills every control from the profile at ProfileIndex and from the global settings. It
        /// must run before isLoaded is set, so that the changes it makes to the controls do not
        /// count as user edits.
        /// </summary>
        private void ReadData()
        {
            Global.Log.TraceIn();

            profileInfo = this.DataViewModel.DataProfilesInfo[ProfileIndex];
            globalInfo = this.DataViewModel.DataGlobalInfo;

            textBoxProfileNAI.Text = profileInfo.NAI;
            textBoxProfileHIA.Text = profileInfo.HIA;
            textBoxProfilePHA.Text = profileInfo.PHA;
            textBoxProfileSHA.Text = profileInfo.SHA;
            textBoxProfileASP.Text = profileInfo.ASP;
            textBoxProfileHSP.Text = profileInfo.HSP;
            // The SSC and HAS boxes always start empty, whatever is stored; WriteData turns an
            // empty box into null.
            textBoxProfileSSC.Text = "";
            textBoxProfileHAS.Text = "";

            textBoxMobileIpMRL.Text = globalInfo.MobileIpMRL;
            textBoxMobileIpMRP.Text = globalInfo.MobileIpMRP;
            labelMobileIpRT.Content = ConvertRTToString(globalInfo.MobileIpRT);

            labelSlotCycle.Content = globalInfo.SettingsSCI;
            labelRegHomeSid.Content = globalInfo.SettingsIdHSI;
            labelRegForeignSid.Content = globalInfo.SettingsIdFSI;
            labelRegForeignNid.Content = globalInfo.SettingsIdFNI;

            labelMobileCountryCode.Content = globalInfo.SettingsIdMCC;
            labelIMSI_11_12.Content = globalInfo.SettingsIdMNC;
            labelIMSI_5.Content = globalInfo.SettingsIdMIN;

            // Stored flags are the strings "1" and "0"; any other value, null included, leaves the
            // checkbox unchecked.
            checkBoxProfileRVT.IsChecked = (profileInfo.RVT == "1") ? true : false;
            checkBoxMobileIpMH2.IsChecked = (globalInfo.MobileIpMH2 == "1") ? true : false;
            checkBoxMobileIpMHA.IsChecked = (globalInfo.MobileIpMHA == "1") ? true : false;
            checkBoxMobileIpMRR.IsChecked = (globalInfo.MobileIpMRR == "1") ? true : false;
            checkBoxEVDOCBS.IsChecked = (globalInfo.EVDOCBS == "1") ? true : false;

            // The pair EVDOCRZ/EVDOCCC selects one of three radio buttons: 0/0 selects RZ, 1/0
            // selects CC and 0/1 selects PS. RadioButton_Checked maps each button back to the same
            // pair.
            if ((globalInfo.EVDOCRZ == "0") && (globalInfo.EVDOCCC == "0"))
            {
                radioButtonEVDOCRZ.IsChecked = true;
            }
            else if ((globalInfo.EVDOCRZ == "1") && (globalInfo.EVDOCCC == "0"))
            {
                radioButtonEVDOCCC.IsChecked = true;
            }
            else if ((globalInfo.EVDOCRZ == "0") && (globalInfo.EVDOCCC == "1"))
            {
                radioButtonEVDOCPS.IsChecked = true;
            }
            else if ((globalInfo.EVDOCRZ == "1") && (globalInfo.EVDOCCC == "1"))
            {
                // When both values are "1" no radio button fits, so all three are disabled and the
                // mode flags are cleared.
                radioButtonEVDOCRZ.IsEnabled = false;
                radioButtonEVDOCCC.IsEnabled = false;
                radioButtonEVDOCPS.IsEnabled = false;

                bEVDOCRZ = false;
                bEVDOCCC = false;
                bEVDOCPS = false;
            }

            // Reset first: if the parse below throws, the mask stays 0 and the eight checkboxes
            // keep their state from the XAML.
            nEVDOCPSBits = 0;
            try
            {
                if (!String.IsNullOrEmpty(globalInfo.EVDOCPS))
                {
                    // Each of the low eight bits maps to one checkbox. For example "300" is
                    // 256+32+8+4, so bits 2, 3 and 5 are checked, and bit 8 (256) is kept in the
                    // mask without a checkbox.
                    nEVDOCPSBits = Int32.Parse(globalInfo.EVDOCPS);

                    checkBoxEVDOCPSB0.IsChecked = ((nEVDOCPSBits & 1) != 0);
                    checkBoxEVDOCPSB1.IsChecked = ((nEVDOCPSBits & 2) != 0);
                    checkBoxEVDOCPSB2.IsChecked = ((nEVDOCPSBits & 4) != 0);
                    checkBoxEVDOCPSB3.IsChecked = ((nEVDOCPSBits & 8) != 0);
                    checkBoxEVDOCPSB4.IsChecked = ((nEVDOCPSBits & 16) != 0);
                    checkBoxEVDOCPSB5.IsChecked = ((nEVDOCPSBits & 32) != 0);
                    checkBoxEVDOCPSB6.IsChecked = ((nEVDOCPSBits & 64) != 0);
                    checkBoxEVDOCPSB7.IsChecked = ((nEVDOCPSBits & 128) != 0);
                }
            }
            catch (Exception)
            {
                Global.Log.Error("EVDO CPS string to integer conversion failed, defaulting to CPSBits = 0");
            }

            // Same pattern as the CPS mask, but only bits 0 and 1 have checkboxes.
            nEVDOCASBits = 0;
            try
            {
                if (!String.IsNullOrEmpty(globalInfo.EVDOCAS))
                {
                    nEVDOCASBits = Int32.Parse(globalInfo.EVDOCAS);

                    checkBoxEVDOCASB0.IsChecked = ((nEVDOCASBits & 1) != 0);
                    checkBoxEVDOCASB1.IsChecked = ((nEVDOCASBits & 2) != 0);
                }
            }
            catch (Exception)
            {
                Global.Log.Error("EVDOCAS CPS string to integer conversion failed, defaulting to EVDOCASBits = 0");
            }

            // Both combo boxes hold stored numeric indexes; bad or out-of-range values fall back
            // to index 4 with an error message.
            SetMobileIpComboItem(comboBoxMobileIPBehavior,"MobileIpMIM",globalInfo.MobileIpMIM);
            SetMobileIpComboItem(comboBoxMobileIpMRI,"MobileIpMRI",globalInfo.MobileIpMRI);
            
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Selects the combo item whose index is stored as text in value. Int32.Parse throws on
        /// null, empty or non-numeric text, and that case and any number outside 0..4 both show a
        /// message naming mobileIpItem and select index 4. For example "7" parses but is out of
        /// range, so 4 is used.
        /// </summary>
        private void SetMobileIpComboItem (ComboBox comboBox,string mobileIpItem,string value)
        {
            int itemIndex=0;

            try
            {
                itemIndex =  Int32.Parse(value);
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);  
                string temp=string.Format("Error parsing item {0}, setting to default value {1}",mobileIpItem,4);  
                MessageNotification.Show(this, temp, MessageBoxImage.Error, MessageBoxButton.OKCancel);
                itemIndex=4;
            }
            if (itemIndex<0||itemIndex>4)
            {                
                string temp=string.Format("Value out of range for item {0}, setting to default value {1}",mobileIpItem,4);  
                MessageNotification.Show(this, temp, MessageBoxImage.Error, MessageBoxButton.OKCancel);
                itemIndex=4;
            }                
            comboBox.SelectedIndex =itemIndex;            
       }

        /// <summary>
        /// Copies the controls back into profileInfo and globalInfo, stores both in the view model,
        /// and then clears the dirty state. Only called from buttonOk_Click after validation.
        /// </summary>
        private void WriteData()
        {
            Global.Log.TraceIn();

            profileInfo.NAI = textBoxProfileNAI.Text;
            profileInfo.HIA = textBoxProfileHIA.Text;
            profileInfo.PHA = textBoxProfilePHA.Text;
            profileInfo.SHA = textBoxProfileSHA.Text;
            profileInfo.ASP = textBoxProfileASP.Text;
            profileInfo.HSP = textBoxProfileHSP.Text;
            profileInfo.RVT = (checkBoxProfileRVT.IsChecked == true) ? "1" : "0";

            // An empty SSC or HAS box is written as null rather than as an empty string.
            if (String.IsNullOrEmpty(textBoxProfileSSC.Text))
            {
                profileInfo.SSC = null;
            }
            else
            {
                profileInfo.SSC = textBoxProfileSSC.Text;
            }
            if (String.IsNullOrEmpty(textBoxProfileHAS.Text))
            {
                profileInfo.HAS = null;
            }
            else
            {
                profileInfo.HAS = textBoxProfileHAS.Text;
            }

            globalInfo.MobileIpMRL = textBoxMobileIpMRL.Text;
            globalInfo.MobileIpMRP = textBoxMobileIpMRP.Text;
            
            globalInfo.MobileIpMH2 = (checkBoxMobileIpMH2.IsChecked == true) ? "1" : "0";
            globalInfo.MobileIpMHA = (checkBoxMobileIpMHA.IsChecked == true) ? "1" : "0";
            globalInfo.MobileIpMRR = (checkBoxMobileIpMRR.IsChecked == true) ? "1" : "0";
            globalInfo.EVDOCBS = (checkBoxEVDOCBS.IsChecked == true) ? "1" : "0";

            // These two flags come from the radio button selection: RZ button gives 0/0, CC button
            // gives 1/0, PS button gives 0/1.
            globalInfo.EVDOCRZ = (bEVDOCRZ == true) ? "1" : "0";
            globalInfo.EVDOCCC = (bEVDOCCC == true) ? "1" : "0";

            // The CPS mask is written only in PS mode; in other modes the stored EVDOCPS value
            // stays as it was, even if the checkboxes were changed earlier.
            if (bEVDOCPS == true)
            {
                if (checkBoxEVDOCPSB0.IsChecked == true)
                {
                    nEVDOCPSBits |= 1;
                }
                else
                {
                    // Only bit 0 is cleared, so bits above 7 in the original value survive. For
                    // example a stored value of 300 with only bit 0 newly checked is written as
                    // 301.
                    nEVDOCPSBits &= ~1;
                }
                if (checkBoxEVDOCPSB1.IsChecked == true)
                {
                    nEVDOCPSBits |= 2;
                }
                else
                {
                    nEVDOCPSBits &= ~2;
                }
                if (checkBoxEVDOCPSB2.IsChecked == true)
                {
                    nEVDOCPSBits |= 4;
                }
                else
                {
                    nEVDOCPSBits &= ~4;
                }
                if (checkBoxEVDOCPSB3.IsChecked == true)
                {
                    nEVDOCPSBits |= 8;
                }
                else
                {
                    nEVDOCPSBits &= ~8;
                }
                if (checkBoxEVDOCPSB4.IsChecked == true)
                {
                    nEVDOCPSBits |= 16;
                }
                else
                {
                    nEVDOCPSBits &= ~16;
                }
                if (checkBoxEVDOCPSB5.IsChecked == true)
                {
                    nEVDOCPSBits |= 32;
                }
                else
                {
                    nEVDOCPSBits &= ~32;
                }
                if (checkBoxEVDOCPSB6.IsChecked == true)
                {
                    nEVDOCPSBits |= 64;
                }
                else
                {
                    nEVDOCPSBits &= ~64;
                }
                if (checkBoxEVDOCPSB7.IsChecked == true)
                {
                    nEVDOCPSBits |= 128;
                }
                else
                {
                    nEVDOCPSBits &= ~128;
                }

                globalInfo.EVDOCPS = nEVDOCPSBits.ToString();
            }
            // Unlike the CPS mask, the AS mask is written in every mode, with its bits above 1
            // kept from the value that was read.
            if (checkBoxEVDOCASB0.IsChecked == true)
            {
                nEVDOCASBits |= 1;
            }
            else
            {
                nEVDOCASBits &= ~1;
            }
            if (checkBoxEVDOCASB1.IsChecked == true)
            {
                nEVDOCASBits |= 2;
            }
            else
            {
                nEVDOCASBits &= ~2;
            }
            globalInfo.EVDOCAS = nEVDOCASBits.ToString();

            // SelectedIndex -1 means no item is selected, and then the stored value is left
            // unchanged.
            int comboIndex=comboBoxMobileIPBehavior.SelectedIndex;
            if (comboIndex!=-1)
            {
                globalInfo.MobileIpMIM = comboIndex.ToString();
            }

            comboIndex=comboBoxMobileIpMRI.SelectedIndex;
            if (comboIndex!=-1)
            {
                globalInfo.MobileIpMRI = comboIndex.ToString();
            }

            this.DataViewModel.DataProfilesInfo[ProfileIndex] = profileInfo;
            this.DataViewModel.DataGlobalInfo = globalInfo;
            // Clears isDirty because the stored values now match the controls, and disables OK.
            MarkDirty(false);

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Maps the stored radio type code "0" to "5" to a display string. Any other text, null
        /// included, gives UNKNOWN.
        /// </summary>
        private string ConvertRTToString(string RTVal)
        {
            string strRT = "";

            switch (RTVal)
            {
                case "0":
                    {
                        strRT = HPWAN_RADIO_NO_SERVICE;
                    }
                    break;
                case "1":
                    {
                        strRT = HPWAN_RADIO_CDMA_1XRTT;
                    }
                    break;
                case "2":
                    {
                        strRT = HPWAN_RADIO_CDMA_EVDO;
                    }
                    break;
                case "3":
                    {
                        strRT = HPWAN_RADIO_AMPS;
                    }
                    break;
                case "4":
                    {
                        strRT = HPWAN_RADIO_GSM;
                    }
                    break;
                case "5":
                    {
                        strRT = HPWAN_RADIO_UMTS;
                    }
                    break;
                default:
                    {
                        strRT = HPWAN_RADIO_UNKNOWN;
                    }
                    break;
            }
            return strRT;
        }

        /// <summary>
        /// Returns true if any control differs from the stored or working values. The checks run in
        /// a chain and stop at the first difference, so later comparisons are skipped once one
        /// fails.
        /// </summary>
        private bool HasChanged()
        {
            Global.Log.TraceIn();

            bool isUnchanged = true;
            
            if (isUnchanged)
            {
                isUnchanged = (profileInfo.NAI == textBoxProfileNAI.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (profileInfo.HIA == textBoxProfileHIA.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (profileInfo.PHA == textBoxProfilePHA.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (profileInfo.SHA == textBoxProfileSHA.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (profileInfo.ASP == textBoxProfileASP.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (profileInfo.HSP == textBoxProfileHSP.Text);
            }
            if (isUnchanged)
            {
                // SSC and HAS use StringHelper instead of ==, because the boxes start empty while
                // the stored values may differ from empty.
                isUnchanged = StringHelper.StringsAreEqual(profileInfo.SSC, textBoxProfileSSC.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = StringHelper.StringsAreEqual(profileInfo.HAS, textBoxProfileHAS.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (globalInfo.MobileIpMRL == textBoxMobileIpMRL.Text);
            }
            if (isUnchanged)
            {
                isUnchanged = (globalInfo.MobileIpMRP == textBoxMobileIpMRP.Text);
            }
            if (isUnchanged)
            {
                // IsChecked is a nullable bool, so an indeterminate (null) checkbox never equals
                // true or false and counts as a change.
                isUnchanged = (checkBoxProfileRVT.IsChecked == (profileInfo.RVT == "1"));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxMobileIpMH2.IsChecked == (globalInfo.MobileIpMH2 == "1"));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxMobileIpMHA.IsChecked == (globalInfo.MobileIpMHA == "1"));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxMobileIpMRR.IsChecked == (globalInfo.MobileIpMRR == "1"));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCBS.IsChecked == (globalInfo.EVDOCBS == "1"));
            }
            // The bit checkboxes are compared with the working masks read in ReadData, not with
            // the stored strings.
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB0.IsChecked == ((nEVDOCPSBits & 1) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB1.IsChecked == ((nEVDOCPSBits & 2) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB2.IsChecked == ((nEVDOCPSBits & 4) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB3.IsChecked == ((nEVDOCPSBits & 8) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB4.IsChecked == ((nEVDOCPSBits & 16) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB5.IsChecked == ((nEVDOCPSBits & 32) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB6.IsChecked == ((nEVDOCPSBits & 64) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCPSB7.IsChecked == ((nEVDOCPSBits & 128) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCASB0.IsChecked == ((nEVDOCASBits & 1) != 0));
            }
            if (isUnchanged)
            {
                isUnchanged = (checkBoxEVDOCASB1.IsChecked == ((nEVDOCASBits & 2) != 0));
            }
            // The mode flags set by RadioButton_Checked are compared with the stored pair, so
            // choosing another EV-DO mode counts as a change.
            if (isUnchanged)
            {
                isUnchanged = (bEVDOCRZ == (globalInfo.EVDOCRZ == "1"));
            }
            if (isUnchanged)
            {
                isUnchanged = (bEVDOCCC == (globalInfo.EVDOCCC == "1"));
            }
            if (isUnchanged)
            {
                // No selection (-1) counts as unchanged, matching WriteData, which does not write
                // a combo with no selection.
                isUnchanged = (comboBoxMobileIPBehavior.SelectedIndex == -1) || (comboBoxMobileIPBehavior.SelectedIndex.ToString() == globalInfo.MobileIpMIM);
            }
            if (isUnchanged)
            {
                isUnchanged = (comboBoxMobileIpMRI.SelectedIndex == -1) || (comboBoxMobileIpMRI.SelectedIndex.ToString() == globalInfo.MobileIpMRI);
            }

            Global.Log.TraceOut("Returning: {0}", isUnchanged == false);

            return !isUnchanged;
        }

        /// <summary>
        /// With dirty true, isDirty is recomputed through HasChanged, so an edit that is later
        /// undone clears it again. With false, isDirty is simply cleared. Nothing happens until the
        /// window has loaded.
        /// </summary>
        private void MarkDirty(bool dirty)
        {
            Global.Log.TraceIn("dirty={0}", dirty);
            if (isLoaded)
            {
                this.isDirty = dirty ? HasChanged() : false;
                EnableControls();
            }
            Global.Log.TraceOut("this.isDirty={0}", this.isDirty);
        }

        /// <summary>
        /// Enables OK only when dirty, and enables the EVDOCPS bit boxes, EVDOCBS and the EVDOCAS
        /// bit boxes only while the PS radio button is checked.
        /// </summary>
        private void EnableControls()
        {
            Global.Log.TraceIn();
            if (isLoaded)
            {
                try
                {
                    buttonOk.IsEnabled = isDirty;

                    bool hasSubParams = false;
                    if (radioButtonEVDOCPS.IsChecked == true)
                    {
                        hasSubParams = true;
                    }
                    else
                    {
                        hasSubParams = false;
                    }

                    checkBoxEVDOCPSB0.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB1.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB2.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB3.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB4.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB5.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB6.IsEnabled = hasSubParams;
                    checkBoxEVDOCPSB7.IsEnabled = hasSubParams;

                    checkBoxEVDOCBS.IsEnabled = hasSubParams;
                    checkBoxEVDOCASB0.IsEnabled = hasSubParams;
                    checkBoxEVDOCASB1.IsEnabled = hasSubParams;
                }
                catch
                { }

            }
            Global.Log.TraceOut();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Checks the HIA, PHA and SHA boxes in that order and stops at the first invalid one,
        /// which gets the focus. Empty boxes pass.
        /// </summary>
        private bool ValidateSettings()
        {
            Global.Log.TraceIn();
            bool isValid = true;

            if (isValid)
            {
                isValid = ValidateIpAddressControl(textBoxProfileHIA, textBoxProfileHIA.Text);
            }
            if (isValid)
            {
                isValid = ValidateIpAddressControl(textBoxProfilePHA, textBoxProfilePHA.Text);
            }
            if (isValid)
            {
                isValid = ValidateIpAddressControl(textBoxProfileSHA, textBoxProfileSHA.Text);
            }

            Global.Log.TraceOut("Returning: {0}", isValid);
            return isValid;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // If validation fails the dialog stays open, so the user can correct the focused box.
            if (ValidateSettings())
            {
                try
                {
                    // A failure while saving is logged and shown, but the dialog still closes with
                    // DialogResult true.
                    WriteData();
                }
                catch (Exception ex)
                {
                    Global.Log.Error(ex.Message);
                    string msg = String.Format("Error saving profile data"); 
                    MessageNotification.Show(this, msg, MessageBoxImage.Error, MessageBoxButton.OKCancel);                    
                }
                DialogResult = true;
            }
            Global.Log.TraceOut();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // Closes without writing anything back; the view model is only changed in WriteData.
            DialogResult = false;

            Global.Log.TraceOut();
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            // Order matters: the controls are filled while isLoaded is still false, then
            // MarkDirty(false) disables OK and sets which EV-DO controls are enabled.
            ReadData();
            isLoaded = true;
            MarkDirty(false);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Shows only the panel that belongs to the tab button that raised the event and collapses
        /// the other three.
        /// </summary>
        private void TabButton_Checked(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            try
            {
                displayProfile.Visibility = (sender == buttonProfile) ? Visibility.Visible : Visibility.Collapsed;
                displayMobileIp.Visibility = (sender == buttonMobileIp) ? Visibility.Visible : Visibility.Collapsed;
                displaySettings.Visibility = (sender == buttonSettings) ? Visibility.Visible : Visibility.Collapsed;
                displayEV_DO.Visibility = (sender == buttonEV_DO) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
            }
            Global.Log.TraceOut();
        }
        #endregion
       #region IPAddress Event Handling

        /// <summary>
        /// Returns false after showing a message and focusing the box when the text is non-empty
        /// and not a parseable IP address. The name argument is only logged; callers pass the box's
        /// text.
        /// </summary>
        private bool ValidateIpAddressControl(TextBox textBox, string name)
        {
            Global.Log.TraceIn("name={0}", name);

            bool isValid = true;

            string text = textBox.Text;
            if (!String.IsNullOrEmpty(text) && !IsValidIpAddress(text))
            {
                isValid = false;
                MessageNotification.Show(this, InvalideIPAddress, MessageBoxImage.Error, MessageBoxButton.OKCancel);
                textBox.Focus();
            }

            Global.Log.TraceOut("Returning: {0}", isValid);
            return isValid;
        }

        /// <summary>
        /// On leaving an IP box with bad text, the stored value is restored for HIA, PHA and SHA. A
        /// box with any other name keeps its text. The result is then normalised and the dirty
        /// state recomputed.
        /// </summary>
        private void IpAddress_LostFocus(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            TextBox textBox = (TextBox)sender;


            string text = textBox.Text;
            if (!String.IsNullOrEmpty(text) && !IsValidIpAddress(text))
            {
                MessageNotification.Show(this, InvalideIPAddress, MessageBoxImage.Error, MessageBoxButton.OKCancel);
                if (textBox.Name == "textBoxProfileHIA")
                {
                    textBox.Text = profileInfo.HIA;
                }
                else if (textBox.Name == "textBoxProfilePHA")
                {
                    textBox.Text = profileInfo.PHA;
                }
                else if (textBox.Name == "textBoxProfileSHA")
                {
                    textBox.Text = profileInfo.SHA;
                }
            }

            textBox.Text = ReformatIpAddress(textBox.Text);
            MarkDirty(true);
            Global.Log.TraceOut();
        }

        /// <summary>
        /// True when every character is a digit or a dot, and also for empty text; char.IsDigit
        /// accepts any Unicode decimal digit.
        /// </summary>
        private static bool IsValidIpAddressChars(string text)
        {
            Global.Log.TraceIn("text={0}", text);

            bool isValid = true;

            foreach (char ch in text)
            {
                if (!(char.IsDigit(ch) || ch == '.'))
                {
                    isValid = false;
                    break;
                }
            }

            Global.Log.TraceOut("Returning: {0}", isValid);
            return isValid;
        }

        /// <summary>
        /// Empty or null text is treated as invalid here; callers check for empty text first, so
        /// empty boxes are allowed.
        /// </summary>
        private bool IsValidIpAddress(string ipString)
        {
            Global.Log.TraceIn("ipString={0}", ipString);

            bool isValid = false;

            if (!String.IsNullOrEmpty(ipString))
            {
                IPAddress ip;
                isValid = IPAddress.TryParse(ipString, out ip);
            }

            Global.Log.TraceOut("Returning {0}", isValid);
            return isValid;
        }

        /// <summary>
        /// Returns the canonical IPAddress text when the input parses; otherwise returns the input
        /// unchanged, including null or empty.
        /// </summary>
        private string ReformatIpAddress(string ipString)
        {
            Global.Log.TraceIn("ipString={0}", ipString);

            bool isValid = false;

            if (!String.IsNullOrEmpty(ipString))
            {
                IPAddress ip;
                isValid = IPAddress.TryParse(ipString, out ip);

                if (isValid)
                    ipString = ip.ToString();
            }

            Global.Log.TraceOut("Returning: {0}", ipString);
            return ipString;
        }

        /// <summary>
        /// Marking the event handled rejects the typed text, so only digits and dots can be typed
        /// into the IP boxes.
        /// </summary>
        private void IpAddress_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Global.Log.TraceIn();

            e.Handled = !IsValidIpAddressChars(e.Text);

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Ignored until loaded, so filling the IP boxes in ReadData does not mark the dialog
        /// dirty.
        /// </summary>
        private void IpAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            Global.Log.TraceIn();

            if (isLoaded)
            {
                MarkDirty(true);
            }

            Global.Log.TraceOut();
        }


        #endregion    

        #region Misc Event Handling


            /// <summary>
            /// Shared change handler for text boxes; same isLoaded guard as the IP boxes.
            /// </summary>
            private void textBox_TextChanged(object sender, TextChangedEventArgs e)
            {
                Global.Log.TraceIn();

                if (isLoaded)
                {
                    MarkDirty(true);
                }

                Global.Log.TraceOut();
            }

            /// <summary>
            /// Shared handler for both combo boxes; selecting the stored index again leaves the
            /// dialog clean, because MarkDirty recomputes the state.
            /// </summary>
            private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                Global.Log.TraceIn();

                if (isLoaded)
                {
                    MarkDirty(true);
                }

                Global.Log.TraceOut();
            }

            /// <summary>
            /// Shared handler for all checkboxes, EV-DO bit boxes included.
            /// </summary>
            private void checkBox_Click(object sender, RoutedEventArgs e)
            {
                Global.Log.TraceIn();

                if (isLoaded)
                {
                    MarkDirty(true);
                }

                Global.Log.TraceOut();
            }

            /// <summary>
            /// Turns the checked EV-DO radio button into the three mode flags that WriteData and
            /// HasChanged use. The RZ button gives all false, CC sets only bEVDOCRZ, and PS sets
            /// bEVDOCCC and bEVDOCPS. If no button is checked, the flags keep their previous
            /// values.
            /// </summary>
            private void RadioButton_Checked(object sender, RoutedEventArgs e)
            {
                Global.Log.TraceIn();

                if (radioButtonEVDOCRZ.IsChecked == true)
                {
                    bEVDOCRZ = false;
                    bEVDOCCC = false;
                    bEVDOCPS = false;
                }
                else if (radioButtonEVDOCCC.IsChecked == true)
                {
                    bEVDOCRZ = true;
                    bEVDOCCC = false;
                    bEVDOCPS = false;
                }
                else if (radioButtonEVDOCPS.IsChecked == true)
                {
                    bEVDOCRZ = false;
                    bEVDOCCC = true;
                    bEVDOCPS = true;
                }

                // MarkDirty also runs EnableControls, which enables or disables the PS
                // sub-parameter checkboxes after the mode changes.
                if (isLoaded)
                {
                    MarkDirty(true);
                }

                Global.Log.TraceOut();
            }
    #endregion


    }
}
