using System;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Diagnostics;
using System.Windows.Input;

namespace CybeVex.Help
{
    /// <summary>
    /// Interaction logic for DiagnosticsTestPage.xaml
    /// </summary>
    public partial class DiagnosticsTestPage : Page
    {
        /// <summary>
        /// Holds the most recently constructed page; Instance returns null before the first one is
        /// built.
        /// </summary>
        private static DiagnosticsTestPage instance;
        public DiagnosticsTestPage()
        {
            InitializeComponent();
            instance = this;
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }

        public static DiagnosticsTestPage Instance
        {
            get { return instance; }
        }

        private Cursor oldCursor = Cursors.Arrow;  // default value is not important

        /// <summary>
        /// The diagnostics window disables the export button while it is open and enables it again
        /// when it closes.
        /// </summary>
        public void ExportButtonEnabled(bool state)
        {
            exportButton.IsEnabled = state;
        }

        //opens a window with the test results for export.
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            // The window is given the live test list of the page's view model, not a snapshot.
            DiagnosticsWindow saveTestResults = new DiagnosticsWindow();
            try
            {
                TestsViewModel Viewmodel = this.FindResource("testsViewModel") as TestsViewModel;
                saveTestResults.TestList = Viewmodel.TestList;
                saveTestResults.Show();
            }
            catch (Exception ex)
            {
                // Rethrowing keeps only the message and drops the original exception type and
                // stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Event handler for Run Tests button.
        /// Launches the tests.
        /// </summary>
        private void runTestsButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A failure to start the tests is logged and swallowed, so the page stays usable.
                TestsViewModel Viewmodel = this.FindResource("testsViewModel") as TestsViewModel;
                Viewmodel.StartTests();
            }
            catch (Exception ex)
            { 
                Global.Log.Error(ex.Message);
            }
        }
    }
}
