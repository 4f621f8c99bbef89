using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.ControlViewModels;

namespace IXVEVO.Mobile.DeviceViewModels
{
  /// <summary>
  /// ViewModel for the WWAN data model.
  /// </summary>
  public class WwanViewModel
  {
    /// <summary>
    /// Singleton instance of the IXVEVO.Mobile.DeviceViewModels.WwanViewModel class.
    /// </summary>
    public static readonly WwanViewModel Instance = new WwanViewModel();

    /// <summary>
    /// A ViewModel for a StateLabel UI element.
    /// </summary>
    public StateLabelViewModel StateLabel { get; private set; }

    /// <summary>
    /// A ViewModel for an IsRoamingControl UI element.
    /// </summary>
    public IsRoamingControlViewModel IsRoamingControl { get; private set; }

    /// <summary>
    /// A ViewModel for a WaitIndicatorControl UI element.
    /// </summary>
    public WaitIndicatorControlViewModel WaitIndicatorControl { get; private set; }

    /// <summary>
    /// A ViewModel for a AccountExpirationDateLabel UI element.
    /// </summary>
    public AccountExpirationDateLabelViewModel AccountExpirationDateLabel { get; private set; }

    /// <summary>
    /// A ViewModel for a AccountBalanceLeftLabel UI element.
    /// </summary>
    public AccountBalanceLeftLabelViewModel AccountBalanceLeftLabel { get; private set; }

    /// <summary>
    /// A ViewModel for a AccountWebDashboardButton UI element.
    /// </summary>
    public AccountWebDashboardButtonViewModel AccountWebDashboardButton { get; private set; }

    /// <summary>
    /// A ViewModel for a OperatorLogoImage UI element.
    /// </summary>
    public OperatorLogoImageViewModel OperatorLogoImage { get; private set; }

    /// <summary>
    /// The list of all ControlViewModels. Used  for correlating model changes to control
    /// </summary>
    private List<ControlViewModel> _controlViewModelList = new List<ControlViewModel>();

    /// <summary>
    /// Initializes a new instance of the IXVEVO.Mobile.DeviceViewModels.WwanViewModel class.
    /// </summary>
    private WwanViewModel()
    {
      // Initialize runs before the event subscriptions, so each control is seeded from the current
      // model values before any change notification can arrive; subscribing first could let a
      // handler run against a control that has not been created yet.
      Initialize();

      // The singletons never unsubscribe, so these handlers keep this instance alive for the life
      // of the process, which matches its use as a singleton.
      Devices.Wwan.Instance.PropertyChanged += WwanPropertyChanged;
      Devices.All.Instance.PropertyChanged += AllPropertyChanged;
    }

    /// <summary>
    /// Initializes ViewModel instances for all the control view model classes.
    /// </summary>
    private void Initialize()
    {
      StateLabel = new StateLabelViewModel();
      IsRoamingControl = new IsRoamingControlViewModel();
      WaitIndicatorControl = new WaitIndicatorControlViewModel();
      AccountExpirationDateLabel = new AccountExpirationDateLabelViewModel();
      AccountBalanceLeftLabel = new AccountBalanceLeftLabelViewModel();
      AccountWebDashboardButton = new AccountWebDashboardButtonViewModel(AccountWebDashboardButtonClicked);
      OperatorLogoImage = new OperatorLogoImageViewModel();

      // Only controls added to this list receive model updates; a new control view model must be
      // added here as well as constructed above, or it will never be refreshed.
      _controlViewModelList.Add(StateLabel);
      _controlViewModelList.Add(IsRoamingControl);
      _controlViewModelList.Add(WaitIndicatorControl);
      _controlViewModelList.Add(AccountExpirationDateLabel);
      _controlViewModelList.Add(AccountBalanceLeftLabel);
      _controlViewModelList.Add(AccountWebDashboardButton);
      _controlViewModelList.Add(OperatorLogoImage);

      // Update control view model states to match the data model
      UpdateControlStates(Devices.Wwan.Instance.State);
      UpdateControlIsRoaming(Devices.Wwan.Instance.IsRoaming);
      UpdateControlAccountExpirationDate(Devices.Wwan.Instance.AccountExpirationDate);
      UpdateControlAccountHasExpirationDate(Devices.Wwan.Instance.AccountHasExpirationDate);
      UpdateControlAccountHasBalanceLimit(Devices.Wwan.Instance.AccountHasBalanceLimit);
      UpdateControlAccountBalanceLeft(Devices.Wwan.Instance.AccountBalanceBytesLeft);
      UpdateControlAccountHasWebDashboard(Devices.Wwan.Instance.AccountHasWebDashboard);
      UpdateControlAccountWebDashboardUrl(Devices.Wwan.Instance.AccountWebDashboardUrl);
      UpdateControlConnectionSettings(Devices.Wwan.Instance.ConnectionSettings);
      UpdateControlIsNetworkAvailable(Devices.All.Instance.IsNetworkAvailable);
    }

