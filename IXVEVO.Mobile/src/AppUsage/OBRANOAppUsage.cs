/*
 * Collects one usage session of the Connection Manager and hands it to the base class as numbered
 * name and value pairs through MADAddProperty and MADSendReport. SetLaunchPoint fills the launch
 * point from the command line. SendSessionReport first folds in the F1 registry mark, then clears
 * the base's data, adds every value and sends. InitProperties puts the attributes and NotActivated
 * back to their defaults, clears the base's data and deletes the F1 mark. The report and the reset
 * both find the attributes by reflection over the runtime type's public properties, so they always
 * cover the same set.
 */
using System;
using System.Reflection;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.NamedPipes;

namespace IXVEVO.Mobile.AppUsage
{
    /// <summary>
    /// The Connection Manager's usage session: the screens set its attributes while the user works,
    /// and the session is sent through the support framework (the AppUsage base) when it ends.
    /// </summary>
    public class OBRANOAppUsage : OBRANOCustomerFeedBack.AppUsage
    {
        /// <summary>
        /// Sent as its integer value, so inserting or reordering members changes the reported
        /// numbers: Startup is 1, JumpList 3, Automation 6. None (0) is also what SetLaunchPoint
        /// treats as not yet set.
        /// </summary>
        public enum ApplicationLaunchPoint
        {
            None = 0,
            Startup,
            StartMenu,
            JumpList,
            Main,
            ContextMenu,
            Automation,
        }

        /// <summary>
        /// Reported as integers in declaration order: None 0, True 1, On 2, and so on up to
        /// HelpConsultedSetValue 9. Adding a member anywhere but the end shifts the number of every
        /// member after it.
        /// </summary>
        public enum AttributeValues
        {
            None = 0,
            True,
            On,
            sms_used_yes,
            AirplaneModeClicked,
            VPNClicked,
            UsageHistoryLWLaunchsCnt,
            DiagnosticsOpenedHelpTab,
            HelpConsultedStandard,
            HelpConsultedSetValue,
            CustomProfileChanged,
            PrlUpdate,
            DeviceConfigUpdate,
            SIMPINButton,
            MBBCarrierSwitchingAttempted,
            MBB_CARRIER_SWITCHING_YES,
            Sprint_OneTouch,
            Sprint_Online,
            Sprint_Manual,
            Verizon_OneTouch,
            Verizon_Online,
            ActivationResult_Success,
            ActivationResult_Fail,
            OBRANO_INFRA_DEVICE_WWAN_ACTIVATION_2_401,
            OBRANO_WIFI_MANAGED_2_2301,
        }

        /// <summary>
        /// Where HelpProvider records that help was consulted with the F1 key.
        /// </summary>
        private const string _settingsKey = @"Software\IXVEVO\IXVEVO Connection Manager";
        /// <summary>
        /// Only whether this value exists is checked; its data is never read here.
        /// </summary>
        private const string _f1KeyHelpValue = "F1KeyHelp";

        /// <summary>
        /// Static pass-through of the base's IsCollectionAllowed, readable without an instance.
        /// </summary>
        public static bool OBRANO_IsCollectionAllowed
        {
            get { return IsCollectionAllowed; }
        }

        /// <summary>
        /// Not of type AttributeValues, so InitProperties leaves it as it is, and SendSessionReport
        /// adds it by name at index 0.
        /// </summary>
        public ApplicationLaunchPoint AppLaunchPoint { get; set; }
        public bool NotActivated { get; set; }

        /// <summary>
        /// Every public property of type AttributeValues is found by reflection in
        /// SendSessionReport and InitProperties, so one added here is reported and reset with no
        /// other change. A property of any other type is skipped by both.
        /// </summary>
        public AttributeValues AirplaneMode { get; set; }
        public AttributeValues VPN { get; set; }
        public AttributeValues Connectionstatics { get; set; }
        public AttributeValues SmsUsed { get; set; }
        public AttributeValues DiagnosticsOpened { get; set; }
        public AttributeValues HelpConsulted { get; set; }
        public AttributeValues CustomProfileUsed { get; set; }
        public AttributeValues PRLUpdate { get; set; }
        public AttributeValues DeviceConfigUpdate { get; set; }
        public AttributeValues SIMPIN { get; set; }
        public AttributeValues PinLockedSIMUsed { get; set; }
        public AttributeValues MBBCarrierSwitching { get; set; }
        public AttributeValues MBBActivationMethod { get; set; }
        public AttributeValues MBBActivationResult { get; set; }
        public AttributeValues WwanActivation { get; set; }
        public AttributeValues IsWifiOBRANOManaged { get; set; }

