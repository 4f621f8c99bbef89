using System;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Devices;
using UIFramework = hpUIFramework;

namespace CybeVex.Help
{
    /// <summary>
    /// Interaction logic for HelpAboutPage.xaml
    /// </summary>
    public partial class HelpAboutPage : Page
    {
        public HelpAboutPage()
        {
            InitializeComponent();

            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            // Set UI text data
            string space = " ";
            // The version is read from the executing assembly's file on disk and joined to the two
            // resource strings with single spaces.
            labelVersion.Content = IXVEVO.Mobile.Resource.Properties.Strings.ApplicationName + space +
                IXVEVO.Mobile.Resource.Properties.Strings.Version + space +
                System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
			labelAPNDbVersion.Content = (IXVEVO.Mobile.Resource.Properties.Strings.InformationSoftwareAPNDBVersion + space + App.getAPNDBRevision());
            textBlockCopyright.Text = string.Format(IXVEVO.Mobile.Resource.Properties.Strings.AboutCopyright, DateTime.Now.Year);
            
        }
    }
}