    /// <summary>
    /// Called when the IXVEVO.Mobile.Devices.Wwan.PropertyChanged event of the
    /// IXVEVO.Mobile.Devices.Wwan.Instance singleton instance is fired. Updates
    /// the appropriate interface implmentations when the corresponding property
    /// is changed. 
    /// </summary>
    /// <param name="sender">
    /// The object that raised the event.
    /// </param>
    /// <param name="e">
    /// The event arguments; provides the name of the property that was changed.
    /// </param>
    private void WwanPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The case labels must match the model's property names exactly; a renamed or unlisted
      // property is silently ignored and its controls stop updating.
      switch (e.PropertyName)
      {
        case "State":
          UpdateControlStates(Devices.Wwan.Instance.State);
          break;
        case "IsRoaming":
          UpdateControlIsRoaming(Devices.Wwan.Instance.IsRoaming);
          break;
        case "AccountExpirationDate":
          UpdateControlAccountExpirationDate(Devices.Wwan.Instance.AccountExpirationDate);
          break;
        case "AccountHasExpirationDate":
          UpdateControlAccountHasExpirationDate(Devices.Wwan.Instance.AccountHasExpirationDate);
          break;
        case "AccountHasBalanceLimit":
          UpdateControlAccountHasBalanceLimit(Devices.Wwan.Instance.AccountHasBalanceLimit);
          break;
        case "AccountBalanceBytesLeft":
          UpdateControlAccountBalanceLeft(Devices.Wwan.Instance.AccountBalanceBytesLeft);
          break;
        case "AccountHasWebDashboard":
          UpdateControlAccountHasWebDashboard(Devices.Wwan.Instance.AccountHasWebDashboard);
          break;
        case "AccountWebDashboardUrl":
          UpdateControlAccountWebDashboardUrl(Devices.Wwan.Instance.AccountWebDashboardUrl);
          break;
        case "ConnectionSettings":
          UpdateControlConnectionSettings(Devices.Wwan.Instance.ConnectionSettings);
          break;
      }
    }

