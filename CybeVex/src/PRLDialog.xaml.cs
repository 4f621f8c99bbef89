/*
 * Lets the user pick a PRL file and sends it to the WWAN device. FileSelectionButton_Click stores
 * the chosen path in fileName and shows it in the text box. UploadButton_Click later passes that
 * stored path to PrlFileUpdate, and a false result is logged and shown as an error. The dialog
 * closes after the upload attempt whether or not the update succeeded.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Button = System.Windows.Controls.Button;
using IXVEVO.Mobile;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Devices = IXVEVO.Mobile.Devices;
using ResourceHelper = IXVEVO.Mobile.Helper.ResourceHelper;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for PRLDialog.xaml
    /// </summary>
    public partial class PRLDialog
    {
        private static PRLDialog instance;
        /// <summary>
        /// Holds the path picked in FileSelectionButton_Click. It changes only when the open dialog
        /// returns true, so a cancelled pick keeps the earlier path.
        /// </summary>
        private string fileName = "";
        // Constants
        private const string ErrorUpdatingPRLFile = "Error updating PRL file";

        public PRLDialog()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            instance = this;
            Global.Log.TraceOut();
        }

        public static PRLDialog Instance
        {
            get { return instance; }
        }

        public void CloseApp()
        {
            Global.Log.Verbose("Dialog close");
            Close();
        }

        private void UploadButton_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();

            // PrlFileUpdate receives whatever path was last stored, including the initial value if
            // no file was picked.
            if (!Devices.Wwan.Instance.PrlFileUpdate(fileName))
            {
                Global.Log.Error(ErrorUpdatingPRLFile);
                MessageNotification.Show(this, ErrorUpdatingPRLFile, MessageBoxImage.Error, MessageBoxButton.OKCancel);
            }

            CloseApp();
            Global.Log.TraceOut();
        }

        private void FileSelectionButton_Click(object sender, RoutedEventArgs e)
        {
            var wnd = new OpenFileDialog();
            wnd.Filter = "All Files | *.*";
            wnd.FilterIndex = 2;
            wnd.RestoreDirectory = true;

            // ShowDialog returns a nullable bool, and GetValueOrDefault treats null like false, so
            // only a confirmed selection updates the path and text box.
            if(wnd.ShowDialog().GetValueOrDefault())
            {
                fileName = wnd.FileName;
                FileNameTextBox.Text = fileName; 
            }
        }
    }
}
