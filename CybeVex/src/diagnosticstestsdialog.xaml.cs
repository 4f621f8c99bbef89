/*
 * Dialog window that takes the app-wide text flow direction when built and closes with a false
 * dialog result when its close button is clicked.
 */
namespace CybeVex
{
    using System.Windows;
    using IXVEVO.Mobile.Helper;
    using hpUIFramework;

    /// <summary>
    /// Interaction logic for diagnosticstestsdialog.xaml
    /// </summary>
    public partial class DiagnosticsTestDialog : StyleWindow
    {
        public DiagnosticsTestDialog()
        {
            InitializeComponent();
            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // A ShowDialog caller gets false back from this assignment.
            this.DialogResult = false;
            this.Close();
        }
    }
}
