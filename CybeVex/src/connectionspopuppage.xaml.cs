/*
 * Code-behind for a popup page: the constructor applies the resource-defined flow direction, and
 * pressing the mouse on the SMS link asks WindowManager to open the messaging window for the
 * window that hosts this page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for ConnectionsPopupPage.xaml
    /// </summary>
    public partial class ConnectionsPopupPage : Page
    {
        #region Constructors 

        public ConnectionsPopupPage()
        {
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
        }

        #endregion // Constructors 

        #region Functions

        private void smsLink_MouseDown(object sender, MouseButtonEventArgs e)
        {
            WindowManager.OpenMessagingWindow(Window.GetWindow(this));
        }

        #endregion // Functions
    }
}