    /// <summary>
    /// Called when the IXVEVO.Mobile.Devices.All.PropertyChanged event of the
    /// IXVEVO.Mobile.Devices.All.Instance singleton instance is fired. Updates
    /// the appropriate interface implmentations when the corresponding property
    /// is changed. 
    /// </summary>
    /// <param name="sender">
    /// The object that raised the event.
    /// </param>
    /// <param name="e">
    /// The event arguments; provides the name of the property that was changed.
    /// </param>
    private void AllPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // Other property names from Devices.All are ignored on purpose; only network availability
        // feeds these controls.
        case "IsNetworkAvailable":
          UpdateControlIsNetworkAvailable(Devices.All.Instance.IsNetworkAvailable);
          break;
      }
    }

    /// <summary>
    /// Updates the state of all IXVEVO.Mobile.ControlViewModels.IControlState implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="state">
    /// The state that will be communicated to the user via applicable controls.
    /// </param>
    private void UpdateControlStates(DeviceState state)
    {
      // Each control receives only the updates for the interfaces it implements, so a control with
      // none of them gets nothing, and one with several is updated once per matching interface.
      _controlViewModelList.OfType<IControlState>().ForEach(x => x.UpdateState(state));
    }

    /// <summary>
    /// Updates if the device is roaming of all IXVEVO.Mobile.ControlViewModels.IControlIsRoaming implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="isRoaming">
    /// If the device is roaming.
    /// </param>
    private void UpdateControlIsRoaming(bool isRoaming)
    {
      _controlViewModelList.OfType<IControlIsRoaming>().ForEach(x => x.UpdateIsRoaming(isRoaming));
    }

    /// <summary>
    /// Updates the WWAN account expiration date of all IXVEVO.Mobile.ControlViewModels.IControlAccountExpirationDate implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="accountExpirationDate">
    /// The WWAN account expiration date.
    /// </param>
    private void UpdateControlAccountExpirationDate(DateTime accountExpirationDate)
    {
      _controlViewModelList.OfType<IControlAccountExpirationDate>().ForEach(x => x.UpdateAccountExpirationDate(accountExpirationDate));
    }

    /// <summary>
    /// Updates if the device WWAN account has an expiration date of all 
    /// IXVEVO.Mobile.ControlViewModels.IControlAccountHasExpirationDate implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="accountHasExpirationDate">
    /// If the device WWAN account has an expiration date.
    /// </param>
    private void UpdateControlAccountHasExpirationDate(bool accountHasExpirationDate)
    {
      _controlViewModelList.OfType<IControlAccountHasExpirationDate>().ForEach(x => x.UpdateAccountHasExpirationDate(accountHasExpirationDate));
    }

    /// <summary>
    /// Updates if the device WWAN account has an data alloted to it of all 
    /// IXVEVO.Mobile.ControlViewModels.IControlAccountHasBalanceLimit implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="accountHasBalanceLimit">
    /// If the device WWAN account has an data alloted to it.
    /// </param>
    private void UpdateControlAccountHasBalanceLimit(bool accountHasBalanceLimit)
    {
      _controlViewModelList.OfType<IControlAccountHasBalanceLimit>().ForEach(x => x.UpdateAccountHasBalanceLimit(accountHasBalanceLimit));
    }

    /// <summary>
    /// Updates how much data is left for the WWAN account of all IXVEVO.Mobile.ControlViewModels.IControlAccountBalanceBytesLeft 
    /// implmentation controls to the provided state.
    /// </summary>
    /// <param name="accountBalanceLeft">
    /// How much data is left for the WWAN account.
    /// </param>
    private void UpdateControlAccountBalanceLeft(ulong accountBalanceLeft)
    {
      // The balance is passed through as a raw byte count; any scaling to larger units for display
      // is left to the receiving control.
      _controlViewModelList.OfType<IControlAccountBalanceBytesLeft>().ForEach(x => x.UpdateAccountBalanceBytesLeft(accountBalanceLeft));
    }

    /// <summary>
    /// Updates if the device WWAN account has a web dashboard of all 
    /// IXVEVO.Mobile.ControlViewModels.IControlAccountHasWebDashboard implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="accountHasWebDashboard">
    /// If the device WWAN account has a web dashboard.
    /// </param>
    private void UpdateControlAccountHasWebDashboard(bool accountHasWebDashboard)
    {
      _controlViewModelList.OfType<IControlAccountHasWebDashboard>().ForEach(x => x.UpdateAccountHasWebDashboard(accountHasWebDashboard));
    }

    /// <summary>
    /// Updates the WWAN account web dashboard url of all 
    /// IXVEVO.Mobile.ControlViewModels.IControlAccountWebDashboardUrl implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="accountWebDashboardUrl">
    /// The WWAN account web dashboard url.
    /// </param>
    private void UpdateControlAccountWebDashboardUrl(Uri accountWebDashboardUrl)
    {
      // The value is passed on as it stands, so if the model reports a null address, each
      // receiving control must handle it.
      _controlViewModelList.OfType<IControlAccountWebDashboardUrl>().ForEach(x => x.UpdateAccountWebDashboardUrl(accountWebDashboardUrl));
    }

    /// <summary>
    /// Updates the WWAN connection setting of all 
    /// IXVEVO.Mobile.ControlViewModels.IControlConnectionSettings implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="connectionSettings">
    /// The WWAN connection settings.
    /// </param>
    private void UpdateControlConnectionSettings(Wwan.ConnectionSetting connectionSettings)
    {
      _controlViewModelList.OfType<IControlConnectionSettings>().ForEach(x => x.UpdateConnectionSettings(connectionSettings));
    }

    /// <summary>
    /// Updates if the device is currently is connected to the network of all 
    /// IXVEVO.Mobile.ControlViewModels.IControlIsNetworkAvailable implmentation
    /// controls to the provided state.
    /// </summary>
    /// <param name="isNetworkAvailable">
    /// If the device is currently is connected to the network.
    /// </param>
    private void UpdateControlIsNetworkAvailable(bool isNetworkAvailable)
    {
      _controlViewModelList.OfType<IControlIsNetworkAvailable>().ForEach(x => x.UpdateIsNetworkAvailable(isNetworkAvailable));
    }

    private void AccountWebDashboardButtonClicked()
    {
      // The button does not open the dashboard here; it asks the device model to raise a launch
      // prompt, which is handled elsewhere.
      IXVEVO.Mobile.Devices.Wwan.Instance.FireUiPrompt(IXVEVO.Mobile.Devices.Wwan.UiPromptType.LaunchAccountWebDashboard);
    }
  }
}
