/*
 * Code-behind for the mobile broadband details page; it only loads its markup and takes its flow
 * direction from ResourceHelper.
 */
using System.Windows.Controls;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for MobileBroadbandDetailsPage.xaml
    /// </summary>
    public partial class MobileBroadbandDetailsPage : Page
    {
        public MobileBroadbandDetailsPage()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }


    }
}
