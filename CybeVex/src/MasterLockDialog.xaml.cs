using System.Windows;
using IXVEVO.Mobile.Helper;

namespace CybeVex
{
    /// <summary>
    /// Asks for the device's master subsidy lock code before the carrier dialogs (##RTN, ##DATA)
    /// show anything; OK gives the dialog result true and MislCode the code entered.
    /// </summary>
    public partial class MasterLockDialog
    {
        public MasterLockDialog()
        {
            InitializeComponent();
            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        public string MislCode { get; private set; }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            MislCode = passwordBoxMislCode.Password;
            DialogResult = true;
        }
    }
}
