/*
 * Shows a live debug view. It opens the diagnostic port through the DebugViewModel resource,
 * refreshes the data once, and then refreshes it again on every tick of a DispatcherTimer. The
 * refresh period comes from the RefreshRateCombo selection, and each change to that selection
 * replaces the timer. Closing the window closes the diagnostic port, stops and detaches the timer,
 * and clears the static Instance, so Instance points at the window only until it closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using IXVEVO.Mobile;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using ResourceHelper = IXVEVO.Mobile.Helper.ResourceHelper;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for DebugWindow.xaml
    /// </summary>
    public partial class DebugWindow
    {

        // private instance pointer
        private static DebugWindow instance;
        private DebugViewModel viewModel;
        private DispatcherTimer timer;

        /// <summary>
        /// InitializeComponent runs first because DebugViewModel is looked up with FindResource and
        /// RefreshTimer reads RefreshRateCombo. The diagnostic port is opened before the first
        /// refresh, and the timer is started last.
        /// </summary>
        public DebugWindow()
        {
            Global.Log.TraceIn();
            InitializeComponent();
            FlowDirection = ResourceHelper.FlowDirection;
            instance = this;

            // open the diag port first
            OpenDiagPort();

            // do an inial refresh of the data
            RefreshData();

            RefreshTimer();
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Stops the current timer and unhooks its Tick handler before building a new one, so the
        /// replaced timer no longer calls RefreshData. The combo's selected index is used directly
        /// as a number of seconds: index 3 gives a tick every 3 seconds.
        /// </summary>
        private void RefreshTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= timer1_Tick;
                timer = null;
            }
            timer = new DispatcherTimer();
            var refreshRate = RefreshRateCombo.SelectedIndex;

            timer.Interval = new TimeSpan(0, 0, refreshRate);

            timer.Tick += timer1_Tick;
            timer.Start();
        }

        public DebugViewModel DebugViewModel
        {
            get
            {
                // grab the viewModel from the resource dictionary
                viewModel = FindResource("debugViewModel") as DebugViewModel;
                return viewModel;
            }
            set
            {
                if (viewModel != value)
                {
                    viewModel = value;
                }
            }
        }

        private void OpenDiagPort()
        {
            Global.Log.TraceIn();
            DebugViewModel.OpenDiagPort();
            Global.Log.TraceOut();
        }

        private void CloseDiagPort()
        {
            Global.Log.TraceIn();
            DebugViewModel.CloseDiagPort();
            Global.Log.TraceOut();
        }

        private void RefreshData()
        {
            Global.Log.TraceIn();
            DebugViewModel.Refresh();
            Global.Log.TraceOut();
        }


        #region Events

        public static DebugWindow Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so each refresh runs on the same thread as
        /// the window.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// The diagnostic port is closed before the base handler runs, and the timer is torn down
        /// after it. Setting instance to null makes Instance return null from then on.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Global.Log.Verbose("Debug Window Closing");

            CloseDiagPort();

            base.OnClosing(e);

            timer.Stop();
            timer.Tick -= timer1_Tick;
            timer = null;
            instance = null;
        }

        private void RefreshRateCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshTimer();
        }

        #endregion
    }
}