        /// <summary>
        /// Takes the launch point from the command line: the switches -Startup, -StartMenu,
        /// -JumpList, -OpenMain, -OpenMessagesContextMenu and -OpenMessagesAutomation (- or /,
        /// any case; arguments after a colon are ignored). The first one found wins.
        /// </summary>
        public void SetLaunchPoint(string[] args)
        {
            // Starts at 1, so args[0] is never looked at. The loop does nothing when args is null
            // or a launch point is already set, for example by an earlier call. For { "x",
            // "/JumpList:tray" } it reads "JumpList", sets JumpList and stops.
            for (int i = 1; args != null && i < args.Length && AppLaunchPoint == ApplicationLaunchPoint.None; i++)
            {
                string arg = args[i];
                // Only one leading - or / is removed, so "--Startup" is looked up as "-Startup".
                if (arg.StartsWith("-") || arg.StartsWith("/"))
                {
                    arg = arg.Substring(1);
                }
                // Text from the first colon on is cut off; with no colon the whole argument is
                // looked up. A command not handled below leaves AppLaunchPoint at None, so the
                // loop goes on to the next argument.
                int colon = arg.IndexOf(':');
                switch (NamedPipe.StringToCommand(colon >= 0 ? arg.Substring(0, colon) : arg, true))
                {
                    case NamedPipe.Command.Startup:
                        AppLaunchPoint = ApplicationLaunchPoint.Startup;
                        break;
                    case NamedPipe.Command.StartMenu:
                        AppLaunchPoint = ApplicationLaunchPoint.StartMenu;
                        break;
                    case NamedPipe.Command.JumpList:
                        AppLaunchPoint = ApplicationLaunchPoint.JumpList;
                        break;
                    case NamedPipe.Command.OpenMain:
                        AppLaunchPoint = ApplicationLaunchPoint.Main;
                        break;
                    case NamedPipe.Command.OpenMessagesContextMenu:
                        AppLaunchPoint = ApplicationLaunchPoint.ContextMenu;
                        break;
                    case NamedPipe.Command.OpenMessagesAutomation:
                        AppLaunchPoint = ApplicationLaunchPoint.Automation;
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the session's attributes, one property each (index, attribute name, numeric
        /// value); returns the base's report code.
        /// </summary>
        public int SendSessionReport()
        {
            // The F1 mark sets HelpConsulted only when nothing else set it during the session, so
            // a value a screen chose is kept.
            if (HelpConsulted == AttributeValues.None && RegistryHelper.ValueExists(Microsoft.Win32.Registry.CurrentUser, _settingsKey, _f1KeyHelpValue))
            {
                HelpConsulted = AttributeValues.HelpConsultedSetValue;
            }

            // Properties left from an earlier report are dropped before indices are handed out
            // again from 0.
            ClearApplicationdata();
            int index = 0;
            MADAddProperty(index++, "AppLaunchPoint", ((int)AppLaunchPoint).ToString());
            // Indices run without gaps: the launch point is 0, NotActivated is 1, and the
            // attributes follow from 2 in the order GetProperties returns them.
            MADAddProperty(index++, "NotActivated", NotActivated ? "1" : "0");
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (property.PropertyType == typeof(AttributeValues))
                {
                    // The value is sent as integer text, so HelpConsulted set from the F1 mark
                    // goes out as "9".
                    MADAddProperty(index++, property.Name, ((int)property.GetValue(this, null)).ToString());
                }
            }
            return MADSendReport();
        }

        /// <summary>
        /// Starts a new session: every attribute back to None, the F1 mark removed.
        /// </summary>
        public void InitProperties()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (property.PropertyType == typeof(AttributeValues))
                {
                    // Uses the same reflection filter as the report, so every attribute that can
                    // be reported starts the new session at None.
                    property.SetValue(this, AttributeValues.None, null);
                }
            }
            // AppLaunchPoint is not cleared here, and SetLaunchPoint only changes it while it is
            // None.
            NotActivated = false;
            ClearApplicationdata();

            try
            {
                // Opened writable so the value can be deleted. A missing key gives null and is
                // skipped.
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_settingsKey, true))
                {
                    if (key != null)
                    {
                        // Passing false makes a missing value no error, so a second reset in a row
                        // does not throw.
                        key.DeleteValue(_f1KeyHelpValue, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Registry errors such as denied access go only to the verbose log and go no
                // further. The attributes reset above stay reset.
                Global.Log.Verbose("Exception " + ex.Message);
            }
        }
    }
}
