/*
 * Window that lists session logs with a totals row, lets the user export the log to a chosen file
 * or clear it after confirming, and sets the help topic whenever it is activated. Export and clear
 * both reach the log through the "UsageHistoryView" resource looked up with TryFindResource. Clear
 * does nothing and export only logs an error when that resource is missing. Totals are computed
 * once, when the window loads, from the items the list view holds at that moment.
 */
using System;
using System.Linq;
using System.Windows;



using hpUIFramework;
using System.Windows.Controls;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Data;

using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Help;
using IXVEVO.Mobile.Usage;


namespace CybeVex
{
    /// <summary>
    /// Interaction logic for UsageHistory.xaml
    /// </summary>
    public partial class UsageHistory : StyleWindow
    {
        public UsageHistory()
        {
            this.InitializeComponent();

            this.FlowDirection = ResourceHelper.FlowDirection;
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateTotals();
        }

        /// <summary>
        /// Fills the totals row with the sums over the sessions the list shows, in the list's own
        /// units (seconds and bytes); the roaming total is the data of the roaming sessions.
        /// </summary>
        private void UpdateTotals()
        {
            // Cast throws if any item is not a cynotroSessionLog; with no items every sum is 0.
            var sessions = listViewUsageList.Items.Cast<cynotroSessionLog>().ToList();
            LabelTotalDuration.Content = sessions.Sum(s => s.durationsecs);
            LabelTotalDataSent.Content = sessions.Sum(s => s.datasentbytes);
            LabelTotalDataReceived.Content = sessions.Sum(s => s.datareceivedbytes);
            // A session counts as roaming when its roaming field is above zero.
            LabelTotalRoamingData.Content = sessions.Where(s => s.roaming > 0).Sum(s => s.datatotalbytes);
            LabelGrandTotalData.Content = sessions.Sum(s => s.datatotalbytes);
        }


        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            ExportUsageData();
        }

        /// <summary>
        /// Clearing happens only when the user answers Yes; afterwards the totals row is hidden
        /// rather than recomputed.
        /// </summary>
        private void buttonClear_Click(object sender, RoutedEventArgs e)
        {
            bool res = MessageNotification.Show(this, Strings.UsageHistoryConfirmClear,
                                              MessageBoxImage.Warning,
                                              MessageBoxButton.YesNo);
            if (res)
            {
                UsageHistoryViewModel usageHistoryView = (UsageHistoryViewModel)TryFindResource("UsageHistoryView");
                if (usageHistoryView != null)
                {
                    usageHistoryView.DeleteAllSessionLogs();
                    gridTotal.Visibility = Visibility.Hidden;
                }
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Shows a save dialog and hands the chosen path to ExportLog. A nonzero return counts as
        /// failure and is logged. Any exception from the dialog or the export is logged, not shown
        /// to the user.
        /// </summary>
        private void ExportUsageData()
        {
            Global.Log.TraceIn();
            
            long res = 0;

            //
            // Construct a SaveFileDialog
            //
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();

            if (saveFileDialog != null)
            {
                saveFileDialog.Filter = Strings.UsageHistoryExportFileType;
                // FilterIndex is 1-based, so the second filter entry in UsageHistoryExportFileType
                // is preselected.
                saveFileDialog.FilterIndex = 2;
                // Puts the process's current directory back after the dialog closes.
                saveFileDialog.RestoreDirectory = true;

                try
                {
                    //
                    // Show the dialog
                    //
                    if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
                    {
                        UsageHistoryViewModel usageHistoryView = (UsageHistoryViewModel)TryFindResource("UsageHistoryView");
                        if (usageHistoryView != null)
                        {
                            res = usageHistoryView.ExportLog(saveFileDialog.FileName);

                            if (res != 0)
                            {
                                Global.Log.Verbose("ExportLog to {0} has failed", saveFileDialog.FileName);
                            }
                        }
                        else
                        {
                            Global.Log.Error("TryFindResource UsageHistoryView failed.  Cannot export file");
                        }
                    }
                }
                catch (Exception e)
                {
                    Global.Log.Error("saveFileDialog.ShowDialog() generates Exeption: " + e.Message);
                }
            }
            else
            {
                Global.Log.Verbose("Failed to create new instance of SaveFileDialog");
            }

            Global.Log.TraceOut();
        }

        private void StyleWindow_Activated(object sender, EventArgs e)
        {
            // Set on every activation, so the help provider shows this window's topic whenever it
            // regains focus from another window.
            HelpProvider.HelpTopic = "220";
        }
    }
}
