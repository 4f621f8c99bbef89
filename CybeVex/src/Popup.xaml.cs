using System.Windows.Input;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for Popup.xaml
    /// </summary>
    public partial class LeftPopUp : System.Windows.Controls.Primitives.Popup
    {
        public LeftPopUp()
        {
            InitializeComponent();

            // Flow direction comes from resources, so right-to-left languages mirror the menu.
            FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }

        /// <summary>
        /// Handler to open the Main Window screen
        /// </summary>
        private void linkOpenCybeVex_MouseUp(object sender, MouseButtonEventArgs e)
        {
            WindowManager.OpenMainWindow();
        }

        private void linkOpenNetworkAndSharing_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Click Event handler, to exit the application
        /// </summary>
        private void linkExit_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Exit goes through a prompt rather than closing the application directly.
            WindowManager.PromptBeforeClosingApplication();
        }
    }
}
