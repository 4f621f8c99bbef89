/*
 * Collects diagnostic information about the notebook, its network adapters, VPN, mobile broadband
 * device, Bluetooth and software, binds each information object to its own grid, and writes them
 * all to a text file on request. The constructor builds five sections on the UI thread and queues
 * LoadData on the thread pool to build the other three, which are then bound back on the UI
 * thread. Every bound object is also added to gridData, which ExportLog walks by reflection,
 * reading each object's CategoryName and Data properties. While the window is open, the
 * diagnostics test page's export button is disabled, and CloseApp enables it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Helper;
using CybeVex.Help;

namespace CybeVex
{
    using System.Windows.Forms;

    /// <summary>
    /// Interaction logic for DiagnosticsWindow.xaml
    /// </summary>
    public partial class DiagnosticsWindow : hpUIFramework.StyleWindow
    {
        /// <summary>
        /// Set by the constructor to the window most recently created, and exposed through
        /// Instance.
        /// </summary>
        private static DiagnosticsWindow instance = null;

        /// <summary>
        /// Assigned on a thread-pool thread in LoadData and read only in the callback that LoadData
        /// queues to the dispatcher.
        /// </summary>
        MobileBroadbandDeviceInfo mobileBroadbandDeviceInfo = null;
        SoftwareInfo softwareInfo = null;
        NetworkInfo networkInfo = null;
        NoteBookHardwareInfo noteBookHardwareInfo = null;
        VPNInfo vpnInfo = null;
        BluetoothInfo bluetoothInfo = null;
        WLanInfo wlanInfo = null;
        LanInfo lanInfo = null;
        /// <summary>
        /// Stays null until TestList is assigned; the export includes test results only when this
        /// list has at least one entry.
        /// </summary>
        private List<Test> testList = null;

        /// <summary>
        /// Holds the cursor from before the wait cursor was shown; LoadData's UI callback restores
        /// it.
        /// </summary>
        private System.Windows.Input.Cursor oldCursor = System.Windows.Input.Cursors.Arrow;
        /// <summary>
        /// The order of this list sets the order of sections in the exported file: the five
        /// sections built here come first, then the ones LoadData built. It is changed only on the
        /// UI thread, here and in LoadData's dispatched callback.
        /// </summary>
        private List<object> gridData = new List<object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticsWindow"/> class.
        /// </summary>
        public DiagnosticsWindow()
        {
            Global.Log.TraceIn();

            this.InitializeComponent();
            
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            // The test page may not exist, so its export button is disabled only when an instance
            // is present.
            if (DiagnosticsTestPage.Instance != null)
            {
                DiagnosticsTestPage.Instance.ExportButtonEnabled(false);
            }
            instance = this;
            oldCursor = this.Cursor;
            // The wait cursor and the disabled export button stay in place until LoadData's UI
            // callback runs, so an export never misses the sections that are still loading.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            this.ExportLogButton.IsEnabled = false;

            
            noteBookHardwareInfo = new NoteBookHardwareInfo();
            NoteBookHardwareInfoGrid.DataContext = noteBookHardwareInfo;
            gridData.Add(noteBookHardwareInfo);

            vpnInfo = new VPNInfo();
            VPNInfoGrid.DataContext = vpnInfo;
            gridData.Add(vpnInfo);

            networkInfo = new NetworkInfo();
            NetworkInfoGrid.DataContext = networkInfo;
            gridData.Add(networkInfo);

            wlanInfo = new WLanInfo();
            WLanInfoGrid.DataContext = wlanInfo;
            gridData.Add(wlanInfo);

            lanInfo = new LanInfo();
            LanInfoGrid.DataContext = lanInfo;
            gridData.Add(lanInfo);

            // These three sections are built off the UI thread so that the window can appear and
            // respond while they load.
            ThreadPool.QueueUserWorkItem(new WaitCallback(LoadData));

            Global.Log.TraceOut();    
        }

        private void LoadData(Object state)
        {
            Global.Log.TraceIn();

            // If one constructor throws, the ones after it do not run and keep null; for example,
            // an exception in BluetoothInfo leaves both bluetoothInfo and softwareInfo null.
            try
            {
                mobileBroadbandDeviceInfo = new MobileBroadbandDeviceInfo();
                bluetoothInfo = new BluetoothInfo();
                softwareInfo = new SoftwareInfo();
            }
            catch (Exception e)
            {
                Global.Log.Error(e.Message);
            }
            finally
            {
                // Running in finally means the cursor is restored and export is enabled even when
                // loading failed. BeginInvoke is needed because the grids belong to the UI thread.
                Dispatcher.BeginInvoke((ThreadStart)(() =>
                                                     {
                                                         try
                                                         {
                                                             DeviceInfoGrid.DataContext = mobileBroadbandDeviceInfo;
                                                             BluetoothInfoGrid.DataContext = bluetoothInfo;
                                                             SoftwareInfoGrid.DataContext = softwareInfo;
                                                             // Sections whose construction failed are left out of
                                                             // gridData so ExportLog only sees built objects.
                                                             if (mobileBroadbandDeviceInfo != null) gridData.Add(mobileBroadbandDeviceInfo);
                                                             // A section left null by a failed construction is
                                                             // not added, so ExportLog never calls GetType on a
                                                             // null entry.
                                                             if (bluetoothInfo != null) gridData.Add(bluetoothInfo);
                                                             if (softwareInfo != null) gridData.Add(softwareInfo);
                                                             this.Cursor = oldCursor;
                                                             this.ExportLogButton.IsEnabled = true;
                                                         }
                                                         catch (Exception e)
                                                         {
                                                             Global.Log.Error(e.Message);
                                                         }
                                                     }));
            }        
            Global.Log.TraceOut();
        }

        private void ExportLog_Click(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn();
            SaveFileDialog file = new SaveFileDialog();
            file.Filter = "Text Files | *.txt";
            file.FilterIndex = 2;
            file.RestoreDirectory = true;
            if (file.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ExportLog(file.FileName);
                // When AddLogs is set, the application's log files are copied into the folder that
                // holds the exported file.
                if(this.AddLogs)
                {
                    string path = System.IO.Path.GetDirectoryName(file.FileName);
                    LogFileHelper.CopyLogFiles(path);
                }
            }
            Global.Log.TraceOut();
        }

        private void ExportLog(string fileName)
        {
            Global.Log.TraceIn();
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    // Passing false for append replaces any existing file at this path, and the
                    // text is written as UTF-8.
                    StreamWriter outfile = new StreamWriter(fileName, false, Encoding.UTF8);
                    outfile.WriteLine("-------------------------- General Info --------------------");
                    // The format's trailing newline plus the newline from WriteLine leaves a blank
                    // line after the date.
                    outfile.WriteLine(string.Format("Export Generation Date : {0}\n", DateTime.Now));
                    string header = "";
                    ObservableCollection<IXVEVO.Mobile.Diagnostics.NameValuePair> col = new ObservableCollection<IXVEVO.Mobile.Diagnostics.NameValuePair>();
                    Type t;
                    
                    foreach (object o in gridData)
                    {
                        t = o.GetType();

                        // Only objects that expose both CategoryName and Data are written, so a
                        // common base type is not needed; any other object is skipped.
                        if (TypeDescriptor.GetProperties(o)["CategoryName"] != null && TypeDescriptor.GetProperties(o)["Data"] != null)
                        {
                             header = (string)t.GetProperty("CategoryName").GetValue(o, null);
                             // If Data is not this collection type, the cast throws, and the catch
                             // below logs the exception's message.
                             col = (ObservableCollection<IXVEVO.Mobile.Diagnostics.NameValuePair>)t.GetProperty("Data").GetValue(o, null);
                             this.WriteCollection("-------------------------- " + header + "--------------------", ref outfile, col);
                        }
                    }

                    if (testList != null && testList.Count > 0)
                    {
                        WriteTestResults("-------------------------- Tests Results --------------------", ref outfile);
                    }

                    outfile.Close();
                }
                catch (Exception e)
                {
                    Global.Log.Error(e.Message);
                }
            }
            Global.Log.TraceOut();
        }

        private void WriteTestResults(string header, ref StreamWriter outfile)
        {
            Global.Log.TraceIn();
            if ((outfile != null) &&
                 !string.IsNullOrEmpty(header))
            {
                outfile.WriteLine(header);
                string[] split;
                foreach (Test test in testList)
                {
                    outfile.WriteLine(string.Format("{0} : \n", test.Label));
                    // Each line of the test's result text is written with a tab in front and a
                    // blank line after it; for example, "ok\nfail" gives "\tok " and "\tfail ",
                    // each followed by an empty line.
                    split = test.TestResults.ToString().Split('\n');
                    for (int i = 0; i<split.Length; i++)
                        outfile.WriteLine(string.Format("\t{0} \n", split[i]));
                 }
            }
            Global.Log.TraceOut();
        }

        private void WriteCollection(string header, ref StreamWriter outfile, ObservableCollection<IXVEVO.Mobile.Diagnostics.NameValuePair> col)
        {
            Global.Log.TraceIn();
            // A null collection, a null writer or an empty header writes nothing, not even the
            // header.
            if ((col != null) && (outfile != null) && (header != ""))
            {
                outfile.WriteLine(header);
                foreach (IXVEVO.Mobile.Diagnostics.NameValuePair pair in col)
                    outfile.WriteLine(string.Format("{0} : {1}\n", pair.Name, pair.Value));
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DiagnosticsWindow Instance
        {
            get
            {
                return instance;
            }
        }


        /// <summary>
        /// Raises the <see cref="E:System.Windows.Window.Closed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Closing the window goes through CloseApp, so the test page's export button is
            // enabled again.
            this.CloseApp();
        }

        /// <summary>
        /// Closes the app.
        /// </summary>
        public void CloseApp()
        {
            Global.Log.Verbose("Diagnostics Window Closing");

            if (DiagnosticsTestPage.Instance != null)
            {
                // This undoes the disabling done in the constructor.
                DiagnosticsTestPage.Instance.ExportButtonEnabled(true);
            }

            this.Close();
        }

        /// <summary>
        /// Gets or sets the test list.
        /// </summary>
        /// <value>
        /// The test list.
        /// </value>
        public List<Test> TestList
        {
            get
            {
                return testList;
            }
            set
            {
                testList = value;
            }
        }

        /// <summary>
        /// Read by ExportLog_Click after a successful export to decide whether to also copy the
        /// application's log files.
        /// </summary>
        public bool AddLogs { get; set; }
    }
}
