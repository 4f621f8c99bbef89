/*
 * Code-behind for the data usage page, whose only action opens the usage history window.
 */
using System.Windows;
using System.Windows.Controls;

namespace CybeVex.MobileBroadband
{
    /// <summary>
    /// Interaction logic for MobileBroadbandDataUsagePage.xaml
    /// </summary>
    public partial class MobileBroadbandDataUsagePage : Page
    {
        public MobileBroadbandDataUsagePage()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;

        }

        private void buttonUsageHistory_Click(object sender, RoutedEventArgs e)
        {
            // Each click opens a new modeless window; making this page's window its owner keeps it
            // above that window and closes it along with it.
            UsageHistory usageHistory = new UsageHistory();
            usageHistory.Owner = Window.GetWindow(this);
            usageHistory.Show();
        }
    }
}
