using System.Windows;
using System.Windows.Forms;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    public partial class ConnectDialog
    {
        public ConnectDialog()
        {
            InitializeComponent();
            #region Layout Direction (LTR/RTL)
            //to set the layout direction to LTR or RTL. The default layout direction specified by the windows locale
            this.FlowDirection = ResourceHelper.FlowDirection;
            #endregion
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK starts the connection with the typed credentials and closes without setting
        /// DialogResult, so ShowDialog returns false for both OK and Cancel.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Wwan.Instance.Connect(true, this.textBoxUsername.Text, this.passwordBoxPassword.Password);
            this.Close();
        }
    }
}
