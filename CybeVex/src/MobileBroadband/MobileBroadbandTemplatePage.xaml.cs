/*
 * Builds the page content from its markup and then takes its text direction from the shared
 * resource helper, so the layout follows the active language.
 */
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex.MobileBroadband
{
    /// <summary>
    /// Interaction logic for MobileBroadbandTemplatePage.xaml
    /// </summary>
    public partial class MobileBroadbandTemplatePage : Page
    {
        public MobileBroadbandTemplatePage()
        {
            InitializeComponent();

            FlowDirection = ResourceHelper.FlowDirection;
        }
    }
}
