/*
 * Shows the entries gathered by one shared LogListenerWindow in a list view. The user can clear
 * them and their counts, and Ctrl+L reveals a combo box that changes the filter level of the
 * listener's app-error route.
 */
#region Using

using System;
using System.Windows;
using hpUIFramework;

#endregion

namespace CybeVex
{
	/// <summary>
	///     This class implements the log window.
	/// </summary>
	public partial class LogWindow : StyleWindow
    {
        /// <summary>
        /// Static, so entries are gathered for the life of the process, whether or not a log window
        /// is open, and every window shows the same list.
        /// </summary>
        public static LogListenerWindow LogListenerWindow = new LogListenerWindow();


        public LogWindow()
        {
            InitializeComponent();
            FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            listViewLog.ItemsSource = LogListenerWindow.LogItemList;
        }


        void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The combo index is used as the Level value, so the items must follow the enum's
            // order.
            comboBoxLevel.SelectedIndex = (int)LogListenerWindow.level;
        }

        void StyleWindow_Closed(object sender, EventArgs e)
        {
        }


        private void comboBoxLevel_SelectionChanged( object sender, System.Windows.Controls.SelectionChangedEventArgs e )
        {
            // Index -1 means nothing is selected and leaves the level unchanged.
            if( comboBoxLevel.SelectedIndex != -1 )
            {
                LogListenerWindow.level = (IXVEVO.Mobile.Shared.Level)comboBoxLevel.SelectedIndex;
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Resetting the counts through the properties lets bound displays update.
            LogListenerWindow.LogItemList.Clear();
            LogListenerWindow.ErrorCount = 0;
            LogListenerWindow.EventCount = 0;
        }
        private void StyleWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.L:
                {
                    // Exact equality, so Ctrl+Shift+L does not reveal the level controls.
                    if (e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control)
                    {
                        labelLevel.Visibility = System.Windows.Visibility.Visible;
                        comboBoxLevel.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;
                }
            }
        }
    }
}
