using System;
using System.Windows;
using System.Windows.Input;
using hpUIFramework;

namespace CybeVex
{
    /// <summary>
    /// The compact main window (code ##COMPACT): the connections page alone. Like the large
    /// window it takes the typed codes, so ##LARGE switches back.
    /// </summary>
    public partial class CompactWindow : StyleWindow
    {
        public CompactWindow()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
        }

        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                frameMain.Navigate(new ConnectionsPage());
                IXVEVO.Mobile.Help.HelpProvider.HelpTopic = "100"; // Connections page
            }
            catch (Exception ex)
            {
                Global.Log.Error("Unable to instantiate ConnectionsPage: " + ex.Message);
            }
        }

        private void StyleWindow_Activated(object sender, EventArgs e)
        {
            IXVEVO.Mobile.Presentation.Notifications.IsMainWindowInFocus = true;
        }

        private void StyleWindow_Deactivated(object sender, EventArgs e)
        {
            IXVEVO.Mobile.Presentation.Notifications.IsMainWindowInFocus = false;
        }

        private void StyleWindow_TextInput(object sender, TextCompositionEventArgs e)
        {
            WindowManager.KeyParser.ProcessKey(e.Text);
        }
    }
}
