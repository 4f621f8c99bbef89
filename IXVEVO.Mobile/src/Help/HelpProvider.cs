/*
 * Opens the application's compiled help file when the WPF Help command fires on any element,
 * usually via F1. The static constructor hooks Executed to that command. Executed first records
 * the help use in the registry, then asks GetFullHelpFilePath for a localized file path. It then
 * opens either the table of contents or the page for the shared static HelpTopic. HelpTopic is
 * static, so the last value assigned anywhere decides which page opens.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.IO;
using System.Reflection;

using IXVEVO.Mobile.Resource.Properties;


namespace IXVEVO.Mobile.Help
{
    public class HelpProvider
    {
        private const String m_ObraNoHelpFileName = "HP_Connection_Manager.chm";

                
        static private string _helpTopic = String.Empty;

        static HelpProvider()
        {
            HelpTopicIDProperty = DependencyProperty.RegisterAttached("HelpTopicID", typeof(String), typeof(IXVEVO.Mobile.Help.HelpProvider));

            // Class-wide bindings apply only once this static constructor has run. That happens on
            // first use of HelpProvider, so help does nothing until some code touches the type.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, Executed));
        }

        private static void Executed(Object sender, ExecutedRoutedEventArgs e)
        {

            Global.Log.TraceIn();
            String sHelpPath = String.Empty;

            // Record in the registry that help was consulted via the F1 key
            try
            {
                // The value is written only when the key already exists, because OpenSubKey
                // returns null for a missing key. Registry failures are logged and do not stop
                // help from opening.
                if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software" + "\\" + "IXVEVO" + "\\" + "IXVEVO Connection Manager") != null)
                {
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software" + "\\" + "IXVEVO" + "\\" + "IXVEVO Connection Manager").SetValue("F1KeyHelp", System.Convert.ToInt32(IXVEVO.Mobile.AppUsage.OBRANOAppUsage.AttributeValues.HelpConsultedSetValue));
                }
            }
            catch (Exception ex)
            {
                Global.Log.Verbose("Exception " + ex.Message);
            }

            // Open CHM file
            sHelpPath = GetFullHelpFilePath();
            Global.Log.Verbose("sHelpPath = {0}", sHelpPath);
            // An empty path can only come from an empty file name constant. A missing file still
            // gives a non-empty path, so ShowHelp runs, and any exception it throws is logged
            // below.
            if (sHelpPath.Length > 0)
            {
                string helpTopID;                
                Boolean res = IsTopicIDValid;                
                if (res == false)
                {
                    helpTopID = "0";
                }
                else
                {
                    helpTopID = HelpTopic;
                }


                try
                {
                    // "0" stands for no specific topic and opens the contents page. Any other
                    // string, even an empty one, is passed as a topic id.
                    if("0" == helpTopID)
                    {
                        System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.TableOfContents);
                        
                    }
                    else
                    {
                        System.Windows.Forms.HelpNavigator navType = System.Windows.Forms.HelpNavigator.TopicId;
                        System.Windows.Forms.Help.ShowHelp(null, sHelpPath, navType, helpTopID);
                    }
                }
                catch (Exception ex)
                {
                    Global.Log.Error("ShowHelp: an exception has occured, error message ex.Message = " + ex.Message);
                }
            }
            Global.Log.TraceOut();
        }

        #region Properties

        static public String GetHelpTopicID(DependencyObject obj)
        {
            return (String)obj.GetValue(HelpTopicIDProperty);
        }

        static public void SetHelpTopicID(DependencyObject obj, String value)
        {
            Global.Log.TraceIn("HelpTopicID value = {0}", value);
            obj.SetValue(HelpTopicIDProperty, value);
            Global.Log.TraceOut();
        }

        static public readonly DependencyProperty HelpTopicIDProperty;

        /// <summary>
        /// Looks in "&lt;exe dir&gt;\&lt;LangIDStr&gt;\" and falls back to "&lt;exe dir&gt;\en\".
        /// For example, LangIDStr "fr" with no French file gives "&lt;exe
        /// dir&gt;\en\HP_Connection_Manager.chm".
        /// </summary>
        static String GetFullHelpFilePath()
        {
            Global.Log.TraceIn();
            String sHelpFilePath = String.Empty;

            if (m_ObraNoHelpFileName.Length > 0)
            {
                //construct help file path and check for existance
                String sLangId = Strings.LangIDStr;
                String sCurrAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                sHelpFilePath = sCurrAssemblyPath + "\\" + sLangId + "\\" + m_ObraNoHelpFileName;
                Global.Log.Verbose("Help File Path for the Language ID from resource file = " + sHelpFilePath);
                if (File.Exists(sHelpFilePath) == false)
                {
                    //Cannot find the language.  Will default to English help file.
                    Global.Log.Verbose("Cannot find the language.  Will default to English help file.");
                    sHelpFilePath = sCurrAssemblyPath + "\\en\\" + m_ObraNoHelpFileName;
                    // If the English file is also missing, the user sees an error box, but the
                    // English path is still returned.
                    if (File.Exists(sHelpFilePath) == false)
                    {
                        Global.Log.Verbose("Cannot find the default help file - EN file either.  Tell user to reinstall/repair.");
                        String msg = String.Format(Strings.FileMissingStr, sHelpFilePath);
                        String caption = Strings.ApplicationName;
                        MessageBox.Show(msg, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            Global.Log.TraceOut("Help File Path = " + sHelpFilePath);
            return sHelpFilePath;
        }

        public static String HelpTopic
        {
            get
            {
                return _helpTopic;
            }
            set
            {
                _helpTopic = value;
            }
        }

        /// <summary>
        /// True for any non-null HelpTopic, including the empty default, so only null selects the
        /// table of contents.
        /// </summary>
        private static Boolean IsTopicIDValid
        {
            get
            {
                Boolean bIsTopicIDValid = false;
                String helpTopicID = HelpTopic;
                if (helpTopicID != null)
                {
                    bIsTopicIDValid = true;
                }
                return bIsTopicIDValid;
            }
        }

        #endregion Properties

    }

}
