using System.Windows;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;

namespace CybeVex
{
    /// <summary>
    /// Shows the mobile broadband device's IMSI (code ##IMSI in the main window).
    /// </summary>
    public partial class ImsiDialog
    {
        public ImsiDialog()
        {
            InitializeComponent();
            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            textBoxImsi.Text = Wwan.Instance.Imsi;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
