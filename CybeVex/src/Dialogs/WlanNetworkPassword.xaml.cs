namespace CybeVex.Dialogs
{
using System.Windows;
using System.ComponentModel;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Diagnostics;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;
using DeviceState = IXVEVO.Mobile.Devices.DeviceState;
using Visibility = System.Windows.Visibility;
using MessageNotification = CybeVex.MessageNotification;

/// <summary>
/// Interaction logic for WlanNetworkPassword.xaml
/// </summary>
public partial class WlanNetworkPassword
{
    /// <summary>
    /// Internal property indicating the overall method is still in progress
    /// </summary>
    private bool _isConnectInProgress;
    /// <summary>
    /// ProfileName set on this object is what CancelConnection later deletes.
    /// </summary>
    private WlanNetworkInformation _selectedNetwork;

    public WlanNetworkPassword(WlanNetworkInformation selectedNetwork)
    {
        InitializeComponent();
        _selectedNetwork = selectedNetwork;
        imageWarningIcon.Source = ResourceHelper.GetImage(MessageBoxImage.Warning);
        
        // The Connect automatically checkbox is not be displayed in adhoc mode
        if (_selectedNetwork.Type == Wlan.Dot11BssType.Adhoc)
        {
            // Ad hoc hides the checkbox. It is not checked in XAML, so an open ad hoc network
            // saves a profile only on XP.
            checkBoxConnectAutomatically.Visibility = Visibility.Collapsed;
        }
        
        // Update the state of the dialog
        UpdateProperties();
    }
    
    /// <summary>
    /// Event handler for the checkBoxHideCharacters. Copies the password from 
    /// the textbox to the passwordbox, if the checkbox is checked and vice versa.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void checkBoxHideCharacters_Click(object sender, RoutedEventArgs e)
    {
        // Copies the text so the box that becomes visible holds what was typed in the other one.
        if (checkBoxHideCharacters.IsChecked == true)
        {
            passwordBoxPassword.Password = textBoxPassword.Text;
        }
        else
        {
            textBoxPassword.Text = passwordBoxPassword.Password;
        }
    }

    /// <summary>
    /// Event handler for the ok button. If an open WiFi is selected, the click
    /// event will connect to that WiFi, if it is an secure one and the password 
    /// entered is valid, it will connect to that wifi, if the password entered
    /// is not valid the same dialog is opened again or the calling dialog will 
    /// eventually close.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void buttonOk_Click(object sender, RoutedEventArgs e)
    {
        if (_selectedNetwork.NetworkSecurityType == Wlan.SecurityType.None)
        {
            // Open network: a profile is stored on XP always, and elsewhere only with
            // auto-connect. Otherwise the connection is temporary by SSID and no profile is
            // stored.
            if (OSInfo.IsWinXP() || checkBoxConnectAutomatically.IsChecked == true)
            {
                var profile = Wlan.Instance.GenerateProfileStringForNetwork
                        (_selectedNetwork, string.Empty, checkBoxConnectAutomatically.IsChecked.Value);
                if (Wlan.Instance.SetProfile(WlanProfileFlags.NoFlags, profile, true))
                {
                    // ProfileName is set only after SetProfile succeeds, so Cancel deletes only a
                    // profile this dialog stored.
                    _selectedNetwork.ProfileName = _selectedNetwork.NetworkSsid;

                    // In WinXP Ad-Hoc case, we need to add a -adhoc on the end of the profile name, or Z-Manager will complain that 
                    // it wasn't him who added the profile.
                    if (OSInfo.IsWinXP() && _selectedNetwork.Type == Wlan.Dot11BssType.Adhoc)
                    {
                        _selectedNetwork.ProfileName += "-adhoc";
                    }

                    Wlan.Instance.Connect(Wlan.ConnectionMode.Profile,
                                          _selectedNetwork.Type,
                                          _selectedNetwork.ProfileName);
                }
            }
            else
            {
                Wlan.Instance.Connect(Wlan.ConnectionMode.Temporary,
                                     _selectedNetwork.Type,
                                     _selectedNetwork.NetworkSsid);
            }
            // Marked as started even if SetProfile failed. The state events then decide success or
            // failure.
            SetConnectionStarted();
            return;
        }
        
        var password = textBoxPassword.Text;
        // The password is taken from whichever box is visible.
        if (checkBoxHideCharacters.IsChecked == true)
        {
            password = passwordBoxPassword.Password;
        }
        
        // Ad hoc outside XP: the profile XML is passed straight to Connect and nothing is stored,
        // so ProfileName stays as it was.
        if (_selectedNetwork.Type == Wlan.Dot11BssType.Adhoc && !OSInfo.IsWinXP())
        {
            var profile = Wlan.Instance.GenerateProfileStringForNetwork(_selectedNetwork, password, false);
            if (Wlan.Instance.Connect(Wlan.ConnectionMode.TemporaryWithSsid, _selectedNetwork.Type, profile))
            {
                SetConnectionStarted();
            }
            else
            {
                MessageNotification.Show(Strings.PasswordErrorMessage, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return;
        }

        // Secured networks otherwise store a profile with the password and then connect by profile
        // name.
        var profileWithPassword = Wlan.Instance.GenerateProfileStringForNetwork(_selectedNetwork, password, true);
        if (!Wlan.Instance.SetProfile(WlanProfileFlags.NoFlags, profileWithPassword, true))
        {
            MessageNotification.Show(Strings.PasswordErrorMessage, Strings.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        _selectedNetwork.ProfileName = _selectedNetwork.NetworkSsid;

        // In WinXP Ad-Hoc case, we need to add a -adhoc on the end of the profile name, or Z-Manager will complain that 
        // it wasn't him who added the profile.
        if (_selectedNetwork.Type == Wlan.Dot11BssType.Adhoc && OSInfo.IsWinXP())
        {
            _selectedNetwork.ProfileName += "-adhoc";
        }

        Wlan.Instance.Connect(Wlan.ConnectionMode.Profile,
                             _selectedNetwork.Type,
                             _selectedNetwork.ProfileName);
        
        SetConnectionStarted();
    }

    private void SetConnectionStarted()
    {
        // This flag makes Cancel disconnect, and makes an Error state show the failure message.
        _isConnectInProgress = true;
        gridPasswordControls.Visibility = Visibility.Collapsed;
        gridUnsecuredNetworkControls.Visibility = Visibility.Collapsed;
        labelSecurityKeyMessage.Visibility = Visibility.Visible;
        buttonOk.IsEnabled = false;
        labelSecurityKeyMessage.Content = string.Format(Strings.WlanConnectingMessage, _selectedNetwork.NetworkSsid);
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
        // The click event of the cancel button. Cancels the operation being attempted
        CancelConnection();
    }
    
    /// <summary>
    /// Convenience function for cancelling the connection attempt
    /// </summary>
    private void CancelConnection()
    {
        if (_isConnectInProgress)
        {
            Wlan.Instance.Disconnect();
        }

        // The profile is deleted only if a name is set, either stored by this dialog or already on
        // the network object.
        if (!string.IsNullOrEmpty(_selectedNetwork.ProfileName))
        {
            Wlan.Instance.DeleteProfile(_selectedNetwork.ProfileName);
        }

        // UiThreadTryInvoke lets state events reach this method from another thread. Setting
        // DialogResult closes the dialog.
        ProcessHelper.UiThreadTryInvoke(() => DialogResult = false);
    }

    //////////////////////////////////////////////////////////////////////////////
    //// Method to be called if the connection is suceeded and dialog can be closed
    //////////////////////////////////////////////////////////////////////////////
    private void CloseDialog()
    {
        ProcessHelper.UiThreadTryInvoke(() => DialogResult = true);
    }

    
    /// <summary>
    /// Event handler called when a WLAN connection attempted occurs on another
    /// utility (e.g. WZC) and this dialog must adjust accordingly to display
    /// new password connection controls or close out.
    /// </summary>
    private void WlanPropertyChangedEventHandler(object sender, PropertyChangedEventArgs arg)
    {
        // Only State changes affect the dialog.
        if (arg.PropertyName == "State")
        {
            UpdateProperties();
        }
    }

    /// <summary>
    /// Updates local properties to reflect the state of the network connection
    /// based on external events.  This information will determine whether or
    /// not password controls are revealed or if any status messages should 
    /// be displayed.
    /// </summary>
    private void UpdateProperties()
    {
        // Local "snapshot" of current variables (for optimal performance on updating controls)
        bool isConnectInProgress = _isConnectInProgress;
        // Was a successful connection made?
        bool closeDialog = false;
        // Was a connection failure made?
        bool cancelLogin = false;
        // Were the password controls visible? (i.e. was the previous attempt to connect a secured WiFi?)
        Visibility gridPasswordControlsVisible = gridPasswordControls.Visibility;
        // Were the open network controls visible? (i.e. was the previous attempt to connect an unsecured WiFi?)
        Visibility gridUnsecuredNetworkControlsVisible = gridUnsecuredNetworkControls.Visibility;
        // Was the status message visible? (i.e. was the previous attempt to connect?)
        Visibility labelSecurityKeyMessageVisible = Visibility.Visible;
        // The status message text currently shown
        string labelSecurityKeyMessageContent = labelSecurityKeyMessage.Content.ToString();
        // Determines whether or not the Ok button is enabled to decide if user can be invited to attempt another connection
        bool buttonOkEnabled = buttonOk.IsEnabled;


        // If the event was accounted for by the caller (i.e. we are aware of the connection attempt and our method call issued it)
        // then use that knowledge to react to the event

        switch (Wlan.Instance.State)
        {
            // Any Connected state closes the dialog with success, including a connection made by
            // another utility.
            case DeviceState.Connected:
                // Set the variables appropriately to indicate we completed our connection
                isConnectInProgress = false;
                closeDialog = true;
                break;
            // Error re-enables OK and shows the matching controls so the user can retry. The
            // failure text appears only if this dialog started the attempt.
            case DeviceState.Error:
                if (isConnectInProgress)
                {
                    string inputString = Strings.WlanConnectionFailedMessage;
                    labelSecurityKeyMessageContent = string.Format(inputString, _selectedNetwork.NetworkSsid);
                }
                if (_selectedNetwork.NetworkSecurityType == Wlan.SecurityType.None) // No Wifi Security
                {
                    gridUnsecuredNetworkControlsVisible = Visibility.Visible;
                    gridPasswordControlsVisible = Visibility.Collapsed;
                    if (!isConnectInProgress)
                    {
                        labelSecurityKeyMessageVisible = Visibility.Collapsed;
                    }
                }
                else
                {
                    gridUnsecuredNetworkControlsVisible = Visibility.Collapsed;
                    gridPasswordControlsVisible = Visibility.Visible;
                }
                isConnectInProgress = false;
                buttonOkEnabled = true;
                break;
            // These states cancel the attempt. States not listed leave the controls as they were.
            case DeviceState.Initializing:
            case DeviceState.Off:
            case DeviceState.UnsupportedNotPlugged:
            case DeviceState.SoftwareBlocked:
            case DeviceState.PoweredOff:
            case DeviceState.AcquiringAddressFailed:
            case DeviceState.AcquiringAddressRetrying:
                cancelLogin = true;
                break;
            // Connecting and disconnecting states occur as an attempt starts and leave the controls as they were.
            case DeviceState.Disconnecting:
            case DeviceState.InProgress:
                break;
        }
        
        buttonOk.IsEnabled = buttonOkEnabled;
        labelSecurityKeyMessage.Content = labelSecurityKeyMessageContent;
        _isConnectInProgress = isConnectInProgress;
        gridPasswordControls.Visibility = gridPasswordControlsVisible;
        gridUnsecuredNetworkControls.Visibility = gridUnsecuredNetworkControlsVisible;
        labelSecurityKeyMessage.Visibility = labelSecurityKeyMessageVisible;

        // Close the dialog box if the connection was successful
        if (closeDialog)
        {
            CloseDialog();
        }

        // Cancel the connection attempt and close the dialog if the device left a usable state
        if (cancelLogin)
        {
            // This also runs from the constructor, so a device already in one of these states
            // cancels straight away.
            CancelConnection();
        }
    }

    /// <summary>
    /// The handler is attached on Loaded and removed on Unloaded. Before Loaded, the state is seen
    /// only through the constructor's UpdateProperties.
    /// </summary>
    private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // Subscribe event handler to update form if wlan connects or connection attempted by another source (i.e. WZC)
        Wlan.Instance.PropertyChanged += WlanPropertyChangedEventHandler;
    }

    private void StyleWindow_Unloaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribe the event handler since we are closing 
        Wlan.Instance.PropertyChanged -= WlanPropertyChangedEventHandler;
    }
}
}
