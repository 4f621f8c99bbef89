using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Messaging;
using CybeVex.Preferences;
using hpUIFramework;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.ProviderProfiles;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Policies;
using System.ComponentModel;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for PreferencesDialog.xaml
    /// </summary>
    public partial class PreferencesDialog : StyleWindow
    {
        /// <summary>
        /// Tabs are created in this list's order, and the tab index is used as an index into this
        /// list. The two stay aligned only while every page added here implements IPreferences.
        /// </summary>
        private List<Page> _tabPages = new List<Page>();
        private PreferencesMobileBroadbandPage _mobileBroadbandPage;
        private PreferencesSmsPage _smsPage;
        /// <summary>
        /// Held apart from tabControlMain's selection. The setter below ignores -1, so the last
        /// real index survives a cleared selection.
        /// </summary>
        private int selectedIndex;

        public PreferencesDialog()
        {
            InitializeComponent();

            // Set the flow direction
            FlowDirection = (System.Windows.FlowDirection)ResourceHelper.FlowDirection;
            
            // Add the General page
            _tabPages.Add(new PreferencesGeneralPage());
            // Add the Notifications page
            _tabPages.Add(new PreferencesNotificationsPage());
            // Add the Power page
            _tabPages.Add(new PreferencesPowerPage());

            // Add the VPN page
            if (VpnPolicies.Instance.AllowVPN)
            {
                // The VPN tab is added only when the machine policy allows VPN use.
                _tabPages.Add(new PreferencesVpnPage());
            }
            else
            {
                Global.Log.Verbose("HKLM Policy AllowVPN is false which restricts the use of  VPN");
            }

            // If there's a mobilebroadband device on this machine
            if (Wwan.Instance.IsPresent)
            {
                // Add the Mobile Broadband page
                _mobileBroadbandPage = new PreferencesMobileBroadbandPage();
                _tabPages.Add(_mobileBroadbandPage);
            }

            // If we support messaging
            if (Messages.Instance.IsSupported)
            {
                // Add the Messaging (SMS) page
                _smsPage = new PreferencesSmsPage();
                _tabPages.Add(_smsPage);
            }

            //add the hotspot tab
            if ( HotSpot.Instance.IsSupported)
            {
                //add the hotspot tab
                _tabPages.Add(new PreferencesHotSpotPage());
            }

            // Each page is hosted in its own Frame inside a TabItem whose header comes from the
            // page.
            TabItem tabItem=null;
            Frame frame = null;
            foreach (Page page in _tabPages)
            {
                IPreferences preferences = page as IPreferences;
                if (preferences!=null)
                {
                    tabItem = new TabItem();
                    tabItem.Header = preferences.TabText;
                    frame = new Frame();
                    frame.Navigate(page);
                    tabItem.Content = frame;
                    tabControlMain.Items.Add(tabItem);
                    // Every change on any page re-evaluates the OK button across all pages.
                    preferences.Changed += ChangedHandler;
                }
            }
        }

        // Check to see if anything was changed
        private bool AnythingChanged()
        {
            // Stops at the first dirty page. With no pages, or none dirty, the result is false.
            bool dirty = false;

            // Walk through all pages
            foreach (Page page in _tabPages)
            {
                IPreferences preferences = page as IPreferences;
                if (preferences != null && preferences.IsDirty)
                {
                    dirty = true;
                    break;
                }
            }
            return dirty;
        }

        // Called when something on the preferences page changes
        private void ChangedHandler()
        {
            // Set the OK button enabled state
            buttonOk.IsEnabled = AnythingChanged();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// All pages are validated before any is saved. One invalid page means nothing is saved and
        /// the dialog stays open.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            bool valid = true;
            // This counts every entry in _tabPages, so it equals the tab index only while every
            // page implements IPreferences.
            int page = 0;

            // Check to see if anything on the pages is invalid
            foreach (Page preferencesPage in _tabPages)
            {
                IPreferences preferences = preferencesPage as IPreferences;
                if (preferences!=null)
                {
                    // This is overwritten on each page, but the loop breaks on the first invalid
                    // one, so after the loop it holds the overall result.
                    valid = preferences.IsValid;
                    // If we found something invalid
                    if (!valid)
                    {
                        //  Set the tab to the page that's invalid in case we're winding our way through all the tabs anyway
                        tabControlMain.SelectedIndex = page;
                        break;
                    }
                }
                ++page;
            }           

            // If all fields are valid
            if (valid)
            {
                // Save the changes
                foreach (Page pg in _tabPages)
                {
                    IPreferences preferences = pg as IPreferences;
                    if (preferences!=null)
                    {
                        // Save is called on every page, and each page decides for itself whether
                        // it has anything to write.
                        preferences.Save();
                    }
                }

                // If we even have the chance for this to matter
                if (Wwan.Instance.IsPresent)
                {
                    // If this is a different provider profile than what we've already saved
                    SaveConnectionSettings();
                }        

                // Close the dialog
                this.Close();
            }
        }

        /// <summary>
        /// Compares the broadband and SMS values from the pages against the device's current ones
        /// and writes them in a single call, only when at least one differs.
        /// </summary>
        private void SaveConnectionSettings()
        { 
            // Holding variables for the items to compare
            ProviderProfile providerProfile = null;
            // Zero is the enum's default and stays in place when there is no broadband page.
            NetworkPreferenceClass networkPreferenceClass = 0;
            NetworkSelectionScanItem networkSelection = null;
            string smsCenter = null;
            // Starts true and is cleared only when all four values match.
            bool settingsChanged = true;

            //-----------------------------------------------------------------------
            // Grab the items from the mobile broadband and sms pages if we have them     
            if (_mobileBroadbandPage != null)
            {
                providerProfile = _mobileBroadbandPage.ProviderProfile;
                networkPreferenceClass = _mobileBroadbandPage.NetworkPreferenceClass;
                networkSelection = _mobileBroadbandPage.NetworkSelection;
            }
            if (_smsPage != null)
            {
                smsCenter = _smsPage.SmsCenter;
            }
            //-----------------------------------------------------------------------

            // If there was no change, clear the flag
            if (Object.Equals(providerProfile, Wwan.Instance.ProviderProfile) &&
                networkPreferenceClass == Wwan.Instance.NetworkPreferenceClass &&
                networkSelection == Wwan.Instance.NetworkSelection &&
                StringHelper.StringsAreEqual(smsCenter, Wwan.Instance.SmsCenter))
            {
                settingsChanged = false;
            }

            //
            // If something changed in the above comparisons we should save the connection settings
            //
            if (settingsChanged)
            {
                Wwan.Instance.SaveConnectionSettings(providerProfile, networkPreferenceClass,
                                                     networkSelection, smsCenter);
            }
        }

        /// <summary>
        /// Points the help provider at the topic of the tab just selected. The tab index is used
        /// directly as the _tabPages index.
        /// </summary>
        private void tabControlMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            int selIndex = 0;
            selIndex = tabControl.SelectedIndex;
            Page selectedPage = _tabPages[selIndex];
            IPreferences tabControlPage = selectedPage as IPreferences;
            IXVEVO.Mobile.Help.HelpProvider.HelpTopic = tabControlPage.HelpTopic;
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // -1 (no selection) and repeated values are ignored.
                if ((value != selectedIndex) && (value != -1))
                {
                    selectedIndex = value;
                }
                
            }
        }

        /// <summary>
        /// Adds the hotspot page after the dialog is open, using the same steps as the constructor,
        /// so it also drives the OK button.
        /// </summary>
        private void AddHotSpotTab()
        {
            //add the hotspot tab
            if (HotSpot.Instance.IsSupported)
            {
                //add the hotspot tab
                CybeVex.Preferences.PreferencesHotSpotPage pg = new PreferencesHotSpotPage();
                _tabPages.Add(pg);

                IPreferences preferences = pg as IPreferences;
                if (preferences != null)
                {
                    TabItem tabItem = new TabItem();
                    tabItem.Header = preferences.TabText;
                    Frame frame = new Frame();
                    frame.Navigate(pg);
                    tabItem.Content = frame;
                    tabControlMain.Items.Add(tabItem);
                    preferences.Changed += ChangedHandler;
                }
            }

        }


        /// <summary>
        /// Reacts to hotspot support changing while the dialog is open. The hotspot tab is found by
        /// comparing its header text with the resource string, so the header must stay that string.
        /// </summary>
        private void HotSpotPropertyChangedEventHandler(object sender, PropertyChangedEventArgs arg)
        {
            switch (arg.PropertyName)
            {
                case "IsSupported":
                {
                    bool found = false;
                    //loop through the collection of Tab pages to match the Header names, if found, change it's visibility.
                    foreach (TabItem tabItem in tabControlMain.Items)
                    {
                        if (tabItem.Header.ToString().Equals(Strings.PreferencesTabCaldeRixHotSpot))
                        {
                            if (HotSpot.Instance.IsSupported)
                            {
                                tabItem.Visibility = Visibility.Visible;
                                tabControlMain.SelectedItem = tabItem;
                            }
                            else
                            {
                                tabItem.Visibility = Visibility.Collapsed;
                                // Moves the selection to the first tab so a collapsed tab is not
                                // left selected.
                                tabControlMain.SelectedIndex = 0;// Reset the selected index to the first tab
                            }
                            found = true;
                            break;
                        }

                    }

                    // The tab is added only when none exists yet, which keeps a second support
                    // change from creating a duplicate.
                    if (!found && HotSpot.Instance.IsSupported)
                    {
                        AddHotSpotTab();
                    }
                }
                    break;
            }
        }

      private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The subscription lives only between Loaded and Unloaded, so the singleton does not
            // call into a closed dialog.
            HotSpot.Instance.PropertyChanged +=new PropertyChangedEventHandler(HotSpotPropertyChangedEventHandler);
        }

      private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
      {
          // A new delegate for the same target and method compares equal, so this removes the
          // handler added on load.
          HotSpot.Instance.PropertyChanged -= new PropertyChangedEventHandler(HotSpotPropertyChangedEventHandler);
      }
    }
}
