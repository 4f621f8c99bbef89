/*
 * Code-behind for the help container page, which fills a tabbed control with help-and-support,
 * diagnostics and about tabs. It rebuilds those tabs when the Wwan singleton reports a change to
 * IsDataPassSupportedOnPlatform, subscribing only while the page is loaded. It records a usage
 * attribute whenever the tab control gains or loses focus with the diagnostics page in its frame.
 */
using System.Windows;
using System.Windows.Controls;

namespace CybeVex
{
    public partial class HelpPage : Page
    {
        /// <summary>
        /// Substring looked for in the frame's text; it matches the diagnostics tab's page path.
        /// </summary>
        private const string DiagnosticsTestPage = "DiagnosticsTestPage";

        public HelpPage()
        {
            InitializeComponent();
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            InitTabbedControl();
            // The handler is attached to a singleton only while the page is loaded and removed
            // when it unloads, so the singleton does not keep this page reachable.
            this.Loaded += new RoutedEventHandler(HelpPage_Loaded);
            this.Unloaded += new RoutedEventHandler(HelpPage_Unloaded);
        }

        private void HelpPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing first makes repeated Loaded events safe: removing a handler that is not
            // attached does nothing, so at most one subscription exists.
            IXVEVO.Mobile.Devices.Wwan.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Wwan_PropertyChanged);
            IXVEVO.Mobile.Devices.Wwan.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Wwan_PropertyChanged);
        }

        private void HelpPage_Unloaded(object sender, RoutedEventArgs e)
        {
            IXVEVO.Mobile.Devices.Wwan.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Wwan_PropertyChanged);
        }
        /// <summary>
        /// Last-chance removal of the singleton handler; exceptions are swallowed because an
        /// unhandled exception on the finalizer thread ends the process.
        /// </summary>
        ~HelpPage()
        {
            try
            {
                IXVEVO.Mobile.Devices.Wwan.Instance.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Wwan_PropertyChanged);
            }
            catch { }
        }

        void Wwan_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only this property triggers a rebuild; every other property name is ignored.
                case "IsDataPassSupportedOnPlatform":
                    InitTabbedControl();
                    break;
                default:
                    break;
            }
        }

        private void InitTabbedControl()
        {
            // Each item carries a title string, the page path to load and the help topic for that
            // tab; the diagnostics tab uses topic "500", the other two use "400".
            System.Collections.Generic.List<TabbedControlItem> tabbedControlItemList = new System.Collections.Generic.List<TabbedControlItem>();
            tabbedControlItemList.Add(new TabbedControlItem(IXVEVO.Mobile.Resource.Properties.Strings.TabHelpAndSupport, "/LargeWindow/Help/HelpHelpAndSupportPage.xaml", "400"));

            tabbedControlItemList.Add(new TabbedControlItem(IXVEVO.Mobile.Resource.Properties.Strings.TabDiagnostics, "/LargeWindow/Help/DiagnosticsTestPage.xaml", "500"));

            tabbedControlItemList.Add(new TabbedControlItem(IXVEVO.Mobile.Resource.Properties.Strings.TabAbout, "/LargeWindow/Help/HelpAboutPage.xaml", "400"));

            tabbedControl.Init(tabbedControlItemList);
        }

        private void tabbedControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // The null check avoids calling ToString on an empty frame; the cast assumes the
            // handler is wired only to a TabbedControl.
            if (null != ((TabbedControl)sender).frameMain && ((TabbedControl)sender).frameMain.ToString().Contains(DiagnosticsTestPage))
            {
                // log that the diagnostics page is opened
                Global.AppUsage.DiagnosticsOpened = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.DiagnosticsOpenedHelpTab;
            }
        }

        private void tabbedControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same check and same recorded value as when focus is gained.
            if (null != ((TabbedControl)sender).frameMain && ((TabbedControl)sender).frameMain.ToString().Contains(DiagnosticsTestPage))
            {
                // log that the diagnostics page is opened
                Global.AppUsage.DiagnosticsOpened = IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.DiagnosticsOpenedHelpTab;
            }
        }
    }
}
