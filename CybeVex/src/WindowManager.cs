/*
 * Coordinates every window, dialog and popup of the application from static state. It keeps at
 * most one live instance of each long-lived window in a field, brings an existing one back to the
 * front instead of creating another, and clears the field from that window's Closed handler.
 * StartMonitoring hooks the WWAN, WLAN and WiGig prompt callbacks and device events, so device
 * code can ask for UI; each prompt type maps to a dialog, and the callback reports whether the
 * user accepted. GetOwner supplies the parent for modal dialogs, opening the main window first
 * when none exists. Hidden typed key sequences run through a KeyParser whose list follows the
 * current WWAN provider.
 */
namespace CybeVex
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    using IXVEVO.Mobile;
    using IXVEVO.Mobile.AppUsage;
    using IXVEVO.Mobile.Data;
    using IXVEVO.Mobile.Devices;
    using IXVEVO.Mobile.Helper;
    using IXVEVO.Mobile.Help;
    using IXVEVO.Mobile.JumpLists;
    using IXVEVO.Mobile.Messaging;
    using IXVEVO.Mobile.Resource.Properties;
    using IXVEVO.Mobile.Shared;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Every window reference and guard flag below is static, so it is shared across the whole
    /// process and lives as long as the application; a window field is set back to null only by
    /// that window's own Closed handler.
    /// </summary>
    internal static class WindowManager
    {
        /// <summary>
        /// Chooses which main window OpenMainWindow builds; the choice that counts is the persisted
        /// Properties.General.Default.MainWindowType setting.
        /// </summary>
        public enum WindowType
        {
            Large = 0,
            Compact
        }

        /// <summary>
        /// Makes StartMonitoring and StopMonitoring idempotent, so callbacks and event handlers are
        /// registered at most once and removed only if they were added.
        /// </summary>
        static bool _monitoring = false;
        /// <summary>
        /// Set by CloseApplication and never cleared in this class; once set, device state changes
        /// clear the jump list instead of rebuilding it.
        /// </summary>
        static volatile bool _closing = false;
        static AccountUsageDialog _accountUsageDialog = null;
        /// <summary>
        /// Set while a data-pass recharge dialog is shown modally, so a repeated prompt during that
        /// time is ignored instead of stacking a second dialog.
        /// </summary>
        static volatile bool rechargeAccountDialogActive = false;
        /// <summary>
        /// Non-null only while the exit confirmation is on screen; a second exit request focuses it
        /// instead of opening another.
        /// </summary>
        static MessageNotificationDialog checkBeforeExitDialog = null;
        static SmsDialog smsDialog = null;
        static LogWindow logWindow = null;
        static readonly object instanceLock = new object();
        public static WindowType MainWindowType = WindowType.Large;

        /// <summary>
        /// Set for the duration of OpenMainWindow, so a nested call made while a main window is
        /// being built or restored returns at once instead of creating a second window.
        /// </summary>
        static volatile bool _mainWindowActive = false;
        static LargeWindow largeWindow = null;
        static CompactWindow compactWindow = null;
        /// <summary>
        /// Set while the PIN dialog is modal, so repeated EnterPin prompts during that time show
        /// nothing.
        /// </summary>
        static volatile bool enterPinDialogActive = false;
        static ChangeProfileDialog _changeProfileDialog = null;
        /// <summary>
        /// Compared with Process.ProcessName after the WiGig utility is launched, to find its
        /// window; ProcessName carries no file extension, so this value must not carry one either.
        /// </summary>
        static string _processName = "WiGigConnectionUtility";
        static bool selectProfileDialogActive = false;
        static volatile bool dataPassGsmRegistrationDialogActive = false;
        static Dialogs.WebBrowserWindow _accountWebDashboardWindow = null;

        /// <summary>
        /// Each entry maps a hidden typed sequence to an action. SetKeyList picks this list for one
        /// named provider and for any provider that WwanHelper.IsDataPass accepts; it is the only
        /// list with ##DATA and ##ATAD, and it reaches the PRL dialog through ##NOPRL.
        /// </summary>
        static List<KeyParser.KeyParserItem> sprintKeyParserList =
            new List<KeyParser.KeyParserItem> { 
                new KeyParser.KeyParserItem("##DEBUG", new Action(ShowDebugDialog)),
                new KeyParser.KeyParserItem("##RTN", new Action(ShowRtnDialog)),
                new KeyParser.KeyParserItem("##NOPRL", new Action(ShowPRLDialog)),
                new KeyParser.KeyParserItem("##DATA", new Action(ShowDataDialog)),
                new KeyParser.KeyParserItem("##ATAD", new Action(ShowAtadDialog)),
                new KeyParser.KeyParserItem("##LOG", new Action(OpenLogWindow)),
                new KeyParser.KeyParserItem("##DIAG", new Action(ShowDiagnosticsWindow)),
                new KeyParser.KeyParserItem("##LARGE", new Action(SelectLargeWindowType)),
                new KeyParser.KeyParserItem("##COMPACT", new Action(SelectCompactWindowType)),
                new KeyParser.KeyParserItem("##SPEAK", new Action(ToggleSpeak)),
                new KeyParser.KeyParserItem("##GLOBE", new Action(ToggleGlobe)),
            };

        /// <summary>
        /// Chosen for one other named provider; the PRL dialog is reached through ##PRL, and there
        /// are no data dialogs.
        /// </summary>
        static List<KeyParser.KeyParserItem> verizonKeyParserList =
            new List<KeyParser.KeyParserItem> { 
                new KeyParser.KeyParserItem("##DEBUG", new Action(ShowDebugDialog)),
                new KeyParser.KeyParserItem("##RTN", new Action(ShowRtnDialog)),
                new KeyParser.KeyParserItem("##PRL", new Action(ShowPRLDialog)),
                new KeyParser.KeyParserItem("##LOG", new Action(OpenLogWindow)),
                new KeyParser.KeyParserItem("##DIAG", new Action(ShowDiagnosticsWindow)),
                new KeyParser.KeyParserItem("##LARGE", new Action(SelectLargeWindowType)),
                new KeyParser.KeyParserItem("##COMPACT", new Action(SelectCompactWindowType)),
                new KeyParser.KeyParserItem("##SPEAK", new Action(ToggleSpeak)),
                new KeyParser.KeyParserItem("##GLOBE", new Action(ToggleGlobe)),
            };

        /// <summary>
        /// Fallback for every other provider when a WWAN device is present; it offers the IMSI
        /// dialog instead of the debug, RTN and PRL dialogs, and keeps the log, diagnostics,
        /// window-type, speak and globe entries found in all three lists.
        /// </summary>
        static List<KeyParser.KeyParserItem> genericKeyParserList =
            new List<KeyParser.KeyParserItem> { 
                new KeyParser.KeyParserItem("##IMSI", new Action(ShowImsiDialog)),
                new KeyParser.KeyParserItem("##LOG", new Action(OpenLogWindow)),
                new KeyParser.KeyParserItem("##DIAG", new Action(ShowDiagnosticsWindow)),
                new KeyParser.KeyParserItem("##LARGE", new Action(SelectLargeWindowType)),
                new KeyParser.KeyParserItem("##COMPACT", new Action(SelectCompactWindowType)),
                new KeyParser.KeyParserItem("##SPEAK", new Action(ToggleSpeak)),
                new KeyParser.KeyParserItem("##GLOBE", new Action(ToggleGlobe)),
            };

        /// <summary>
        /// Shared parser; SetKeyList replaces its KeyList whenever the provider changes, and the
        /// list is empty while no WWAN device is present.
        /// </summary>
        public static KeyParser KeyParser = new KeyParser();

        /// <summary>
        /// Must be called before device code can raise UI prompts: until the callbacks are
        /// registered, nothing here answers them.
        /// </summary>
        public static void StartMonitoring()
        {
            if (!_monitoring)
            {
                _monitoring = true;
        		// Each registered callback gets a prompt type and returns a bool that tells the
        		// device layer whether the prompt was handled or accepted.
        		Wwan.Instance.RegisterUiPromptCallback(WwanUiPromptCallback);
				Wlan.Instance.RegisterUiPromptCallback(WlanUiPromptCallback);
				WiGig.Instance.RegisterUiPromptCallback(WiGigUiPromptCallback);
                IXVEVO.Mobile.Helper.MessageNotification.RegisterShowCallback(MessageNotification_ShowCallback);
                Wwan.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DevicePropertyChanged);
                Wwan.Instance.StateChanged += new Device.StateChangedHandler(Wwan_StateChanged);
                All.Instance.DeviceStateChanged += new Device.StateChangedHandler(All_DeviceStateChanged);
                Messages.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Messages_PropertyChanged);
                // Called once here so the key list matches the current provider even if
                // ProviderName never changes later.
                SetKeyList();
            }
        }

        /// <summary>
        /// Reverses StartMonitoring and clears the flag last, so a later StartMonitoring registers
        /// everything again.
        /// </summary>
        public static void StopMonitoring()
        {
            if (_monitoring)
            {
                // Removing with a new delegate instance works because delegate equality compares
                // target and method, and these handlers are static methods.
                Messages.Instance.PropertyChanged -= new PropertyChangedEventHandler(Messages_PropertyChanged);
                Wwan.Instance.StateChanged -= new Device.StateChangedHandler(Wwan_StateChanged);
                Wwan.Instance.PropertyChanged -= new PropertyChangedEventHandler(DevicePropertyChanged);
                All.Instance.DeviceStateChanged -= new Device.StateChangedHandler(All_DeviceStateChanged);
                IXVEVO.Mobile.Helper.MessageNotification.UnregisterShowCallback();
				Wwan.Instance.UnregisterUiPromptCallback();
				Wlan.Instance.UnregisterUiPromptCallback();
				WiGig.Instance.UnregisterUiPromptCallback();
                _monitoring = false;
            }
        }

        /// <summary>
        /// Only a change of messaging support rebuilds the jump list; every other Messages property
        /// change is ignored.
        /// </summary>
        static void Messages_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsSupported":
                    JumpListManager.BuildJumpList();
                    break;
            }
        }

        /// <summary>
        /// Raised for state changes of any device; during shutdown the jump list is cleared, so no
        /// rebuilt entries outlive the application.
        /// </summary>
        static void All_DeviceStateChanged(Device device)
        {
            if (_closing)
            {
                JumpListManager.ClearJumpList();
                return;
            }
            JumpListManager.BuildJumpList();
        }

        /// <summary>
        /// The handler may run off the UI thread, so the work is marshalled through
        /// ProcessHelper.UiThreadTryInvoke before any window is created.
        /// </summary>
        static void Wwan_StateChanged(Device device)
        {
			//If the Device has changed to %GSM registered home% state Open the Dashboard if it is not already open
            ProcessHelper.UiThreadTryInvoke(delegate()
            {
                // The state is read inside the delegate, so it is the state at the moment the UI
                // thread runs this code, which can differ from the state when the event was
                // raised.
                var state = device.State;
                switch (state)
                {
                    case DeviceState.GsmRegisteredHome:
                        OpenMainWindow();
                        break;

                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Only a provider name change affects this class, because the hidden key list depends on
        /// the provider.
        /// </summary>
        static void DevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProviderName")
            {
                SetKeyList();
            }

        }
        /// <summary>
        /// Rebuilds the parser's key list from the WWAN provider; the string comparisons are exact
        /// and case-sensitive, so any other spelling falls through to the generic list.
        /// </summary>
        static void SetKeyList()
        {
            // Starting from an empty list means no hidden sequence is recognised while no WWAN
            // device is present.
            KeyParser.KeyList = new List<KeyParser.KeyParserItem>();
            if (Wwan.Instance.IsPresent)
            {
                if (Wwan.Instance.ProviderName == "Verizon Wireless")
                {
                    KeyParser.KeyList = verizonKeyParserList;
                }
                else if (Wwan.Instance.ProviderName == "Sprint" || IXVEVO.Mobile.Helper.WwanHelper.IsDataPass(Wwan.Instance.ProviderName))
                {
                    KeyParser.KeyList = sprintKeyParserList;
                }
                else
                {
                    KeyParser.KeyList = genericKeyParserList;
                }
            }
        }

        /// <summary>
        /// Lets helper-layer code show a message over the current owner window; a null or empty
        /// subtitle selects the plain Show overload. Because GetOwner is used, a message can open
        /// the main window first.
        /// </summary>
        static void MessageNotification_ShowCallback(string subtitle, string text, System.Windows.MessageBoxImage image)
        {
            if (string.IsNullOrEmpty(subtitle))
            {
                MessageNotification.Show(GetOwner(), text, image, MessageBoxButton.OK);
            }
            else
            {
                MessageNotification.ShowEx(GetOwner(), subtitle, text, image, MessageBoxButton.OK);
            }
        }
		
        /// <summary>
        /// Scans the command line case-insensitively for an exact "-minimized" argument:
        /// "-MINIMIZED" matches, "/minimized" or "-minimized=1" does not. The program path returned
        /// first by GetCommandLineArgs is scanned as well.
        /// </summary>
        public static bool StartMinimized
        {
            get
            {
                bool startMinimized = false;

                var args = Environment.GetCommandLineArgs();

                foreach (var arg in args)
                {
                    var lcArg = arg.ToLowerInvariant();
                    if (lcArg == "-minimized")
                    {
                        startMinimized = true;
                        break;
                    }
                }
                return startMinimized;
            }
        }

        /// <summary>
        /// Only the launch-utility prompt is handled; it reports true whether or not the launch
        /// succeeds, and every other prompt type returns false.
        /// </summary>
        static Boolean WiGigUiPromptCallback(IXVEVO.Mobile.Devices.WiGig.UiPromptType type)
        {
            bool handled = false;
            switch (type)
            {
                case WiGig.UiPromptType.LaunchWiGigUtility:
                    LaunchWiGigUtility();
                    handled = true;
                    break;

                default:
                    break;
            }
            return handled;
        }
        /// <summary>
        /// The connection dialog prompt opens the network popup but still returns false; the
        /// already-connected warning returns the user's Yes or No answer.
        /// </summary>
        static Boolean WlanUiPromptCallback(IXVEVO.Mobile.Devices.Wlan.UiPromptType type)
        {
            bool handled = false;
            bool? dontShowAgain = null;
            switch (type)
            {
                case Wlan.UiPromptType.ShowWlanConnectionDialog:
                    OpenWlanNetworkPopUp();
                    break;

                case Wlan.UiPromptType.ConnectionWarningAlreadyConnected:

                    // The checkbox starts from the stored preference and comes back through ref; a
                    // null result is stored as false, so the warning shows again next time.
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ConnectionPageMultipleActiveConnectionSubtitle,
                        Strings.ConnectionPageMultipleActiveConnectionText,
                        Strings.ApplicationName,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning = dontShowAgain ?? false;
                    break;
            }
            return handled;
        }
        /// <summary>
        /// Maps each WWAN prompt to UI. The return value is true only where a case stores the
        /// result of a Yes/No message or of ShowAccountUsageDialog; prompts that open other dialogs
        /// return false even after the dialog was shown.
        /// </summary>
        static Boolean WwanUiPromptCallback(Wwan.UiPromptType type)
        {
            bool handled = false;
            bool? dontShowAgain = null;
            switch (type)
            {
                case Wwan.UiPromptType.ChangeProfile:
                    ChangeProfile();
                    break;

                case Wwan.UiPromptType.RoamingWarning:
                    // Same pattern as the other warnings: read the stored do-not-show flag, show
                    // the message, and write the checkbox result back so the choice persists.
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.RoamingWarningTextSubtitle,
                        Strings.RoamingWarningTextText,
                        Strings.ApplicationName,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);
                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowRoamingWarning = dontShowAgain ?? false;
                    break;

                case Wwan.UiPromptType.ConnectUsernamePasswordWarning:
                    EnterConnectUsernamePassword();
                    break;

                case Wwan.UiPromptType.EnterPin:
                    EnterPin();
                    break;

                case Wwan.UiPromptType.EnterPuk:
                    EnterPuk();
                    break;

                case Wwan.UiPromptType.Activation:
                    Activate();
                    break;

                case Wwan.UiPromptType.ConnectionWarningAlreadyConnected:
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ConnectionPageMultipleActiveConnectionSubtitle,
                        Strings.ConnectionPageMultipleActiveConnectionText,
                        Strings.ApplicationName,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowAlreadyConnectedWarning = dontShowAgain ?? false;
                    break;

                case Wwan.UiPromptType.MultipleSimCardDetected:
                    SelectProfile();
                    break;

                case Wwan.UiPromptType.WarningNotDefaultProfile:
                    SelectDefaultProfile();
                    break;

                case Wwan.UiPromptType.CustomizeProfile:
                    CustomizeProfile();
                    break;

                case Wwan.UiPromptType.LaunchUsageApp:
                    // The usage dialog opens only when the usage view model reports support;
                    // unlike the threshold prompt below, this case returns false even when the
                    // dialog opens.
                    if (IXVEVO.Mobile.Devices.ViewModel.UsageAppViewModel.Instance.IsSupported)
                    {
                        ShowAccountUsageDialog();
                    }
                    break;

                case Wwan.UiPromptType.PostConnect:
                    // The modal post-connect dialog appears only when PostConnect says it is
                    // required; otherwise the prompt is silently ignored.
                    if (PostConnect.IsPostConnectRequired)
                    {
                        new Dialogs.PostConnectDialog()
                        {
                            Owner = GetOwner()
                        }.ShowDialog();
                    }
                    break;

                case Wwan.UiPromptType.UnknownSimCardWarning:
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowCustomizeProfilePrompt;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.NotificationUnknownSimCardSubtitle,
                        Strings.NotificationUnknownSimCardText,
                        Strings.ApplicationName,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowCustomizeProfilePrompt = dontShowAgain ?? false;
                    break;
                case Wwan.UiPromptType.WarningSmsMovedFromSim:
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSMSMessagesHaveBeenMovedFromSIM;
                    // The result of this OK-only message is discarded, so this prompt always
                    // reports false; only the checkbox is kept.
                    MessageNotification.ShowEx(GetOwner(),
                        Strings.SmsMessagesHaveBeenMovedFromSimCardSubtitle,
                        Strings.SmsMessagesHaveBeenMovedFromSimCardText,
                        MessageBoxImage.Information,
                        MessageBoxButton.OK,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSMSMessagesHaveBeenMovedFromSIM = dontShowAgain ?? false;
                    break;

                case Wwan.UiPromptType.DataPassServiceIsNotActiveOnDevice:
                    {
                        // Starts with no stored preference and discards the checkbox afterwards,
                        // so this error can never be suppressed.
                        dontShowAgain = null;
                        MessageNotification.ShowEx(GetOwner(),
                            Strings.ErrorDeviceUnableToConnectSubtitle,
                            Strings.ErrorDeviceUnableToConnectText,
                            MessageBoxImage.Error,
                            MessageBoxButton.OK,
                            ref dontShowAgain);
                    }
                    break;

                case Wwan.UiPromptType.DataPassNotConfiguredCubic:
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.DoNotShowAgainAutomaticProfileConfiguredMessage;
                    // The provider name fills the placeholder in the message text; the OK-only
                    // result is still returned as handled.
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ProfileAutomaticallyConfiguredSubtitle,
                        String.Format(Strings.ProfileAutomaticallyConfiguredText, Wwan.Instance.ProviderName),
                        MessageBoxImage.Information,
                        MessageBoxButton.OK,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.DoNotShowAgainAutomaticProfileConfiguredMessage = dontShowAgain ?? false;
                    break;

                case Wwan.UiPromptType.ConnectDisconnectFailedWarning:
                    // No stored preference here, so this warning is always shown; Yes opens the
                    // retry dialog set to power-cycle the device and connect again.
                    dontShowAgain = null;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ConnectDisconnectFailResetSubtitle,
                        Strings.ConnectDisconnectFailResetText,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);

                    if (handled == true)
                    {
                        new Dialogs.ReTryDialog()
                        {
                            Owner = GetOwner(),
                            RetryAction = Dialogs.ReTryDialog.RetryActionType.RetryToConnectWithPowerCycleAction
                        }.ShowDialog();
                    }
                    break;

                case Wwan.UiPromptType.DisconnectTimeExceeded:
                    // Same text as the previous case but with a stored preference, and Yes retries
                    // the disconnect instead of the connection.
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowDisconnectFailedRetry;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ConnectDisconnectFailResetSubtitle,
                        Strings.ConnectDisconnectFailResetText,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowDisconnectFailedRetry = dontShowAgain ?? false;

                    if (handled == true)
                    {
                        new Dialogs.ReTryDialog()
                        {
                            Owner = GetOwner(),
                            RetryAction = Dialogs.ReTryDialog.RetryActionType.RetryDisconnectAction
                        }.ShowDialog();
                    }
                    break;

                case Wwan.UiPromptType.ConnectNetworkRegistrationFailedTemporarilyRetry:
                    dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowConnectFailedBecauseNetworkRetry;
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ConnectionFailedBecauseNetworkRetrySubtitle,
                        Strings.ConnectionFailedBecauseNetworkRetryText,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo,
                        ref dontShowAgain);

                    IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessageDoNotShowConnectFailedBecauseNetworkRetry = dontShowAgain ?? false;

                    // Yes reconnects at once through ConnectWithoutConfirm, without a retry
                    // dialog.
                    if (handled == true)
                    {
                        Wwan.Instance.ConnectWithoutConfirm();

                    }
                    break;

                case Wwan.UiPromptType.DataPassServiceNotActiveOnLine:
                    MessageNotification.ShowEx(GetOwner(),
                        Strings.ErrorServiceNotActiveSubtitle,
                        Strings.ErrorServiceNotActiveText,
                        MessageBoxImage.Error,
                        MessageBoxButton.OK);
                    break;

                case Wwan.UiPromptType.DataPassDriverNotSupported:
                    HandleUpdateDriver();
                    break;

                case Wwan.UiPromptType.WarningNetworkScanNotComplete:
                    // Only the answer is returned here; any action on Yes is left to the device
                    // code that raised the prompt.
                    handled = MessageNotification.ShowEx(GetOwner(),
                        Strings.ErrorNetworkScanNotCompleteSubtitle,
                        Strings.ErrorNetworkScanNotCompleteText,
                        MessageBoxImage.Warning,
                        MessageBoxButton.YesNo);
                    break;

                case Wwan.UiPromptType.DataPassWaitingDisconnectedTimer:
                    // Remaining wait before reconnecting, clamped to at least five seconds: a 30
                    // second wait with 28 seconds elapsed gives 2 seconds, raised to 5; with 40
                    // seconds elapsed the result is negative and also becomes 5.
                    TimeSpan delay = Wwan.Instance.NumberOfSecondsToWaitBeforeReconnectingAfterInitializing -
                                        Wwan.Instance.TimeElapsedSinceLastStateChange;
                    if (delay < TimeSpan.FromSeconds(5))
                        delay = TimeSpan.FromSeconds(5);

                    // The retry dialog is shown modally with the wait-then-connect action, so the
                    // prompt callback blocks until it closes.
                    new Dialogs.ReTryDialog()
                    {
                        Owner = GetOwner(),
                        RetryAction = Dialogs.ReTryDialog.RetryActionType.RetryToConnectAfterWaitingAction
                    }.ShowDialog();
                    break;

                case Wwan.UiPromptType.ShowAccountDetailsOnWebBrowser:
                    // With no dashboard URL nothing happens; otherwise the absolute URI goes to
                    // Windows Forms Help.ShowHelp with no parent control.
                    if (Wwan.Instance.AccountWebDashboardUrl != null)
                    {
                        System.Windows.Forms.Help.ShowHelp(null, Wwan.Instance.AccountWebDashboardUrl.AbsoluteUri);
                    }
                    break;

                case Wwan.UiPromptType.DataPassRegisterGsmDataPass:
                    RegisterGsmDataPass();
                    break;

                // Four data-pass balance and expiry states share one dialog; the prompt type is
                // passed along, so the dialog can tell them apart.
                case Wwan.UiPromptType.DataPassDataUsageLow:
                case Wwan.UiPromptType.DataPassDataUsageZero:
                case Wwan.UiPromptType.DataPassTimeExpiring:
                case Wwan.UiPromptType.DataPassExpired:
                    ShowDataPassRechargeDialog(type);
                    break;

                case Wwan.UiPromptType.DataPassShowTeaser:
                    ShowDataPassTeaser();
                    break;

                // ShowAccountUsageDialog always returns true, so this prompt always reports
                // handled.
                case Wwan.UiPromptType.DataPassUsageExceedThreshold:
                    handled = ShowAccountUsageDialog();
                    break;
            }
            return handled;
        }

        /// <summary>
        /// The usage dialog is modeless and single-instance: a first call creates and shows it, a
        /// later call asks the open one to refresh; either way it is restored from minimised and
        /// brought to the front, and the result is always true.
        /// </summary>
        static bool ShowAccountUsageDialog()
        {
            if (_accountUsageDialog == null)
            {
                _accountUsageDialog = new AccountUsageDialog();
                _accountUsageDialog.Closed += new EventHandler(_accountUsageDialog_Closed);
                _accountUsageDialog.Show();
            }
            else
            {
                _accountUsageDialog.BeginRefresh();                
            }

            if (_accountUsageDialog.WindowState == WindowState.Minimized)
            {
                _accountUsageDialog.WindowState = WindowState.Normal;
            }

            _accountUsageDialog.Activate();
            _accountUsageDialog.Focus();

            return true;
        }

        /// <summary>
        /// Detaches itself and clears the field, so the next request builds a new dialog instead of
        /// touching a closed one.
        /// </summary>
        static void _accountUsageDialog_Closed(object sender, EventArgs e)
        {
            if (_accountUsageDialog != null)
            {
                _accountUsageDialog.Closed -= new EventHandler(_accountUsageDialog_Closed);
                _accountUsageDialog = null;
            }
        }

        /// <summary>
        /// Blocks in ShowDialog; while the flag is set, further recharge prompts return without
        /// showing anything.
        /// </summary>
        static void ShowDataPassRechargeDialog(Wwan.UiPromptType type)
        {
            if (!rechargeAccountDialogActive)
            {
                rechargeAccountDialogActive = true;

                new Dialogs.DataPassRechargeDialog(type)
                {
                    Owner = GetOwner()
                }.ShowDialog();

                rechargeAccountDialogActive = false;
            }
        }

        /// <summary>
        /// Shown only while the user has not turned the teaser off in the stored preferences.
        /// </summary>
        static void ShowDataPassTeaser()
        {
            if (!IXVEVO.Mobile.Global.obranoPolicies.PreferencesDoNotShowDataPassTeaser)
            {
                new Dialogs.DataPassTeaserDialog()
                {
                    Owner = GetOwner()
                }.ShowDialog();
            }
        }

		/// <summary>
		/// Asks before exiting and calls CloseApplication only on OK; a request made while the
		/// question is already on screen just focuses it.
		/// </summary>
		public static void PromptBeforeClosingApplication()
		{
			Global.Log.TraceIn();
            if (TrayWindow.Instance != null)
            {
                if (checkBeforeExitDialog != null)
                {
                    checkBeforeExitDialog.Focus();
                }
                else
                {
                    // The stronger warning is chosen only when WWAN is connected with internet and
                    // policy disconnects WWAN on exit; any other combination uses the plain
                    // question.
                    var dialogMessage = Wwan.Instance.State == IXVEVO.Mobile.Devices.DeviceState.ConnectedWithInternet
                                        && IXVEVO.Mobile.Policies.WwanPolicies.Instance.DisconnectWwanOnExit 
                                        ? Strings.CheckBeforeExitDialogAreYouSureWithWwan : Strings.CheckBeforeExitDialogAreYouSure;

                    checkBeforeExitDialog = new MessageNotificationDialog(dialogMessage, MessageBoxImage.Information, MessageBoxButton.OKCancel);
                    // The owner is set only when a main window already exists; calling GetOwner
                    // with none would open the main window just to ask about closing.
                    if (mainWindow != null)
                    {
                        checkBeforeExitDialog.Owner = GetOwner();
                    }

                    var result = checkBeforeExitDialog.ShowDialog();
                    // ShowDialog returns a nullable bool: null or false means the user cancelled,
                    // and only true proceeds to close.
                    if ((result != null && (bool)result))
                    {
                        CloseApplication();
                    }

                    // Cleared after either answer, so the next exit request builds a fresh dialog.
                    checkBeforeExitDialog = null;
                }
			}
			Global.Log.TraceOut();
		}

        /// <summary>
        /// Shuts down by clearing the jump list and closing the tray window; each step has its own
        /// try, so a failure in one still lets the other run, and errors are only logged.
        /// </summary>
        public static void CloseApplication()
        {
			Global.Log.TraceIn();
            // Set first, so device events raised during shutdown clear the jump list instead of
            // rebuilding it.
            _closing = true;

			// When a main window is open, its Closed handler calls EndAppUsageSession, so the
			// session is ended here only when no main window exists.
			if (mainWindow == null)
			{
				EndAppUsageSession();
			}
			
			try
			{
				JumpListManager.ClearJumpList();
			}
			catch (Exception ex)
			{
				Global.Log.TraceIn("Error in jumplist :" + ex.Message);
			}

			try
			{
				TrayWindow.Instance.Close();
			}
			catch (Exception ex)
			{
				Global.Log.TraceIn("Error in TrayWindow :" + ex.Message);
			}
			
			Global.Log.TraceOut();
        }

        /// <summary>
        /// The owner parameter is used only for the database warning; the SMS dialog itself is
        /// modeless and has no owner.
        /// </summary>
        public static void OpenMessagingWindow(Window owner)
        {
            bool smsIsSupported = Sms.Instance.IsSupported;
            if (!smsIsSupported)
            {
                // When SMS is unsupported the user is offered a reset of the message database;
                // only a reset that succeeds lets the SMS dialog open below.
                bool? dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsDbFailureWarning;
                if (MessageNotification.ShowEx(owner,
                    Strings.SmsDbFailureSubtitle,
                    Strings.SmsDbFailureText,
                    MessageBoxImage.Warning,
                    MessageBoxButton.YesNo,
                    ref dontShowAgain))
                {

                    try
                    {
                        Sms.Instance.ResetSmsDb();
                        // Set only after ResetSmsDb returns; an SMSException leaves it false and
                        // shows the error, with the inner message appended as "outer : inner".
                        smsIsSupported = true;
                    }
                    catch (SMSException sex)
                    {
                        var msg = sex.Message;
                        if (sex.InnerException != null)
                        {
                            msg += " : " + sex.InnerException.Message;
                        }
                        IXVEVO.Mobile.Helper.MessageNotification.TryShow(msg, MessageBoxImage.Error);
                    }
                }

                // The checkbox choice is stored whether the user answered Yes or No.
                IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowSmsDbFailureWarning = dontShowAgain ?? false;
            }
            if (smsIsSupported)
            {
                // Single instance: an open dialog is restored from minimised instead of being
                // recreated, and either way it is brought to the front.
                if (smsDialog == null)
                {
                    smsDialog = new SmsDialog();
                    smsDialog.Closed += new EventHandler(smsDialog_Closed);
                    smsDialog.Show();
                }
                else
                {
                    if (smsDialog.WindowState == WindowState.Minimized)
                    {
                        smsDialog.WindowState = WindowState.Normal;
                    }
                }
                smsDialog.Activate();
                smsDialog.Focus();
            }
        }

        /// <summary>
        /// smsDialog stays null when SMS is unsupported and the reset was declined or failed, so
        /// the selection is skipped; false selects among sent messages.
        /// </summary>
        public static void OpenMessagingWindowSelectSentMessage(Window owner, string args)
        {
            OpenMessagingWindow(owner);
            if (smsDialog != null)
            {
                smsDialog.SelectMessage(false, args);
            }
        }

        /// <summary>
        /// Same as the sent-message variant, but true selects among received messages.
        /// </summary>
        public static void OpenMessagingWindowSelectReceivedMessage(Window owner, string args)
        {
            OpenMessagingWindow(owner);
            if (smsDialog != null)
            {
                smsDialog.SelectMessage(true, args);
            }
        }

        static void smsDialog_Closed(object sender, EventArgs e)
        {
            if (smsDialog != null)
            {
                smsDialog.Closed -= new EventHandler(smsDialog_Closed);
                smsDialog = null;
            }
        }

        /// <summary>
        /// Single-instance modeless log window, reached through the ##LOG key sequence in every
        /// provider list.
        /// </summary>
        public static void OpenLogWindow()
        {
            if (logWindow == null)
            {
                logWindow = new LogWindow();
                logWindow.Closed += new EventHandler(logWindow_Closed);
                logWindow.Show();
                logWindow.Activate();
                logWindow.Focus();
            }
            else
            {
                if (logWindow.WindowState == WindowState.Minimized)
                {
                    logWindow.WindowState = WindowState.Normal;
                }
                logWindow.Activate();
                logWindow.Focus();
            }
        }

        static void logWindow_Closed(object sender, EventArgs e)
        {
            if (logWindow != null)
            {
                logWindow.Closed -= new EventHandler(logWindow_Closed);
                logWindow = null;
            }
        }

        /// <summary>
        /// Guards OpenRightPopUp against re-entry while it is running.
        /// </summary>
        static volatile bool _rightPopUpActive = false;
        /// <summary>
        /// Closes both popups, then builds or restores the main window of the stored type and
        /// closes the other type. A usage session starts only when a window is newly created; a
        /// failed creation is logged rather than thrown.
        /// </summary>
        public static void OpenMainWindow()
        {
            Global.Log.TraceIn();
            if (!_mainWindowActive)
            {
                _mainWindowActive = true;

                if (leftPopUp != null)
                {
                    leftPopUp.IsOpen = false;
                }

                if (rightPopUp != null)
                {
                    rightPopUp.IsOpen = false;
                }

                try
                {
                    // Reading user settings can throw ConfigurationErrorsException when the user
                    // config file is corrupt; the catch below handles that.
                    if (Properties.General.Default.MainWindowType == WindowType.Large)
                    {
                        if (compactWindow != null)
                        {
                            // Closing the other type raises its Closed handler, which ends that
                            // window's usage session and clears its field before the new window
                            // starts its own.
                            compactWindow.Close();
                        }
                        if (largeWindow == null)
                        {
                            try
                            {
                                largeWindow = new LargeWindow();
                                largeWindow.Closed += new EventHandler(largeWindow_Closed);
                                largeWindow.Show();
                                largeWindow.Activate();
                                StartAppUsageSession();
                            }
                            catch (Exception ex)
                            {
                                Global.Log.Error("Unable to instantiate main dash board: " + ex.Message);
                            }
                        }
                        else
                        {
                            if (largeWindow.WindowState == WindowState.Minimized)
                            {
                                largeWindow.WindowState = WindowState.Normal;
                            }
                            // Setting Topmost true and then false lifts the window above others
                            // but leaves it a normal, non-topmost window afterwards.
                            largeWindow.Activate();
                            largeWindow.Topmost = true; // important
                            largeWindow.Topmost = false; // important
                            largeWindow.Focus(); 
                        }
                        // Only the large window branch rebuilds the jump list.
                        JumpListManager.BuildJumpList();
                    }
                    else if (Properties.General.Default.MainWindowType == WindowType.Compact)
                    {
                        if (largeWindow != null)
                        {
                            largeWindow.Close();
                        }
                        if (compactWindow == null)
                        {
                            try
                            {
                                compactWindow = new CompactWindow();
                                compactWindow.Closed += new EventHandler(compactWindow_Closed);
                                compactWindow.Show();
                                compactWindow.Activate();
                                StartAppUsageSession();

                            }
                            catch (Exception ex)
                            {
                                Global.Log.Error("Unable to instantiate main dash board: " + ex.Message);
                            }
                        }
                        else
                        {
                            if (compactWindow.WindowState == WindowState.Minimized)
                            {
                                compactWindow.WindowState = WindowState.Normal;
                            }
                            compactWindow.Activate();
                            compactWindow.Topmost = true; // important
                            compactWindow.Topmost = false; // important
                            compactWindow.Focus(); 
                        }
                    }
                }
                catch (ConfigurationErrorsException ex)
                {
                    //This is needed because we do not have sufficient rights to modify the user settings path to the ProgramData folder
                    //when we use the  "Run As"
                    var filename = ((ConfigurationErrorsException)ex.InnerException).Filename;
                    // The corrupt file is kept beside the original with an .OLD suffix; any
                    // existing backup is deleted first because File.Move fails when the target
                    // exists.
                    var backupfile = filename + ".OLD";
                    try
                    {
                        //Just a safety measure, delete the backup if it already exists.
                        if (File.Exists(backupfile))
                        {
                            File.Delete(backupfile);
                        }
                        File.Move(filename, backupfile);
                        File.Delete(filename);
                    }
                    catch 
                    {
                    }
                    // File errors are swallowed above so the user still sees the message and the
                    // process still ends; Kill means the guard reset below is never reached on
                    // this path.
                    Properties.Settings.Default.Reload();
                    MessageBox.Show(Strings.ErrorMessageUserSettingCorrupted, Strings.ApplicationName);
                    //Crash the process
                    Process.GetCurrentProcess().Kill() ;

                }

                // Reset on every path that returns normally, including creation failures that were
                // logged.
                _mainWindowActive = false;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Persists the choice before reopening, because OpenMainWindow reads the type from
        /// settings, not from a parameter.
        /// </summary>
        static void SelectLargeWindowType()
        {
            Properties.General.Default.MainWindowType = WindowType.Large;
            Properties.General.Default.Save();
            OpenMainWindow();
        }
        static void SelectCompactWindowType()
        {
            Properties.General.Default.MainWindowType = WindowType.Compact;
            Properties.General.Default.Save();
            OpenMainWindow();
        }

        /// <summary>
        /// Any value other than Visible, including Collapsed, turns speaking on; only Visible turns
        /// it to Hidden.
        /// </summary>
        static void ToggleSpeak()
        {
            if (Messages.Instance.IsSpeakSupportedVisibility == Visibility.Visible)
            {
                Messages.Instance.IsSpeakSupportedVisibility = Visibility.Hidden;
            }
            else
            {
                Messages.Instance.IsSpeakSupportedVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Saved at once, so the toggle survives a restart.
        /// </summary>
        static void ToggleGlobe()
        {
            Properties.General.Default.NormalGlobe = !Properties.General.Default.NormalGlobe;
            Properties.General.Default.Save();
        }

        /// <summary>
        /// Returns the field that matches the stored type, not whichever window is open: with the
        /// setting on Compact and only the large window open, this gives null.
        /// </summary>
        static Window mainWindow
        {
            get
            {
                Window result = null;
                if (Properties.General.Default.MainWindowType == WindowType.Compact)
                {
                    result = compactWindow;
                }
                else
                {
                    result = largeWindow;
                }
                return result;
            }
        }

        /// <summary>
        /// Ends the usage session and reads TrayWindow.Instance, so the tray window exists once the
        /// dashboard is gone.
        /// </summary>
        static void largeWindow_Closed(object sender, EventArgs e)
        {
            if (largeWindow != null)
            {
                EndAppUsageSession();
                largeWindow.Closed -= new EventHandler(largeWindow_Closed);
                largeWindow = null;
                var temp = TrayWindow.Instance; // to make sure tray window is created
            }
        }

        static void compactWindow_Closed(object sender, EventArgs e)
        {
            if (compactWindow != null)
            {
                EndAppUsageSession();
                compactWindow.Closed -= new EventHandler(compactWindow_Closed);
                compactWindow = null;
                var temp = TrayWindow.Instance; // to make sure tray window is created
            }
        }

        /// <summary>
        /// Follows only the first owned window at each level: if the main window owns dialog A and
        /// A owns dialog B, the result is B. A null window gives null.
        /// </summary>
        public static Window GetTopmostWindow(Window window)
        {
            Window result = null;
            if (window != null)
            {
                var ownedWindows = window.OwnedWindows;
                if (ownedWindows.Count > 0)
                {
                    result = GetTopmostWindow(ownedWindows[0]);
                }
                else
                {
                    result = window;
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the main window when none of the stored type exists; the result can still be null
        /// if creation failed or if OpenMainWindow was already running and returned early.
        /// </summary>
        public static Window GetOwner()
        {
            Window result = null;
            if (mainWindow == null)
            {
                OpenMainWindow();
            }
            result = GetTopmostWindow(mainWindow);
            return result;
        }

        /// <summary>
        /// While the PIN dialog is modal, further PIN prompts are dropped.
        /// </summary>
        static void EnterPin()
        {
            if (!enterPinDialogActive)
            {
                enterPinDialogActive = true;
                var result = new EnterPinDialog()
                {
                    Owner = GetOwner()
                }.ShowDialog();
                enterPinDialogActive = false;
            }
        }

        /// <summary>
        /// Unlike EnterPin, there is no guard here, so repeated prompts can stack PUK dialogs.
        /// </summary>
        static void EnterPuk()
        {
            var result = new EnterPukDialog()
            {
                Owner = GetOwner()
            }.ShowDialog();
        }

        static void EnterConnectUsernamePassword()
        {
            var result = new ConnectDialog()
            {
                Owner = GetOwner()
            }.ShowDialog();
        }

        /// <summary>
        /// Shows the activation dialog modally over the current owner; its result is not used.
        /// </summary>
        public static void Activate()
        {
            bool result = true;
            if (result)
            {
                var temp = new ActivationDialog()
                {
                    Owner = GetOwner()
                }.ShowDialog();
            }
        }

        /// <summary>
        /// Picks the provider dialog by technology and returns its result, with null treated as
        /// false; any other technology returns false without showing anything.
        /// </summary>
        public static bool ChangeProviderSettings(Window owner)
        {
            bool result = false;
            var device = Wwan.Instance;
            if (device.Technology == Wwan.TechnologyType.Cdma)
            {
                result = (new CdmaChangeProviderDialog()
                    {
                        Owner = GetOwner()
                    }.ShowDialog() ?? false);
            }
            else if (device.Technology == Wwan.TechnologyType.Gsm)
            {
                result = (new GsmChangeProviderDialog()
                    {
                        Owner = GetOwner()
                    }.ShowDialog() ?? false);
            }
            return result;
        }

        /// <summary>
        /// GSM only, one dialog at a time: a call made while a dialog is still referenced returns
        /// false, and the Closed handler clears the field.
        /// </summary>
        private static bool ChangeProfile()
        {
            bool result = false;
            if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
            {
                if (_changeProfileDialog == null)
                {
                    _changeProfileDialog = new ChangeProfileDialog()
                    {
                        Owner = GetOwner()
                    };

                    _changeProfileDialog.Closed += new System.EventHandler(ChangeProfileDialogClosed);

                    result = (_changeProfileDialog.ShowDialog() ?? false);
                }
            }

            return result;
        }

        static void ChangeProfileDialogClosed(object sender, EventArgs e)
        {
            if (_changeProfileDialog != null)
            {
                _changeProfileDialog.Closed -= new System.EventHandler(ChangeProfileDialogClosed);
                _changeProfileDialog = null;
            }
        }
		
        /// <summary>
        /// Starts the utility elevated through the shell, then looks for a running process with
        /// _processName that has a main window and brings it to the front. A process that has no
        /// window yet is not focused.
        /// </summary>
        private static void LaunchWiGigUtility()
        {
            try
            {
                string WiGigUtilityPath = WiGigHelper.GetWiGigUtilityPath();
                if (!string.IsNullOrEmpty(WiGigUtilityPath))
                {
                    var processes = new Process();
                    var startInfo = new ProcessStartInfo();
                    startInfo.FileName = WiGigUtilityPath;
                    startInfo.WindowStyle = ProcessWindowStyle.Normal;
                    startInfo.UseShellExecute = true;
                    processes.StartInfo = startInfo;
                    // The runas verb needs UseShellExecute, set above; if elevation is declined,
                    // Process.Start throws and the catch below logs it.
                    processes.StartInfo.Verb = "runas";
                    bool successful = processes.Start();
                    if (successful)
                    {
                        foreach (var item in Process.GetProcesses())
                        {
                            if (_processName == item.ProcessName)
                            {
                                if (item.MainWindowHandle != IntPtr.Zero)
                                {
                                    SetForegroundWindow(item.MainWindowHandle);
                                    SetFocus(new HandleRef(null, item.MainWindowHandle));
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Global.Log.Verbose("WiGig CU File Doesn't exists");
                }
            }
            catch (Exception e)
            {
                Global.Log.Verbose(e.Message);
            }
        }
        /// <summary>
        /// Native calls that bring the utility's window to the foreground and give it keyboard
        /// focus.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr SetFocus(HandleRef hWnd);

        /// <summary>
        /// GSM only; the flag keeps prompts that repeat while the dialog is modal from opening a
        /// second one, and any other technology returns false.
        /// </summary>
        public static bool SelectProfile()
        {
            bool result = false;
            if (!selectProfileDialogActive)
            {
                selectProfileDialogActive = true;
                if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
                {
                    result = (new Dialogs.SelectProfileDialog()
                    {
                        Owner = GetOwner()
                    }.ShowDialog() ?? false);
                }
                selectProfileDialogActive = false;
            }
            return result;
        }
        /// <summary>
        /// The dialog is built but never shown, only to fetch its view model resource; the first
        /// profile is then selected and applied. A missing resource or an empty list does nothing.
        /// </summary>
        public static void SelectDefaultProfile()
        {
            var temp = new Dialogs.SelectProfileDialog();
            var viewModel = (IXVEVO.Mobile.Devices.ViewModel.ChangeProfileViewModel)temp.TryFindResource("changeProfileViewModel");
            if (viewModel != null && viewModel.ProfileList.Count > 0)
            {
                viewModel.ProfileSelection = 0;
                viewModel.Select();
            }
        }
        /// <summary>
        /// GSM only; the edited profile is applied to the device only when the dialog returns true
        /// and produced a profile.
        /// </summary>
        public static bool CustomizeProfile()
        {
            bool result = false;
            if (Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
            {
                var temp = new Dialogs.CustomizeGsmConnectionSettingsDialog(false)
                {
                    Owner = GetOwner()
                };
                result = (temp.ShowDialog() ?? false);
                if (result && temp.ProviderProfile != null)
                {
                    Wwan.Instance.ChangeProfile(temp.ProviderProfile);
                }
            }
            return result;
        }

        /// <summary>
        /// Guarded like the other modal prompts; only one DataPassProviderId value leads to a
        /// registration dialog, and every other provider shows nothing.
        /// </summary>
        public static void RegisterGsmDataPass()
        {
            if (!dataPassGsmRegistrationDialogActive)
            {
                dataPassGsmRegistrationDialogActive = true;

                var dataPassProvider = Wwan.Instance.DataPassProviderId;

                if (dataPassProvider == IXVEVO.Mobile.Account.DataPassProviderId.Cubic)
                {
                    new Dialogs.DataPassCubicRegistrationDialog()
                    {
                        Owner = GetOwner()
                    }.ShowDialog();
                }

                dataPassGsmRegistrationDialogActive = false;
            }
        }

        /// <summary>
        /// Returns true only for Yes; the checkbox choice is stored either way.
        /// </summary>
        static bool DeleteConversationConfirmation(Window owner, string displayName)
        {
            bool result = false;

            bool? dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteConversationConfirmation;
            
            if (MessageNotification.ShowEx(
               owner,
                Strings.SmsConversationDeleteConfirmationSubtitle,
                String.Format(Strings.SmsConversationDeleteConfirmationText, displayName),
                MessageBoxImage.Warning,
                MessageBoxButton.YesNo,
                ref dontShowAgain))
            {
                result = true;
            }

            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteConversationConfirmation = dontShowAgain ?? false;

            return result;
        }

        /// <summary>
        /// The display name fills both subtitle and text; the result decides whether unsent
        /// messages are deleted too.
        /// </summary>
        static bool DeleteUnsentConversationConfirmation(Window owner, string displayName)
        {
            bool result = false;

            bool? dontShowAgain = IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteUnsentConversationConfirmation;
            if (MessageNotification.ShowEx(
                owner,
                string.Format(Strings.SmsConversationDeleteUnsentConfirmationSubtitle, displayName),
                String.Format(Strings.SmsConversationDeleteUnsentConfirmationText, (displayName)),
                MessageBoxImage.Warning,
                MessageBoxButton.YesNo,
                ref dontShowAgain))
            {
                result = true;
            }

            IXVEVO.Mobile.Global.obranoPolicies.PreferencesWarningMessagesDoNotShowDeleteUnsentConversationConfirmation = dontShowAgain ?? false;

            return result;
        }

        /// <summary>
        /// Nothing happens for a conversation with a null or empty display name. With UnsentCount 2
        /// and No on the second prompt, DeleteConversation(false) is called, so the second answer
        /// changes only the force flag, not whether deletion happens.
        /// </summary>
        public static void DeleteConversation(Window owner, ConversationViewModel conversationViewModel)
        {
            string displayName = conversationViewModel.DisplayName;
            if (!string.IsNullOrEmpty(displayName))
            {
                if (DeleteConversationConfirmation(owner, displayName))
                {
                    bool force = false;
                    if (conversationViewModel.UnsentCount > 0)
                    {
                        force = DeleteUnsentConversationConfirmation(owner, displayName);
                    }
                    conversationViewModel.DeleteConversation(force);
                }
            }
        }

        /// <summary>
        /// Single-instance web window owned by the current owner; with no dashboard URL the request
        /// is only logged.
        /// </summary>
        static void LaunchAccountWebDashboard()
        {
            if (_accountWebDashboardWindow == null)
            {
                if (Wwan.Instance.AccountWebDashboardUrl != null)
                {
                    _accountWebDashboardWindow = new Dialogs.WebBrowserWindow();
                    _accountWebDashboardWindow.Closed += new EventHandler(AccountWebDashboardWindow_Closed);
                    _accountWebDashboardWindow.Owner = GetOwner();
                    _accountWebDashboardWindow.WebUrl = Wwan.Instance.AccountWebDashboardUrl;
                    _accountWebDashboardWindow.Show();
                    _accountWebDashboardWindow.Activate();
                    _accountWebDashboardWindow.Focus();
                }
                else
                {
                    Global.Log.Error("Cannot show Web Dashboard - AccountWebDashboardUrl is null");
                }
            }
            else
            {
                if (_accountWebDashboardWindow.WindowState == WindowState.Minimized)
                {
                    _accountWebDashboardWindow.WindowState = WindowState.Normal;
                }
                _accountWebDashboardWindow.Activate();
                _accountWebDashboardWindow.Focus();
            }
        }

        static void AccountWebDashboardWindow_Closed(object sender, EventArgs e)
        {
            if (_accountWebDashboardWindow != null)
            {
                _accountWebDashboardWindow.Closed -= new EventHandler(AccountWebDashboardWindow_Closed);
                _accountWebDashboardWindow = null;
            }
        }

        /// <summary>
        /// DebugWindow.Instance tracks an open debug window; if one exists it is raised with the
        /// same Topmost toggle used for the main windows.
        /// </summary>
        static void ShowDebugDialog()
        {
            if (DebugWindow.Instance == null)
            {
                var debugWin = new DebugWindow();
                try
                {
                    debugWin.Show();
                }
                catch (Exception ex)
                {
                    // The rethrown exception carries only the original message, not its type or
                    // inner exception.
                    throw new Exception(ex.Message);
                }
            }
            else
            {
                DebugWindow.Instance.Activate();
                DebugWindow.Instance.Topmost = true;
                DebugWindow.Instance.Topmost = false;
                DebugWindow.Instance.Focus();
            }
        }

        /// <summary>
        /// A new modeless RTN dialog is created on every call, owned by the current owner.
        /// </summary>
        static void ShowRtnDialog()
        {
            Global.Log.TraceIn();
            var rtnDialog = new RTNDialog();
            rtnDialog.Owner = WindowManager.GetOwner();
            try
            {
                rtnDialog.Show();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// A new PRL dialog on every call, with no owner.
        /// </summary>
        static void ShowPRLDialog()
        {
            PRLDialog PRLDialog = new PRLDialog();
            try
            {
                PRLDialog.Show();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        static void ShowDataDialog()
        {
            var dataDialog = new DataDialog();
            try
            {
                dataDialog.Show();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same dialog as ##DATA, but SkipMslCheck is set before it is shown.
        /// </summary>
        static void ShowAtadDialog()
        {
            var dataDialog = new DataDialog();
            try
            {
                dataDialog.SkipMslCheck = true;
                dataDialog.Show();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// A new diagnostics window on every call, with logs included.
        /// </summary>
        static void ShowDiagnosticsWindow()
        {
            var diagnostics = new DiagnosticsWindow();
            diagnostics.AddLogs = true;
            diagnostics.Show();
        }
        static void ShowImsiDialog()
        {
            var ImsiDialog = new ImsiDialog();
            ImsiDialog.Show();
        }

        /// <summary>
        /// Only one left popup exists at a time; opening it closes the right popup, and a call
        /// while it exists does nothing.
        /// </summary>
        static LeftPopUp leftPopUp = null;
        public static void OpenLeftPopUp()
        {
            if (rightPopUp != null)
            {
                rightPopUp.IsOpen = false;
            }

            if (leftPopUp == null)
            {
                leftPopUp = new LeftPopUp();
                leftPopUp.Closed += new EventHandler(leftPopUp_Closed);
                leftPopUp.MouseLeave += new MouseEventHandler(leftPopUp_MouseLeave);
                leftPopUp.IsOpen = true;
            }
        }

        /// <summary>
        /// Closes the popup and detaches itself, so it runs at most once per popup instance.
        /// </summary>
        static void leftPopUp_MouseLeave(object sender, MouseEventArgs e)
        {
            leftPopUp.IsOpen = false;
            leftPopUp.MouseLeave -= new MouseEventHandler(leftPopUp_MouseLeave);
        }
        /// <summary>
        /// Clearing the field lets the next OpenLeftPopUp build a new popup.
        /// </summary>
        static void leftPopUp_Closed(object sender, EventArgs e)
        {
            if (leftPopUp != null)
            {
                leftPopUp.Closed -= new EventHandler(leftPopUp_Closed);
                leftPopUp = null;
            }
        }

        static RightPopUp rightPopUp = null;
        /// <summary>
        /// Mirror of OpenLeftPopUp, with a guard flag around the body.
        /// </summary>
        public static void OpenRightPopUp()
        {
            Global.Log.TraceIn();
            if (!_rightPopUpActive)
            {
                _rightPopUpActive = true;


                if (leftPopUp != null)
                {
                    leftPopUp.IsOpen = false;
                }

                if (rightPopUp == null)
                {
                    rightPopUp = new RightPopUp();
                    rightPopUp.Closed += new EventHandler(rightPopUp_Closed);
                    rightPopUp.MouseLeave += new MouseEventHandler(rightPopUp_MouseLeave);
                    rightPopUp.IsOpen = true;
                }
                _rightPopUpActive = false;
            }
            Global.Log.TraceOut();
        }

        /// <summary>
        /// Closes the popup and detaches itself, so it runs once per popup instance.
        /// </summary>
        static void rightPopUp_MouseLeave(object sender, MouseEventArgs e)
        {
            rightPopUp.IsOpen = false;
            rightPopUp.MouseLeave -= new MouseEventHandler(rightPopUp_MouseLeave);
        }

        /// <summary>
        /// Clearing the field lets the next OpenRightPopUp build a new popup.
        /// </summary>
        static void rightPopUp_Closed(object sender, EventArgs e)
        {
            if (rightPopUp != null)
            {
                rightPopUp.Closed -= new EventHandler(rightPopUp_Closed);
                rightPopUp = null;
                Window cmw = WindowManager.mainWindow;
            }
        }

        static UsageHistory usageHistoryWindow = null;
        /// <summary>
        /// Single-instance window owned by the current owner; a creation failure is logged, and an
        /// existing window is restored and activated.
        /// </summary>
        public static void OpenUsageHistoryWindow()
        {
            if (usageHistoryWindow == null)
            {
                try
                {
                    usageHistoryWindow = new UsageHistory();
                    usageHistoryWindow.Owner = WindowManager.GetOwner();
                    usageHistoryWindow.Closed += new EventHandler(usageHistoryWindow_Closed);
                    usageHistoryWindow.Show();
                    usageHistoryWindow.Activate();
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Unable to instantiate Usage History window: " + ex.Message);
                }
            }
            else
            {
                if (usageHistoryWindow.WindowState == WindowState.Minimized)
                {
                    usageHistoryWindow.WindowState = WindowState.Normal;
                }

                usageHistoryWindow.Focus();
                usageHistoryWindow.Activate();
            }
        }
        /// <summary>
        /// Besides clearing the field, sets HelpProvider.HelpTopic back to a fixed value.
        /// </summary>
        static void usageHistoryWindow_Closed(object sender, EventArgs e)
        {
            if (usageHistoryWindow != null)
            {
                usageHistoryWindow.Closed -= new EventHandler(usageHistoryWindow_Closed);
                usageHistoryWindow = null;
                HelpProvider.HelpTopic = "210";
            }
        }

        static AddressBookDialog addressBookDialog = null;
        /// <summary>
        /// Same single-instance pattern as the usage history window, for the address book.
        /// </summary>
        public static void OpenAddressBookDialog()
        {
            if (addressBookDialog == null)
            {
                try
                {
                    addressBookDialog = new AddressBookDialog();
                    addressBookDialog.Owner = WindowManager.GetOwner();
                    addressBookDialog.Closed += new EventHandler(addressBookDialog_Closed);
                    addressBookDialog.Show();
                    addressBookDialog.Activate();
                }
                catch (Exception ex)
                {
                    Global.Log.Error("Unable to instantiate Usage History window: " + ex.Message);
                }
            }
            else
            {
                if (addressBookDialog.WindowState == WindowState.Minimized)
                {
                    addressBookDialog.WindowState = WindowState.Normal;
                }

                addressBookDialog.Focus();
                addressBookDialog.Activate();
            }
        }

        static void addressBookDialog_Closed(object sender, EventArgs e)
        {
            if (addressBookDialog != null)
            {
                addressBookDialog.Closed -= new EventHandler(addressBookDialog_Closed);
                addressBookDialog = null;
            }
        }
        public static int SmallDevicePanelHeight = 42;
        public static int LargeDevicePanelHeight = 73;
        public static int MainWindowMinimumHeight = 524;
       
        /// <summary>
        /// This method was created to avoid duplicate code and make sure all the processes related to 
        /// ending an app usage session are in one place.
        /// </summary>
        public static void EndAppUsageSession()
        {
            // A report is sent only when both the policy and the collection flag allow it;
            // InitProperties runs after sending, so the next session starts with fresh attributes.
            if (IXVEVO.Mobile.Policies.GeneralPolicies.Instance.AllowAppUsageCollection.Equals(true))
            {
                if (OBRANOAppUsage.OBRANO_IsCollectionAllowed)
                {
                    var rep = Global.AppUsage.SendSessionReport();
                    Global.Log.Information("SendAppUsageReport status : " + rep);
                    Global.AppUsage.InitProperties();
                }
                else
                {
                    Global.Log.Information("Either HPSF is not installed or not opt in");
                }
            }
            else
            {
                Global.Log.Information("AllowAppUsageCollection policy is false");
            }
        }

        /// <summary>
        /// This method checks whether the WWAN device is activated
        /// </summary>
        static void CheckWwanActivationForAppUsage()
        {
            // ReadyToConnect and ConnectedWithInternet both count as activated;
            // DeviceNotReadyToConnect marks not activated, and every other state leaves the
            // attributes as they were.
            if (Wwan.Instance.IsPresent)
            {
                switch (Wwan.Instance.State)
                {
                    //if device is activated
                    case DeviceState.ReadyToConnect:
                    case DeviceState.ConnectedWithInternet:
                        Global.AppUsage.WwanActivation = OBRANOAppUsage.AttributeValues.OBRANO_INFRA_DEVICE_WWAN_ACTIVATION_2_401;
                        break;
                    //if device is not activated
                    case DeviceState.DeviceNotReadyToConnect:
                        Global.AppUsage.NotActivated = true;
                        break;
                }
            }
        }
        /// <summary>
        /// This method was created to avoid duplicate code and make sure all the processes related to 
        /// starting an app usage session are in one place.
        /// </summary>
        public static void StartAppUsageSession()
        {
            //this part should go here to make sure whenever we open the dashboard 
            //we monitor the activation state
            if (OBRANOAppUsage.OBRANO_IsCollectionAllowed)
            {
                // Only the activation state is recorded when a session starts; nothing is sent
                // until EndAppUsageSession.
                CheckWwanActivationForAppUsage();
            }
        }

        /// <summary>
        /// This method handles driver update
        /// </summary>
        static void HandleUpdateDriver()
        {
            // The message names the module and the minimum driver version; whether it offers a
            // download depends on whether the driver location answers an internet check.
            string PromptString = string.Format(Strings.DriverNotSupported,
                Wwan.Instance.ModuleName,
                WwanHelper.GetWwanDeviceDriverMinVersion(Wwan.Instance.Module));
            if (WinInetHelper.IsInternetAvailable(WwanHelper.GetDeviceDriverLocation(Wwan.Instance.Module)))
            {
                if (MessageNotification.ShowEx(GetOwner(),
                    Strings.DriverDownloadSubtitle,
                    PromptString + "\n\n" + Strings.DriverInstallerHyperLinkText,
                    MessageBoxImage.Error,
                    MessageBoxButton.YesNo))
                {
                    // A Yes opens the driver location through the shell, so the system's handler
                    // for that URI takes over.
                    Uri uriToAdobeReaderFTP = new Uri(WwanHelper.GetDeviceDriverLocation(Wwan.Instance.Module));
                    Process.Start(new ProcessStartInfo(uriToAdobeReaderFTP.AbsoluteUri));

                }
            }
            else
            {
                MessageNotification.ShowEx(GetOwner(),
                    Strings.DriverDownloadSubtitle,
                    PromptString + "\n\n" + Strings.DriverInstallerNoConnectText,
                    MessageBoxImage.Error,
                    MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// Single-instance popup; the owner window is disabled while it is open and enabled again
        /// by WlanNetworkPopUp_Closed.
        /// </summary>
        static WlanNetworkPopup _wlanNetworkPopUp = null;
        public static void OpenWlanNetworkPopUp()
        {
            if (_wlanNetworkPopUp == null)
            {
                var dashboardWindow = GetOwner();
                if (dashboardWindow != null)
                {
                    dashboardWindow.IsEnabled = false;
                }
                _wlanNetworkPopUp = new WlanNetworkPopup();
                _wlanNetworkPopUp.Closed += new EventHandler(WlanNetworkPopUp_Closed);
                _wlanNetworkPopUp.IsOpen = true;
            }
        }

        /// <summary>
        /// Connects to the selected network before clearing the field and re-enabling the owner;
        /// closing without a selection only restores the owner.
        /// </summary>
        static void WlanNetworkPopUp_Closed(object sender, EventArgs e)
        {
            if (_wlanNetworkPopUp != null)
            {
                _wlanNetworkPopUp.Closed -= new EventHandler(WlanNetworkPopUp_Closed);
                if (_wlanNetworkPopUp.SelectedNetwork != null)
                {
                    ConnectWlanNetwork(_wlanNetworkPopUp.SelectedNetwork);
                }
                _wlanNetworkPopUp = null;
                var dashboardWindow = GetOwner();
                if (dashboardWindow != null)
                {
                    dashboardWindow.IsEnabled = true;
                }

            }
        }
        /// <summary>
        /// A network with a saved profile connects by profile; without one, an RSNA network opens
        /// the system UI and any other network asks for a password. The usage attribute is set in
        /// every case.
        /// </summary>
        static void ConnectWlanNetwork(IXVEVO.Mobile.Devices.WlanNetworkInformation selectedNetwork)
        {
            if (!string.IsNullOrEmpty(selectedNetwork.ProfileName))
            {
                Wlan.Instance.Connect(Wlan.ConnectionMode.Profile, selectedNetwork.Type, selectedNetwork.ProfileName);
            }
            else
            {
                if (selectedNetwork.NetworkSecurityType == Wlan.SecurityType.Rsna)
                {
                    OpenVanUi();
                }
                else
                {
                    new Dialogs.WlanNetworkPassword(selectedNetwork)
                    {
                        Owner = GetOwner()
                    }.ShowDialog();
                }
            }
            Global.AppUsage.IsWifiOBRANOManaged = OBRANOAppUsage.AttributeValues.OBRANO_WIFI_MANAGED_2_2301;
        }

        /// <summary>
        /// Starts explorer from the SystemRoot folder with a shell namespace argument; if the file
        /// is missing nothing happens, and errors are only logged.
        /// </summary>
        static void OpenVanUi()
        {
            Global.Log.TraceIn();
            try
            {
                string processName = Environment.GetEnvironmentVariable("SystemRoot") + @"\explorer.exe";
                string arg = @"shell:::{21EC2020-3AEA-1069-A2DD-08002B30309D}\::{38a98528-6cbf-4ca9-8dc0-b1e1d10f7b1b}";

                if (File.Exists(processName))
                {
                    Process.Start(processName, arg);
                }
            }
            catch (Exception exception)
            {
                Global.Log.Error(exception.Message);
            }
            Global.Log.TraceOut();
        }
    }
}
