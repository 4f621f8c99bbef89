/*
 * Page with a usage-history button that records a usage statistic and then opens the usage history
 * window; its layout direction comes from the shared resource helper.
 */
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
namespace CybeVex
{
    /// <summary>
    /// Interaction logic for MobileBroadbandPage.xaml
    /// </summary>
    public partial class MobileBroadbandPage : Page
    {
        public MobileBroadbandPage()
        {
            InitializeComponent();

            FlowDirection = ResourceHelper.FlowDirection;
        }

        private void buttonUsageHistory_Click(object sender, RoutedEventArgs e)
        {
            // The statistic is set before the window opens, so it is recorded even if opening the
            // window fails.
            Global.AppUsage.Connectionstatics = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.UsageHistoryLWLaunchsCnt;

            WindowManager.OpenUsageHistoryWindow();
        }
    }
}
