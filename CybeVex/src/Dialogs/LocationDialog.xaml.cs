namespace CybeVex.Dialogs
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Documents;
  using System.Windows.Input;
  using Microsoft.Win32;
  using Enumerable = System.Linq.Enumerable;
  using IPAddress = System.Net.IPAddress;
  using Resource = IXVEVO.Mobile.Resource;

  using IXVEVO.Mobile.Locations;               // for Location, LocationManager, LocationTrigger, ProxySettings, VpnSettings
  using IXVEVO.Mobile.Helper;                  // for BrowserHelper, BrowserInfo
  using IXVEVO.Mobile.ProviderProfiles;        // for ProviderProfileManager, ProviderProfile
  using IXVEVO.Mobile.Resource.Properties;     // for resources
  using MessageNotification = CybeVex.MessageNotification;

  /// <summary>
  /// Provides UI dialog for modifying properties of a Location object.
  /// </summary>
  public partial class LocationDialog : hpUIFramework.StyleWindow
  {
    #region Fields
    /// <summary>
    /// If true, indicates the dialog has finished Loaded event processing.
    /// </summary>
    private bool _loaded;

    /// <summary>
    /// Specifies the current Location.
    /// </summary>
    private Location _location;

    /// <summary>
    /// True if network settings changed.
    /// </summary>
    private bool _networkSettingsChanged;

    /// <summary>
    /// True if VPN settings changed.
    /// </summary>
    private bool _vpnSettingsChanged;

    /// <summary>
    /// Specifies whether the location is new (was created and not selected via editor).
    /// </summary>
    private bool _isNewLocation;

    /// <summary>
    /// Specifies a new or modified set of proxy settings.
    /// </summary>
    private ProxySettings _proxySettings;

    /// <summary>
    /// Specifies a new or modified set of VPN settings.
    /// </summary>
    private VpnSettings _vpnSettings;

    /// <summary>
    /// Specifies the list of browsers recognized by the system.
    /// </summary>
    private List<BrowserInfo> _browserList;

    /// <summary>
    /// Specifies the list of printers recognized by the system.
    /// </summary>
    private List<string> _printerList;
    #endregion

    /// <summary>
    /// Initializes a new instance of the LocationDialog that allows editing the
    /// properties of a named Location object.
    /// </summary>
    /// <param name="location">
    /// Previously instantiated Location object.
    /// </param>
    /// <param name="isNewLocation">
    /// Specifies whether the location is new (was created and not selected via
    /// editor).
    /// </param>
    public LocationDialog(Location location, bool isNewLocation)
    {
      this._location = location;
      this._isNewLocation = isNewLocation;
      InitializeComponent();
    }

    #region Privates
    /// <summary>
    /// This function is called when certain controls are changed. It will enable/disable
    /// controls based on other control settings.
    /// </summary>
    private void Enable()
    {
      // Control events fire while the XAML loads and while Load fills the controls. They are
      // ignored until Window_Loaded finishes.
      if (this._loaded)
      {
        bool readOnly = this._location.IsReadOnly;
        this.textBoxName.IsEnabled = !readOnly;
        this.checkBoxDefaultBrowser.IsEnabled = !readOnly && this._browserList != null && this._browserList.Count > 0;
        this.comboBoxDefaultBrowser.IsEnabled = (!readOnly && ((bool)this.checkBoxDefaultBrowser.IsChecked));
        this.checkBoxDefaultPrinter.IsEnabled = !readOnly && this._printerList != null && this._printerList.Count > 0;
        this.comboBoxDefaultPrinter.IsEnabled = (!readOnly && ((bool)this.checkBoxDefaultPrinter.IsChecked));
        bool enableChildren = !readOnly && (bool)(this.checkBoxWallpaper.IsChecked);
        this.textBoxWallpaperFile.IsEnabled = this.comboBoxWallpaperStyle.IsEnabled = enableChildren;
        this.buttonBrowseWallpaper.IsEnabled = enableChildren;
        this.checkBoxWallpaper.IsEnabled = !readOnly;
        this.checkBoxNetworkSettings.IsEnabled = !readOnly;
        // These buttons stay enabled for read-only locations, because they open the child dialogs
        // in view mode.
        this.buttonNetworkSettings.IsEnabled = (bool)this.checkBoxNetworkSettings.IsChecked;
        this.checkBoxVpnSettings.IsEnabled = !readOnly;
        this.buttonVpnSettings.IsEnabled = (bool)this.checkBoxVpnSettings.IsChecked;
        this.checkBoxTriggerLanEnable.IsEnabled = !readOnly;
        bool enableTrigger = !readOnly && ((bool)this.checkBoxTriggerLanEnable.IsChecked);
        this.textBoxTriggerLanIpv4Octet0.IsEnabled = this.textBoxTriggerLanIpv4Octet1.IsEnabled = this.textBoxTriggerLanIpv4Octet2.IsEnabled = this.textBoxTriggerLanIpv4Octet3.IsEnabled =
            enableTrigger;
        this.textBoxTriggerLanIpv6Word0.IsEnabled = this.textBoxTriggerLanIpv6Word1.IsEnabled = this.textBoxTriggerLanIpv6Word2.IsEnabled = this.textBoxTriggerLanIpv6Word3.IsEnabled =
            enableTrigger;
        this.checkBoxTriggerWlanEnable.IsEnabled = !readOnly;
        this.textBoxTriggerWlanSsid.IsEnabled = !readOnly && ((bool)this.checkBoxTriggerWlanEnable.IsChecked);
        this.checkBoxTriggerWwanEnable.IsEnabled = !readOnly;
        this.comboBoxTriggerWwanProfile.IsEnabled = !readOnly && ((bool)this.checkBoxTriggerWwanEnable.IsChecked);
        this.comboBoxLanTriggerType.IsEnabled = this.stackPanelIpv4Address.IsEnabled = this.stackPanelIpv6Address.IsEnabled = (!readOnly && ((bool)this.checkBoxTriggerLanEnable.IsChecked));
        // Throws if no LAN type is selected. This relies on Load always selecting one of the
        // localized names.
        LocationTrigger.LanTypeSelection selection = LanTypeSelectionFromLocalizedString((string)this.comboBoxLanTriggerType.SelectedItem);

        this.stackPanelIpv4Address.Visibility = selection == LocationTrigger.LanTypeSelection.IPv4 ? Visibility.Visible : Visibility.Collapsed;
        this.stackPanelIpv6Address.Visibility = selection == LocationTrigger.LanTypeSelection.IPv6 ? Visibility.Visible : Visibility.Collapsed;
        this.buttonDefault.IsEnabled = !readOnly;
        // A new location can be saved without edits. An existing one needs at least one difference
        // from its stored values.
        this.buttonOk.IsEnabled = !readOnly &&
            (this._isNewLocation || HasChanged());
      }
    }

    /// <summary>
    /// Validate the controls on the dialog.
    /// </summary>
    /// <returns>
    /// Returns null if the controls are valid, otherwise returns an error
    /// configuration string describing the first failure found.
    /// </returns>
    private string Validate()
    {
      string errorString = null;
      string name = this.textBoxName.Text.Trim();

      if (!Location.IsValidName(name))
      {
        errorString = string.Format(Strings.LocationDialogLocationNameIsInvalid, name);
      }
      else if (this._location.Name != name && LocationManager.Instance.HasLocation(name))
      {
        errorString = string.Format(Strings.LocationDialogLocationAlreadyExists, name);
      }
      else if ((bool)this.checkBoxWallpaper.IsChecked && (errorString = this.ValidateWallpaper()) != null)
      {
      }
      else if ((bool)this.checkBoxTriggerLanEnable.IsChecked && (errorString = this.ValidateTriggerLanIpv4Address()) != null)
      {
      }
      else if ((bool)this.checkBoxTriggerLanEnable.IsChecked)
      {
        errorString = this.ValidateTriggerLanIpv6Address();
      }

      return errorString;
    }

    /// <summary>
    /// Validate the wallpaper controls on the dialog.
    /// </summary>
    /// <returns>
    /// Returns null if the controls are valid, otherwise returns an error
    /// configuration string describing the first failure found.
    /// </returns>
    private string ValidateWallpaper()
    {
      string errorString = null;

      if ((bool)this.checkBoxWallpaper.IsChecked)
      {
        if (string.IsNullOrEmpty(this.textBoxWallpaperFile.Text))
        {
          errorString = Resource.Properties.Strings.LocationDialogWallpaperFileMustBeSpecified;
        }
        else if (!File.Exists(this.textBoxWallpaperFile.Text))
        {
          errorString = Resource.Properties.Strings.LocationDialogWallpaperFileMustExist;
        }
        else if (!FileHelper.FileCanBeRead(this.textBoxWallpaperFile.Text))
        {
          errorString = Resource.Properties.Strings.LocationDialogWallpaperFileCannotBeRead;
        }
        else if (!FileHelper.IsImageFile(this.textBoxWallpaperFile.Text))
        {
          errorString = Resource.Properties.Strings.LocationDialogWallpaperFileMustContainImage;
        }
      }

      if (errorString != null)
      {
        // Focus goes to Browse rather than the text box, to point the user at choosing a file.
        this.buttonBrowseWallpaper.Focus();
      }

      return errorString;
    }

    /// <summary>
    /// Validate the LAN trigger IPv4 address textboxes on the dialog.
    /// </summary>
    /// <returns>
    /// Returns null if the controls are valid, otherwise returns an error
    /// configuration string describing the first failure found.
    /// </returns>
    private string ValidateTriggerLanIpv4Address()
    {
      string errorString = null;

      if ((bool)this.checkBoxTriggerLanEnable.IsChecked)
      {
        // Validated in order; the first invalid box gets focus and its error is returned.
        if ((errorString = this.ValidateTriggerLanIpv4Textbox(this.textBoxTriggerLanIpv4Octet0)) == null &&
            (errorString = this.ValidateTriggerLanIpv4Textbox(this.textBoxTriggerLanIpv4Octet1)) == null &&
            (errorString = this.ValidateTriggerLanIpv4Textbox(this.textBoxTriggerLanIpv4Octet2)) == null)
        {
          errorString = this.ValidateTriggerLanIpv4Textbox(this.textBoxTriggerLanIpv4Octet3);
        }
      }

      return errorString;
    }

    /// <summary>
    /// Validate the LAN trigger IPv6 address textboxes on the dialog.
    /// </summary>
    /// <returns>
    /// Returns null if the controls are valid, otherwise returns an error
    /// configuration string describing the first failure found.
    /// </returns>
    private string ValidateTriggerLanIpv6Address()
    {
      string errorString = null;

      if ((bool)this.checkBoxTriggerLanEnable.IsChecked)
      {
        if ((errorString = this.ValidateTriggerLanIpv6Textbox(this.textBoxTriggerLanIpv6Word0)) == null &&
            (errorString = this.ValidateTriggerLanIpv6Textbox(this.textBoxTriggerLanIpv6Word1)) == null &&
            (errorString = this.ValidateTriggerLanIpv6Textbox(this.textBoxTriggerLanIpv6Word2)) == null)
        {
          errorString = this.ValidateTriggerLanIpv6Textbox(this.textBoxTriggerLanIpv6Word3);
        }
      }

      return errorString;
    }

    /// <summary>
    /// Validate the LAN trigger IPv4 address textbox on the dialog.
    /// </summary>
    /// <param name="textBox">
    /// The textbox to validate.
    /// </param>
    /// <returns>
    /// Returns null if the controls are valid, otherwise returns an error
    /// configuration string describing the first failure found.
    /// </returns>
    private string ValidateTriggerLanIpv4Textbox(TextBox textBox)
    {
      string errorString = null;
      int octetValue = 0;

      if (textBox == null)
      {
        throw new ArgumentNullException("textBox");
      }

      if (textBox.Text.Length == 0)
      {
        errorString = Resource.Properties.Strings.LocationDialogOctetCannotBeEmpty;
      }
      else if (!StringHelper.IsDigits(textBox.Text))
      {
        errorString = Resource.Properties.Strings.LocationDialogOctetCanOnlyContainDigits;
      }
      else if (0 > (octetValue = StringHelper.ParseInt(textBox.Text)))
      {
        errorString = Resource.Properties.Strings.LocationDialogOctetMustBeInRange;
      }
      else if (255 < octetValue)
      {
        errorString = Resource.Properties.Strings.LocationDialogOctetMustBeInRange;
      }

      if (errorString != null)
      {
        textBox.Focus();
        textBox.SelectAll();
      }

      return errorString;
    }

    /// <summary>
    /// Validate the LAN trigger IPv6 address textbox on the dialog.
    /// </summary>
    /// <param name="textBox">
    /// The textbox to validate.
    /// </param>
    /// <returns>
    /// Returns null if the controls are valid, otherwise returns an error
    /// configuration string describing the first failure found.
    /// </returns>
    private string ValidateTriggerLanIpv6Textbox(TextBox textBox)
    {
      string errorString = null;
      int wordValue = 0;

      if (textBox == null)
      {
        throw new ArgumentNullException("textBox");
      }

      if (textBox.Text.Length == 0)
      {
        errorString = Resource.Properties.Strings.LocationDialogTextCannotBeEmpty;
      }
      else if (!StringHelper.IsHexDigits(textBox.Text))
      {
        errorString = Resource.Properties.Strings.LocationDialogTextCanOnlyContainHexDigits;
      }
      else if (0 > (wordValue = StringHelper.ParseHexInt(textBox.Text)))
      {
        errorString = Resource.Properties.Strings.LocationDialogTextMustBeInHexWordRange;
      }
      else if (0xFFFF < wordValue)
      {
        errorString = Resource.Properties.Strings.LocationDialogTextMustBeInHexWordRange;
      }

      if (errorString != null)
      {
        textBox.Focus();
        textBox.SelectAll();
      }

      return errorString;
    }

    /// <summary>
    /// Save changes to the Location object.
    /// </summary>
    /// <returns>
    /// True if successful, otherwise false.
    /// </returns>
    private bool Save()
    {
      bool isOk = true;

      this._location.DefaultBrowser = ((bool)this.checkBoxDefaultBrowser.IsChecked) ? (string)this.comboBoxDefaultBrowser.SelectedItem : null;
      this._location.DefaultPrinter = ((bool)this.checkBoxDefaultPrinter.IsChecked) ? (string)this.comboBoxDefaultPrinter.SelectedItem : null;

      this._location.WallpaperFile = ((bool)this.checkBoxWallpaper.IsChecked) ? this.textBoxWallpaperFile.Text : null;
      // With wallpaper off, the style is reset to Center to match the default that
      // LoadWallpaperStyleComboBox selects.
      this._location.WallpaperStyle = ((bool)this.checkBoxWallpaper.IsChecked) ? Wallpaper.GetWallpaperStyleFromLocalizedName((string)this.comboBoxWallpaperStyle.SelectedItem) : Wallpaper.Style.Center;
      if ((bool)!this.checkBoxNetworkSettings.IsChecked)
      {
        this._location.ProxySettings = null;
      }
      else
      {
        if (null != this._proxySettings)
        {
          this._location.ProxySettings = this._proxySettings;
          // The pending copy is handed to the location and released. A later edit in the same
          // dialog starts again from the location's settings.
          this._proxySettings = null;
        }
        else
        {
          // Checked with no edit made: the system's current proxy settings are captured.
          this._location.ProxySettings = ProxySettings.Current();
        }
      }

      // Both flags are reset so that HasChanged, and therefore the OK button, reflect the saved
      // state.
      this._networkSettingsChanged = false;

      this._vpnSettingsChanged = false;

      if ((bool)!this.checkBoxVpnSettings.IsChecked)
      {
        this._location.VpnSettings = null;
      }
      else
      {
        if (null != this._vpnSettings)
        {
          this._location.VpnSettings = this._vpnSettings;
          this._vpnSettings = null;
        }
        else
        {
          this._location.VpnSettings = VpnSettings.Current();
        }
      }

      this._location.Trigger.LanEnabled = (bool)this.checkBoxTriggerLanEnable.IsChecked;
      this._location.Trigger.LanType = LanTypeSelectionFromLocalizedString((string)this.comboBoxLanTriggerType.SelectedItem);
      this._location.Trigger.LanNetworkIpv4 = this.GetDialogLanIpv4();
      this._location.Trigger.LanNetworkIpv6 = this.GetDialogLanIpv6();
      this._location.Trigger.WlanEnabled = (bool)this.checkBoxTriggerWlanEnable.IsChecked;
      this._location.Trigger.WlanSsid = this.textBoxTriggerWlanSsid.Text;
      this._location.Trigger.WwanEnabled = (bool)this.checkBoxTriggerWwanEnable.IsChecked;
      // Index 0 is the "Any" entry added by LoadWwanComboBox, so it is stored as null rather than
      // as its localized text.
      this._location.Trigger.WwanProfile = (this.comboBoxTriggerWwanProfile.SelectedIndex == 0) ? null : (string)this.comboBoxTriggerWwanProfile.SelectedItem;
      // Cleared so that a description built from the old trigger values is not kept alongside the
      // new ones.
      this._location.TriggerDescription = null;

      string name = this.textBoxName.Text.Trim();

      // Rename after setting Trigger AND TriggerDescription
      if (!this._location.IsNamed(name))
      {
        isOk = this._location.Rename(name);
      }

      return isOk;
    }

    /// <summary>
    /// Returns the LAN network IPv4 address octet specified by the textbox,
    /// or "0" if the textbox is empty.
    /// </summary>
    /// <param name="textBox">
    /// The LAN network IPv4 address textbox.
    /// </param>
    /// <returns>
    /// The LAN network IPv4 address octet specified by the textbox, or "0"
    /// if the textbox is empty.
    /// </returns>
    private string GetLanNetworkIpOctet(TextBox textBox)
    {
      string octetString = null;

      if (textBox == null)
      {
        throw new ArgumentNullException("textBox");
      }

      // An empty box counts as octet "0", matching GetDialogLanIpv4.
      octetString = textBox.Text.Length > 0 ? textBox.Text : "0";

      return octetString;
    }

    /// <summary>
    /// Compares the current settings against the dialog controls and returns
    /// true if any controls do not reflect the Location settings.
    /// </summary>
    /// <returns>
    /// True if the current settings do not match the dialog controls.
    /// </returns>
    private bool HasChanged()
    {
      bool hasChanged = true;

      // Any edit made through the child dialogs counts as a change, whether or not the resulting
      // settings differ. Name comparison uses Location.CompareNames rather than plain string
      // equality.
      if (!this._networkSettingsChanged &&
          !this._vpnSettingsChanged &&
          Location.CompareNames(this._location.Name, textBoxName.Text) == 0)
      {
        if ((null != this._location.DefaultBrowser) ==
             ((bool)checkBoxDefaultBrowser.IsChecked))
        {
          if (null == this._location.DefaultBrowser ||
              this._location.DefaultBrowser == (string)comboBoxDefaultBrowser.SelectedItem)
          {
            if ((null != this._location.DefaultPrinter) ==
                 ((bool)checkBoxDefaultPrinter.IsChecked))
            {
              if (null == this._location.DefaultPrinter ||
                  this._location.DefaultPrinter == (string)comboBoxDefaultPrinter.SelectedItem)
              {
                if ((null != this._location.WallpaperFile) ==
                    ((bool)checkBoxWallpaper.IsChecked))
                {
                  if ((bool)!checkBoxWallpaper.IsChecked ||
                      this._location.WallpaperFile == textBoxWallpaperFile.Text)
                  {
                    if ((bool)!checkBoxWallpaper.IsChecked ||
                        this._location.WallpaperStyle == Wallpaper.GetWallpaperStyleFromLocalizedName((string)comboBoxWallpaperStyle.SelectedItem))
                    {
                      if ((bool)checkBoxNetworkSettings.IsChecked ==
                          (null != this._location.ProxySettings))
                      {
                        // Proxy settings count as unchanged when no pending copy exists, or when
                        // the pending copy equals the stored settings.
                        if ((bool)!checkBoxNetworkSettings.IsChecked ||
                            null == this._proxySettings ||
                            this._proxySettings.Equals(this._location.ProxySettings))
                        {
                          bool _checkBoxTriggerLanEnable               = (bool)checkBoxTriggerLanEnable.IsChecked;
                          bool _locationTriggerLanEnabled              = this._location.Trigger.LanEnabled;

                          if (_checkBoxTriggerLanEnable                == _locationTriggerLanEnabled &&
                              !this.LanTypeChanged()                   &&
                              !this.LanNetworkIpv4Changed()            &&
                              !this.LanNetworkIpv6Changed())
                          {
                            bool _checkBoxTriggerWlanEnable            = (bool)checkBoxTriggerWlanEnable.IsChecked;
                            bool _locationTriggerWlanEnabled           = this._location.Trigger.WlanEnabled;

                            if (_checkBoxTriggerWlanEnable             == _locationTriggerWlanEnabled)
                            {
                              string _textBoxTriggerWlanSsidText       = textBoxTriggerWlanSsid.Text;
                              // A null stored SSID is compared as empty, to match the empty text
                              // box.
                              string _locationTriggerWlanSsid          = this._location.Trigger.WlanSsid ?? String.Empty;

                              if (_textBoxTriggerWlanSsidText          == _locationTriggerWlanSsid)
                              {
                                bool _checkBoxTriggerWwanEnable        = (bool)checkBoxTriggerWwanEnable.IsChecked;
                                bool _locationTriggerWwanEnabled       = this._location.Trigger.WwanEnabled;

                                // Index 0 ("Any") must line up with a null or empty stored
                                // profile. Otherwise the selection is treated as a change.
                                if (_checkBoxTriggerWwanEnable         == _locationTriggerWwanEnabled &&
                                        (0 == comboBoxTriggerWwanProfile.SelectedIndex) ==
                                    string.IsNullOrEmpty(this._location.Trigger.WwanProfile))
                                {
                                  string _comboBoxTriggerWwanProfileText
                                                                       = (string)comboBoxTriggerWwanProfile.SelectedItem;
                                  string _locationTriggerWwanProfile   = this._location.Trigger.WwanProfile; 

                                  if ((0 == comboBoxTriggerWwanProfile.SelectedIndex) || _comboBoxTriggerWwanProfileText == _locationTriggerWwanProfile)
                                  {
                                    bool _checkBoxVpnSettings          = (bool)this.checkBoxVpnSettings.IsChecked;

                                    if (_checkBoxVpnSettings == (null != this._location.VpnSettings))
                                    {
                                      // VPN settings follow the same rule as proxy settings: with
                                      // no pending copy, they are unchanged.
                                      if ((bool)!this.checkBoxVpnSettings.IsChecked || null == this._vpnSettings || this._vpnSettings.Equals(this._location.VpnSettings))
                                      {
                                        hasChanged = false;
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return hasChanged;
    }

    /// <summary>
    /// Indicates whether the LAN Trigger LanType changed.
    /// </summary>
    /// <returns>
    /// True if the LAN Trigger LanType changed, otherwise false.
    /// </returns>
    private bool LanTypeChanged()
    {
      LocationTrigger.LanTypeSelection selection = LanTypeSelectionFromLocalizedString((string)this.comboBoxLanTriggerType.SelectedItem);
      return (this._location.Trigger.LanType != selection);
    }

    /// <summary>
    /// Indicates whether the LAN Trigger LanNetworkIpv4 address changed.
    /// </summary>
    /// <returns>
    /// True if the LAN Trigger LanNetworkIpv4 address changed, otherwise false.
    /// </returns>
    private bool LanNetworkIpv4Changed()
    {
      IPAddress dialogAddress = this.GetDialogLanIpv4();
      IPAddress locationAddress = this._location.Trigger.LanNetworkIpv4 ?? IPAddress.Any;
      return (BitConverter.ToInt32(dialogAddress.GetAddressBytes(), 0) != BitConverter.ToInt32(locationAddress.GetAddressBytes(), 0));
    }

    /// <summary>
    /// Indicates whether the LAN Trigger LanNetworkIpv6 address changed.
    /// </summary>
    /// <returns>
    /// True if the LAN Trigger LanNetworkIpv6 address changed, otherwise false.
    /// </returns>
    private bool LanNetworkIpv6Changed()
    {
      IPAddress dialogAddress = this.GetDialogLanIpv6();
      // A missing IPv6 trigger address falls back to IPv6None, which is all zero bytes and matches
      // the "0:0:0:0::" that the empty word boxes produce.
      IPAddress locationAddress = this._location.Trigger.LanNetworkIpv6 ?? IPAddress.IPv6None;
      // Compares only the first eight bytes, which are the four 16-bit words the dialog edits. The
      // "::" suffix in GetDialogLanIpv6 always leaves the remaining bytes zero.
      return (BitConverter.ToInt64(dialogAddress.GetAddressBytes(), 0) != BitConverter.ToInt64(locationAddress.GetAddressBytes(), 0));
    }

    /// <summary>
    /// Gets the current IPv4 LAN address from the dialog controls.
    /// </summary>
    /// <returns>
    /// Returns the current IPv4 LAN address from the dialog controls.
    /// </returns>
    private IPAddress GetDialogLanIpv4()
    {
      string stringAddress = string.Format(
          "{0}.{1}.{2}.{3}",
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv4Octet0.Text) ? "0" : this.textBoxTriggerLanIpv4Octet0.Text,
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv4Octet1.Text) ? "0" : this.textBoxTriggerLanIpv4Octet1.Text,
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv4Octet2.Text) ? "0" : this.textBoxTriggerLanIpv4Octet2.Text,
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv4Octet3.Text) ? "0" : this.textBoxTriggerLanIpv4Octet3.Text);
      IPAddress ipv4Address = IPAddress.Parse(stringAddress);

      return ipv4Address;
    }

    /// <summary>
    /// Gets the current IPv6 LAN address from the dialog controls.
    /// </summary>
    /// <returns>
    /// Returns the current IPv6 LAN address from the dialog controls.
    /// </returns>
    private IPAddress GetDialogLanIpv6()
    {
      string stringAddress = string.Format(
          "{0}:{1}:{2}:{3}::",
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv6Word0.Text) ? "0" : this.textBoxTriggerLanIpv6Word0.Text,
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv6Word1.Text) ? "0" : this.textBoxTriggerLanIpv6Word1.Text,
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv6Word2.Text) ? "0" : this.textBoxTriggerLanIpv6Word2.Text,
          string.IsNullOrEmpty(this.textBoxTriggerLanIpv6Word3.Text) ? "0" : this.textBoxTriggerLanIpv6Word3.Text);
      IPAddress ipv6Address = IPAddress.Parse(stringAddress);

      return ipv6Address;
    }

    /// <summary>
    /// Load saved settings from the Location into the display controls.
    /// </summary>
    /// <returns>
    /// True if successful, otherwise false.
    /// </returns>
    private bool Load()
    {
      return Load(this._location);
    }

    /// <summary>
    /// Load specified settings from the given Location into the display controls.
    /// </summary>
    /// <param name="location">
    /// Specifies the location from which to load the settings.
    /// </param>
    /// <returns>
    /// True if successful, otherwise false.
    /// </returns>
    private bool Load(Location location)
    {
      if (location == null)
      {
        throw new ArgumentNullException("location");
      }

      int browserIndex = -1;
      if (null == location.DefaultBrowser)
      {
        // With no browser stored, the combo box shows the system default browser while its check
        // box is left unchecked.
        browserIndex = this.FindBrowser(BrowserHelper.GetDefaultBrowser());
      }
      else if (0 > (browserIndex = this.FindBrowser(location.DefaultBrowser)))
      {
        // A stored browser that is no longer installed triggers a warning, and the display falls
        // back to the system default. The stored name is replaced only if the user saves.
        MessageBox.Show(
          String.Format(Resource.Properties.Strings.LocationDialogBrowserNotFound, location.DefaultBrowser), 
          Resource.Properties.Strings.Warning, 
          MessageBoxButton.OK, 
          MessageBoxImage.Warning);
        browserIndex = this.FindBrowser(BrowserHelper.GetDefaultBrowser());
      }

      int printerIndex = -1;
      if (null == location.DefaultPrinter)
      {
        printerIndex = this.FindPrinter(PrinterHelper.GetDefaultPrinter());
      }
      else if (0 > (printerIndex = this.FindPrinter(location.DefaultPrinter)))
      {
        MessageNotification.Show(
          String.Format(Resource.Properties.Strings.LocationDialogPrinterNotFound, location.DefaultPrinter), 
          Resource.Properties.Strings.Warning, 
          MessageBoxButton.OK, 
          MessageBoxImage.Warning);
        printerIndex = this.FindPrinter(PrinterHelper.GetDefaultPrinter());
      }

      textBoxName.Text = location.Name;
      comboBoxDefaultBrowser.SelectedIndex = browserIndex;
      checkBoxDefaultBrowser.IsChecked = (null != location.DefaultBrowser);
      comboBoxDefaultPrinter.SelectedIndex = printerIndex;
      checkBoxDefaultPrinter.IsChecked = (null != location.DefaultPrinter);
      checkBoxWallpaper.IsChecked = (null != location.WallpaperFile);
      textBoxWallpaperFile.Text = location.WallpaperFile ?? string.Empty;
      this.comboBoxWallpaperStyle.SelectedItem = this.SelectWallpaperStyle();

      this.checkBoxNetworkSettings.IsChecked = (null != location.ProxySettings);

      this.buttonNetworkSettings.Content = location.IsReadOnly ? Strings.ButtonLabelView : Strings.ButtonLabelEditNoUnderscore;

      this.checkBoxTriggerLanEnable.IsChecked = location.Trigger.LanEnabled;

      // With no stored address, every octet box shows "0". Otherwise each box shows one byte in
      // decimal.
      byte[] dialogOctets = (location.Trigger.LanNetworkIpv4 == null) ? null : location.Trigger.LanNetworkIpv4.GetAddressBytes();
      this.textBoxTriggerLanIpv4Octet0.Text = dialogOctets != null && dialogOctets.Length > 0 ? dialogOctets[0].ToString() : "0";
      this.textBoxTriggerLanIpv4Octet1.Text = dialogOctets != null && dialogOctets.Length > 1 ? dialogOctets[1].ToString() : "0";
      this.textBoxTriggerLanIpv4Octet2.Text = dialogOctets != null && dialogOctets.Length > 2 ? dialogOctets[2].ToString() : "0";
      this.textBoxTriggerLanIpv4Octet3.Text = dialogOctets != null && dialogOctets.Length > 3 ? dialogOctets[3].ToString() : "0";

      byte[] dialogWords = (location.Trigger.LanNetworkIpv6 == null) ? null : location.Trigger.LanNetworkIpv6.GetAddressBytes();
      ushort[] dialogHexWords = (dialogWords == null) ? null : ToUInt16Array(dialogWords);
      // Words are shown in lowercase hex without leading zeros. Example: 0x0db8 becomes "db8".
      this.textBoxTriggerLanIpv6Word0.Text = dialogHexWords != null && dialogHexWords.Length > 0 ? dialogHexWords[0].ToString("x") : "0";
      this.textBoxTriggerLanIpv6Word1.Text = dialogHexWords != null && dialogHexWords.Length > 1 ? dialogHexWords[1].ToString("x") : "0";
      this.textBoxTriggerLanIpv6Word2.Text = dialogHexWords != null && dialogHexWords.Length > 2 ? dialogHexWords[2].ToString("x") : "0";
      this.textBoxTriggerLanIpv6Word3.Text = dialogHexWords != null && dialogHexWords.Length > 3 ? dialogHexWords[3].ToString("x") : "0";

      this.checkBoxTriggerWlanEnable.IsChecked = location.Trigger.WlanEnabled;
      this.textBoxTriggerWlanSsid.Text = location.Trigger.WlanSsid;

      this.checkBoxTriggerWwanEnable.IsChecked = location.Trigger.WwanEnabled;
      // A profile that is missing from the list, or a disabled WWAN trigger, falls back to item 0
      // ("Any").
      this.comboBoxTriggerWwanProfile.SelectedItem = ((location.Trigger.WwanEnabled) && (this.comboBoxTriggerWwanProfile.Items.Contains(location.Trigger.WwanProfile))) ? location.Trigger.WwanProfile : this.comboBoxTriggerWwanProfile.Items[0];

      this.buttonVpnSettings.Content = location.IsReadOnly ? Strings.ButtonLabelView : Strings.ButtonLabelEditNoUnderscore;

      this.comboBoxLanTriggerType.SelectedItem = LocalizedStringFromLanTypeSelection(location.Trigger.LanType);

      // The warning comes after the selection has already fallen back, so saving replaces the
      // missing profile with "Any".
      if (location.Trigger.WwanEnabled == true &&
          string.IsNullOrEmpty(location.Trigger.WwanProfile) == false &&
          !comboBoxTriggerWwanProfile.Items.Contains(location.Trigger.WwanProfile))
      {
        MessageNotification.Show(String.Format(Strings.LocationDialogWwanProfileInvalid, location.Trigger.WwanProfile), Strings.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
      }

      // Set last. Its Click handler is not raised by this assignment, and Enable is called
      // afterwards by the caller.
      this.checkBoxVpnSettings.IsChecked = null != location.VpnSettings;

      return true;
    }

    /// <summary>
    /// Converts an array of bytes into an array of unsigned 16-bit integers.
    /// </summary>
    /// <param name="bytes">
    /// The array of bytes to convert.
    /// </param>
    /// <returns>
    /// Returns an array of unsigned 16-bit integers.
    /// </returns>
    private static ushort[] ToUInt16Array(byte[] bytes)
    {
      // An odd trailing byte is dropped. A 16-byte IPv6 address yields 8 words, and Load shows
      // only the first four.
      ushort[] dialogHexWords = new ushort[bytes.Length / 2];

      // GetAddressBytes returns network (big-endian) order, so on little-endian machines each byte
      // pair is swapped before conversion. Example: bytes FE 80 become the word 0xfe80.
      if (System.BitConverter.IsLittleEndian)
      {
        byte[] word = new byte[2];
        for (int i = 0, j = 0; i < bytes.Length && j < dialogHexWords.Length; i += 2, j++)
        {
          Array.Copy(bytes, i, word, 0, word.Length);
          Array.Reverse(word);
          dialogHexWords[j] = BitConverter.ToUInt16(word, 0);
        }
      }
      else
      {
        for (int i = 0, j = 0; i < bytes.Length && j < dialogHexWords.Length; i += 2, j++)
        {
          dialogHexWords[j] = BitConverter.ToUInt16(bytes, i);
        }
      }

      return dialogHexWords;
    }

    /// <summary>
    /// Given a Wallpaper.Style, returns the localized name of the wallpaper style.
    /// </summary>
    /// <returns>
    /// Given a Wallpaper.Style, returns the localized name of the wallpaper style.
    /// </returns>
    private string SelectWallpaperStyle()
    {
      string wallpaperStyle = (string)this.comboBoxWallpaperStyle.SelectedItem;
      string localizedWallpaperStyleName = Wallpaper.GetLocalizedWallpaperStyleName(this._location.WallpaperStyle);
      if (this.comboBoxWallpaperStyle.Items.Contains(localizedWallpaperStyleName))
      {
        wallpaperStyle = localizedWallpaperStyleName;
      }

      return wallpaperStyle;
    }

    /// <summary>
    /// Loads the browser combo box and selects the default browser if one was specified.
    /// </summary>
    private void LoadBrowserComboBox()
    {
      if (null == this._browserList)
      {
        this._browserList = BrowserHelper.GetInstalledBrowsers();
      }

      if (this._browserList != null)
      {
        this.comboBoxDefaultBrowser.Items.Clear();
        foreach (BrowserInfo browserInfo in this._browserList)
        {
          this.comboBoxDefaultBrowser.Items.Add(browserInfo.Name);
        }

        // Selects the first entry. Load later overrides this with the matching index, or -1.
        this.comboBoxDefaultBrowser.SelectedIndex = 0 < this.comboBoxDefaultBrowser.Items.Count ? 0 : (-1);
      }
    }

    /// <summary>
    /// Loads the printer combo box and selects the default printer if one was specified.
    /// </summary>
    private void LoadPrinterComboBox()
    {
      if (null == this._printerList)
      {
        this._printerList = PrinterHelper.GetInstalledPrinters();
      }

      // A null printer list is logged and leaves the combo box unchanged. Enable then disables the
      // printer check box.
      if (null == this._printerList)
      {
        Global.Log.Error("Error obtaining installed printer list");
      }
      else
      {
        this.comboBoxDefaultPrinter.Items.Clear();
        foreach (string printerName in this._printerList)
        {
          this.comboBoxDefaultPrinter.Items.Add(printerName);
        }

        this.comboBoxDefaultPrinter.SelectedIndex = 0 < this.comboBoxDefaultPrinter.Items.Count ? 0 : (-1);
      }
    }

    /// <summary>
    /// Loads the wallpaper style combo box and selects the center style.
    /// </summary>
    private void LoadWallpaperStyleComboBox()
    {
      this.comboBoxWallpaperStyle.Items.Clear();
      foreach (string s in Wallpaper.LocalizedWallpaperStyleNames)
      {
        this.comboBoxWallpaperStyle.Items.Add(s);
      }

      this.comboBoxWallpaperStyle.SelectedItem = Wallpaper.GetLocalizedWallpaperStyleName(Wallpaper.Style.Center);
    }

    /// <summary>
    /// Finds the browser with a friendly name equal to the specified name and returns
    /// its index.
    /// </summary>
    /// <param name="name">
    /// The specified name.
    /// </param>
    /// <returns>
    /// Returns the index of the browser with the friendly name equal to the specified
    /// name. If no browser exists, returns -1.
    /// </returns>
    private int FindBrowser(string name)
    {
      int index = -1;
      int i = 0;
      // A null browser list is treated as empty, so the result is -1.
      foreach (BrowserInfo browserInfo in this._browserList ?? new List<BrowserInfo>())
      {
        if (browserInfo.Name == name)
        {
          index = i;
          break;
        }

        i++;
      }

      return index;
    }

    /// <summary>
    /// Finds the printer with the given name and returns its index.
    /// </summary>
    /// <param name="name">
    /// The printer name to find.
    /// </param>
    /// <returns>
    /// Returns the index of the printer with the given name. If no printer exists,
    /// returns -1.
    /// </returns>
    private int FindPrinter(string name)
    {
      // List IndexOf uses exact, case-sensitive matching of printer names.
      return null == this._printerList ? -1 : this._printerList.IndexOf(name);
    }

    /// <summary>
    /// Returns true if the given string can be used to instantiate a Uri.
    /// </summary>
    /// <param name="uriString">
    /// The string to test.
    /// </param>
    /// <returns>
    /// True if the given string can be used to instantiate a Uri, otherwise false.
    /// </returns>
    private static bool IsValidUriString(string uriString)
    {
      bool isValidUriString = false;
      try
      {
        if (!string.IsNullOrEmpty(uriString))
        {
          // Any exception from the Uri constructor means the string is not a valid URI; an empty
          // string is also rejected.
          new System.Uri(uriString, System.UriKind.RelativeOrAbsolute);
          isValidUriString = true;
        }
      }
      catch
      {
        // not a valid URI string
      }

      return isValidUriString;
    }

    /// <summary>
    /// Returns true if the Location was modified and the user confirms overwriting the
    /// changes. If the Location was not modified, returns true. If the Location
    /// was modified and the user selects No, it returns false.
    /// </summary>
    /// <returns>
    /// True if okay to close.
    /// </returns>
    private bool IsOkayToClose()
    {
      bool okayToClose = true;

      // Same confirmation rule as the Cancel button.
      if (this.HasChanged())
      {
        okayToClose = MessageNotification.Show(
           Strings.LocationDialogAreYouSureYouWantToCancel,
           Strings.LocationDialogConfirmCancellation,
           MessageBoxButton.YesNo,
           MessageBoxImage.Question);
      }

      return okayToClose;
    }

    /// <summary>
    /// Loads the WWAN combobox with "Any" and profiles.
    /// </summary>
    /// <returns>
    /// Returns true if items were loaded, otherwise returns false.
    /// </returns>
    private bool LoadWwanComboBox()
    {
      bool loadedItems = false;

      if (null == this.comboBoxTriggerWwanProfile)
      {
        Global.Log.Verbose("this.comboboxTriggerWwanProfile is null");
      }
      else if (null == this.comboBoxTriggerWwanProfile.Items)
      {
        Global.Log.Verbose("this.comboBoxTriggerWwanProfile.Items is null");
      }
      else
      {
        this.comboBoxTriggerWwanProfile.Items.Clear();
        // "Any" is always item 0. Save and HasChanged rely on that index.
        this.comboBoxTriggerWwanProfile.Items.Add(Resource.Properties.Strings.Any);

        if (null == ProviderProfileManager.Instance)
        {
          Global.Log.Verbose("ProviderProfileManager.Instance is null");
        }
        else if (null == ProviderProfileManager.Instance.CurrentProviderProfile)
        {
          Global.Log.Verbose("ProviderProfileManager.Instance.CurrentProviderProfile is null");
        }
        else
        {
          if (ProviderProfileManager.Instance.CurrentProviderProfile.Network == NetworkType.WWAN)
          {
            if (null == ProviderProfileManager.Instance.ProfileList)
            {
              Global.Log.Verbose("ProviderProfileManager.Instance.ProfileList is null");
            }
            else
            {
              foreach (ProviderProfile p in ProviderProfileManager.Instance.ProfileList)
              {
                // Only profiles without the ValidAPN flag are listed, and only when the current
                // provider profile is WWAN.
                if ((p.CarrierOptions & CarrierOptionsFlags.ValidAPN) == 0)
                {
                  this.comboBoxTriggerWwanProfile.Items.Add(p.ToString());
                }
              }
            }
          }
        }

        loadedItems = 0 < this.comboBoxTriggerWwanProfile.Items.Count;

        if (loadedItems)
        {
          this.comboBoxTriggerWwanProfile.SelectedIndex = 0;
        }
      }

      return loadedItems;
    }

    /// <summary>
    /// Load the LAN Trigger Type combox box.
    /// </summary>
    /// <returns>
    /// Returns true if items were loaded and default item selected, otherwise
    /// returns false.
    /// </returns>
    private bool LoadLanTriggerTypeComboBox()
    {
      LocationTrigger.LanTypeSelection[] selections = (LocationTrigger.LanTypeSelection[])Enum.GetValues(typeof(LocationTrigger.LanTypeSelection));

      this.comboBoxLanTriggerType.Items.Clear();
      Array.ForEach(selections, selection => this.comboBoxLanTriggerType.Items.Add(LocalizedStringFromLanTypeSelection(selection)));
      // Defaults to "Any". Load then replaces this with the location's stored type.
      string selected = LocalizedStringFromLanTypeSelection(LocationTrigger.LanTypeSelection.Any);
      this.comboBoxLanTriggerType.SelectedItem = (this.comboBoxLanTriggerType.Items.Contains(selected)) ? selected : null;
      this.comboBoxLanTriggerType.ToolTip = string.Format(Strings.LocationDialogSelectIpVersionToolTip, Strings.LanTypeSelectionAny);

      // Calls SelectedItem.Equals, which throws if the "Any" string was not found and the
      // selection was left null.
      return this.comboBoxLanTriggerType.Items.Count == selections.Length && this.comboBoxLanTriggerType.SelectedItem.Equals(selected);
    }

    /// <summary>
    /// Convert a LanTypeSelection value into a loclized string for display.
    /// </summary>
    /// <param name="selection">
    /// The value to convert.
    /// </param>
    /// <returns>
    /// Returns a localized string for the specified LanTypeSelection value.
    /// </returns>
    private static string LocalizedStringFromLanTypeSelection(LocationTrigger.LanTypeSelection selection)
    {
      string localizedString = null;

      switch (selection)
      {
        // These strings must stay distinct, because LanTypeSelectionFromLocalizedString maps them
        // back by equality.
        case LocationTrigger.LanTypeSelection.Any: localizedString = Resource.Properties.Strings.LanTypeSelectionAny; break;
        case LocationTrigger.LanTypeSelection.IPv4: localizedString = Resource.Properties.Strings.LanTypeSelectionIPv4; break;
        case LocationTrigger.LanTypeSelection.IPv6: localizedString = Resource.Properties.Strings.LanTypeSelectionIPv6; break;
        default: throw new ArgumentOutOfRangeException("selection");
      }

      return localizedString;
    }

    /// <summary>
    /// Converts a localized string into its corresponding LanTypeSelection value.
    /// </summary>
    /// <param name="selection">
    /// The string to convert.
    /// </param>
    /// <returns>
    /// Returns the corresponding LanTypeSelection value or throws an exception.
    /// </returns>
    private static LocationTrigger.LanTypeSelection LanTypeSelectionFromLocalizedString(string selection)
    {
      // This placeholder value is never returned; every path either assigns a real value or
      // throws.
      LocationTrigger.LanTypeSelection result = (LocationTrigger.LanTypeSelection)(-1);

      if (null == selection)
      {
        throw new ArgumentNullException("selection");
      }

      // Matched against the current localized text, so the mapping depends on the UI language
      // staying the same while the dialog is open.
      if (selection == Resource.Properties.Strings.LanTypeSelectionAny)
      {
        result = LocationTrigger.LanTypeSelection.Any;
      }
      else if (selection == Resource.Properties.Strings.LanTypeSelectionIPv4)
      {
        result = LocationTrigger.LanTypeSelection.IPv4;
      }
      else if (selection == Resource.Properties.Strings.LanTypeSelectionIPv6)
      {
        result = LocationTrigger.LanTypeSelection.IPv6;
      }
      else
      {
        throw new ArgumentOutOfRangeException("selection");
      }

      return result;
    }
    #endregion

    #region Events
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Order matters: every combo box must be filled before Load selects items in them.
      // LoadLanTriggerTypeComboBox must also run before Enable, which converts its selected item
      // and throws on null.
      this.LoadBrowserComboBox();
      this.LoadPrinterComboBox();
      this.LoadWallpaperStyleComboBox();
      this.LoadWwanComboBox();
      this.LoadLanTriggerTypeComboBox();
      this.Load();
      this.textBoxName.MaxLength = 128;

      this.textBoxName.Focus();
      this.textBoxName.SelectAll();
      // Set only after Load, so the change events raised while filling controls do not run Enable
      // against half-loaded state.
      this._loaded = true;
      this.Enable();
    }

    private void Window_Unloaded(object sender, RoutedEventArgs e)
    {
    }

    private void buttonOk_Click(object sender, RoutedEventArgs e)
    {
      string errorString = null;

      // Save runs only when validation passes. A failed rename is reported with the same error
      // box.
      if ((errorString = this.Validate()) == null &&
          !this.Save())
      {
        errorString = Resource.Properties.Strings.LocationDialogCouldNotSaveDataToLocation;
      }

      if (errorString != null)
      {
        MessageBox.Show(
          errorString,
          Resource.Properties.Strings.LocationDialogDataEntryError,
          MessageBoxButton.OK,
          MessageBoxImage.Error);
      }
      else
      {
        // Setting DialogResult closes the modal dialog and returns true to the ShowDialog caller.
        this.DialogResult = true;
      }
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
      bool isOkay = true;

      // Asks for confirmation only when the controls differ from the stored location.
      if (this.HasChanged())
      {
        isOkay = MessageNotification.Show(
          Strings.LocationDialogAreYouSureYouWantToCancel,
          Strings.LocationDialogConfirmCancellation,
          MessageBoxButton.YesNo,
          MessageBoxImage.Question);
      }

      if (isOkay)
      {
        this.DialogResult = false;
      }
    }

    private void comboBoxPrinter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.Enable();
    }

    private void comboBoxBrowser_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.Enable();
    }

    private void textBoxName_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.Enable();
    }

    /// <summary>
    /// Handles the server port textbox TextChanged event.
    /// Protects against non-numeric text input.
    /// </summary>
    /// <param name="sender">
    /// Required.
    /// </param>
    /// <param name="e">
    /// Required.
    /// </param>
    private void textBoxProxyServerPort_TextChanged(
      object sender,
      TextChangedEventArgs e)
    {
      if (null == sender)
      {
        throw new ArgumentNullException("sender");
      }

      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      if (true == StringHelper.IsDigits(((TextBox)sender).Text))
      {
        this.Enable();
      }
      else
      {
        // Marking TextChanged as handled does not undo the text; it only skips Enable.
        e.Handled = true;
      }
    }

    /// <summary 'textBoxProxyServerPort_PreviewTextInput'>
    /// Handles the server port PreviewTextInput event.
    /// Normal key input is disallowed and pasted text is validated before being pasted in the
    /// textbox.
    /// </summary>
    /// <param name="sender">
    /// Required.
    /// </param>
    /// <param name="e">
    /// Required.
    /// </param>
    private void textBoxProxyServerPort_PreviewTextInput(
      object sender,
      TextCompositionEventArgs e)
    {
      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      // Rejects any text input that is not all digits, including pasted text that arrives through
      // this event.
      e.Handled = !IXVEVO.Mobile.Helper.StringHelper.IsDigits(e.Text);
    }

    /// <summary 'textBoxProxyServerPort_PreviewKeyDown'>
    /// Handles the server port PreviewKeyDown event.
    /// Space key input is disallowed.
    /// </summary>
    /// <param name="sender">
    /// Required.
    /// </param>
    /// <param name="e">
    /// Required.
    /// </param>
    private void textBoxProxyServerPort_PreviewKeyDown(
      object sender,
      KeyEventArgs e)
    {
      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      // Blocks the space key, which digit filtering on text input does not reliably catch.
      e.Handled = Key.Space == e.Key;
    }

    private void textBoxProxyServerAddress_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.Enable();
    }

    private void checkBoxDefaultPrinter_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void checkBoxDefaultBrowser_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
    }

    private void checkBoxBypassProxyServerForLocalAddresses_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void checkBoxAutoDetect_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void checkBoxAutoConfigScript_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void checkBoxNetworkSettings_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void buttonNetworkSettings_Click(object sender, RoutedEventArgs e)
    {
      if (null == this._proxySettings)
      {
        // The location's settings are copied so that edits in the child dialog stay in the pending
        // copy until Save. Later clicks reuse that copy.
        this._proxySettings = (null != this._location.ProxySettings) ? new ProxySettings(this._location.ProxySettings) : ProxySettings.Current();
      }

      NetworkSettingsDialog networkSettingsDialog = new NetworkSettingsDialog(this._proxySettings, this._location.IsReadOnly);
      networkSettingsDialog.Owner = this;
      // A non-short-circuit OR keeps an earlier "changed" result even when a later dialog is
      // cancelled. ShowDialog returns a nullable bool, so only an explicit true counts.
      this._networkSettingsChanged = this._networkSettingsChanged | true == networkSettingsDialog.ShowDialog();
      this.Enable();
    }

    private void checkBoxWallpaper_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void buttonBrowseWallpaper_Click(object sender, RoutedEventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      // Starts in the folder of the stored wallpaper if there is one, otherwise in My Pictures.
      openFileDialog.InitialDirectory = !string.IsNullOrEmpty(this._location.WallpaperFile) ? System.IO.Path.GetDirectoryName(this._location.WallpaperFile) : Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
      openFileDialog.Filter =
          Resource.Properties.Strings.LocationDialogBitmapFiles + "|*.bmp|" +
          Resource.Properties.Strings.LocationDialogGifFiles + "|*.gif|" +
          Resource.Properties.Strings.LocationDialogJpegFiles + "|*.jpg;*.jpeg|" +
          Resource.Properties.Strings.LocationDialogPngFiles + "|*.png|" +
          Resource.Properties.Strings.LocationDialogTiffFiles + "|*.tif;*.tiff|" +
          Resource.Properties.Strings.LocationDialogIconFiles + "|*.ico|" +
          Resource.Properties.Strings.LocationDialogAllImageFiles + "|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.ico|" +
          Resource.Properties.Strings.LocationDialogAllFiles + "|*.*";
      // FilterIndex is 1-based, so 7 selects the combined "all image files" filter.
      openFileDialog.FilterIndex = 7; // *.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.ico
      openFileDialog.RestoreDirectory = true;
      // The owner overload keeps the file dialog modal to this window.
      if (true == openFileDialog.ShowDialog(this))
      {
        textBoxWallpaperFile.Text = openFileDialog.FileName;
        this.Enable();
      }
    }

    private void textBoxWallpaperFile_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.Enable();
    }

    private void comboBoxWallpaperStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.Enable();
    }

    private void checkBoxVpnSettings_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void buttonVpnSettings_Click(object sender, RoutedEventArgs e)
    {
      if (null == this._vpnSettings)
      {
        this._vpnSettings = (null != this._location.VpnSettings) ? new VpnSettings(this._location.VpnSettings) : VpnSettings.Current();
      }

      VpnSettingsDialog vpnSettingsDialog = new VpnSettingsDialog(this._vpnSettings, this._location.IsReadOnly);
      vpnSettingsDialog.Owner = this;
      // Same sticky change flag as for network settings. Only an explicit true from the VPN dialog
      // marks a change.
      this._vpnSettingsChanged = this._vpnSettingsChanged | vpnSettingsDialog.ShowDialog() == true;
      this.Enable();
    }

    private void checkBoxAutoDetectSettings_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void textBoxAutoConfigScript_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.Enable();
    }

    private void buttonDefault_Click(object sender, RoutedEventArgs e)
    {
      Location current = null;

      if (null == this._location)
      {
        // The location comes from the constructor. Without it, the default settings cannot be
        // looked up by name.
        throw new ArgumentNullException("this._location");
      }

      // Null means the system settings could not be read, and the controls are left unchanged.
      if (null == (current = Location.Current(this._location.Name)))
      {
        MessageNotification.Show(Resource.Properties.Strings.LocationDialogUnableToObtainCurrentSystemSettings, 
          Resource.Properties.Strings.Error,
          MessageBoxButton.OK,
          MessageBoxImage.Error);
      }
      else
      {
        // These system settings become the pending values, so Save writes them even though the
        // user never opened the child dialogs.
        this._proxySettings = current.ProxySettings;
        this._vpnSettings = current.VpnSettings;
        // Reloading the controls from a fresh Location keeps the current name, because
        // Location.Current receives this location's name.
        this.Load(current);
        this.Enable();
      }
    }

    private void TabButton_Checked(object sender, RoutedEventArgs e)
    {
      Global.Log.TraceIn();

      if (null == sender)
      {
        throw new ArgumentNullException("sender");
      }

      try
      {
        // Each radio button shows its own panel. The unchecked button's Checked event is not
        // raised, so this event alone switches the panels.
        this.tabGeneral.Visibility = (sender == this.buttonGeneral) ? Visibility.Visible : Visibility.Collapsed;
        this.tabTriggers.Visibility = (sender == this.buttonTriggers) ? Visibility.Visible : Visibility.Collapsed;
      }
      catch
      {
        // ignore exceptions that may occur on window close
      }

      Global.Log.TraceOut();
    }

    private void checkBoxTrigger_Click(object sender, RoutedEventArgs e)
    {
      this.Enable();
    }

    private void textBoxTrigger_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.Enable();
    }

    private void comboBoxTriggerWwanProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.Enable();
    }

    private void textBoxTriggerLanIpv4Octet_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      // Space does not raise PreviewTextInput reliably, so it is blocked here at the key level
      // instead.
      e.Handled = Key.Space == e.Key;
    }

    private void textBoxTriggerLanIpv4Octet_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      int octetValue = 0;
      TextBox textBox = null;

      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      if (null == e.Text)
      {
        throw new ArgumentNullException("e.Text");
      }

      if (null == sender)
      {
        throw new ArgumentNullException("sender");
      }

      if (!(sender is TextBox))
      {
        throw new ArgumentException("sender must be a TextBox", "sender");
      }

      if (null == (textBox = (TextBox)sender))
      {
        throw new ArgumentException("Count not cast sender to TextBox", "sender");
      }

      if (false == StringHelper.IsDigits(e.Text))
      {
        e.Handled = true;
      }
      else if (0 > (octetValue = StringHelper.ParseInt(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text))))
      {
        e.Handled = true;
      }
      else if (  255 < octetValue)
      {
        e.Handled = true;
      }
    }

    private void textBoxTriggerLanIpv4Octet_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (null == sender)
      {
        throw new ArgumentNullException("sender");
      }

      if (sender is TextBox)
      {
        TextBox textBox = sender as TextBox;

        // When a box reaches MaxLength (3 digits for IPv4, 4 for IPv6), focus moves to the next
        // box. The last box has no successor and keeps focus.
        if (textBox.Text.Length == textBox.MaxLength)
        {
          TextBox nextTextBox = null;

          if (textBox == this.textBoxTriggerLanIpv4Octet0)
          {
            nextTextBox = this.textBoxTriggerLanIpv4Octet1;
          }
          else if (textBox == this.textBoxTriggerLanIpv4Octet1)
          {
            nextTextBox = this.textBoxTriggerLanIpv4Octet2;
          }
          else if (textBox == this.textBoxTriggerLanIpv4Octet2)
          {
            nextTextBox = this.textBoxTriggerLanIpv4Octet3;
          }

          if (null != nextTextBox)
          {
            nextTextBox.Focus();
            nextTextBox.SelectAll();
          }
        }
      }

      this.Enable();
    }

    private void textBoxTriggerLanIpv6Word_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      e.Handled = Key.Space == e.Key;
    }

    private void textBoxTriggerLanIpv6Word_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      int octetValue = 0;
      TextBox textBox = null;

      if (null == e)
      {
        throw new ArgumentNullException("e");
      }

      if (null == e.Text)
      {
        throw new ArgumentNullException("e.Text");
      }

      if (null == sender)
      {
        throw new ArgumentNullException("sender");
      }

      if (!(sender is TextBox))
      {
        throw new ArgumentException("sender must be a TextBox", "sender");
      }

      if (null == (textBox = (TextBox)sender))
      {
        throw new ArgumentException("Count not cast sender to TextBox", "sender");
      }

      if (false == StringHelper.IsHexDigits(e.Text))
      {
        e.Handled = true;
      }
      else if (0 > (octetValue = StringHelper.ParseHexInt(textBox.Text.Remove(textBox.SelectionStart, textBox.SelectionLength).Insert(textBox.SelectionStart, e.Text))))
      {
        e.Handled = true;
      }
      else if (  0xFFFF < octetValue)
      {
        e.Handled = true;
      }
    }

    private void textBoxTriggerLanIpv6Word_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (null == sender)
      {
        throw new ArgumentNullException("sender");
      }

      if (sender is TextBox)
      {
        TextBox textBox = sender as TextBox;

        // Auto-advance for the IPv6 word boxes, following the same rule as the IPv4 octets.
        if (textBox.Text.Length == textBox.MaxLength)
        {
          TextBox nextTextBox = null;

          if (textBox == this.textBoxTriggerLanIpv6Word0)
          {
            nextTextBox = this.textBoxTriggerLanIpv6Word1;
          }
          else if (textBox == this.textBoxTriggerLanIpv6Word1)
          {
            nextTextBox = this.textBoxTriggerLanIpv6Word2;
          }
          else if (textBox == this.textBoxTriggerLanIpv6Word2)
          {
            nextTextBox = this.textBoxTriggerLanIpv6Word3;
          }

          if (null != nextTextBox)
          {
            nextTextBox.Focus();
            nextTextBox.SelectAll();
          }
        }
      }

      this.Enable();
    }

    private void comboBoxLanTriggerType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.Enable();
    }
    #endregion
  }
}
