/*
 * A single shared view model links the HotSpot device singleton to seven child control view
 * models. The constructor builds the children, adds them to ControlViewModelList and pushes in the
 * device's current network name, stations, shared network name and internet state. It then
 * subscribes to the device's PropertyChanged and to changes in its station collection. Each later
 * change goes only to the children in ControlViewModelList that implement the matching interface,
 * such as IControlNetworkName. The action button starts or stops the device depending on its
 * current state.
 */
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.HotSpot;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace IXVEVO.Mobile.DeviceViewModels
{
  public class HotSpotControlViewModel : DeviceControlViewModel
  {
    /// <summary>
    /// Built when the type is first used; the private constructor passes HotSpot.Instance to the
    /// base class.
    /// </summary>
    public static readonly HotSpotControlViewModel Instance = new HotSpotControlViewModel();

    public HotSpotButtonViewModel ActionButton { get; private set; }
    public WaitIndicatorControlViewModel WaitIndicatorControl { get; private set; }
    public NetworkNameLabelViewModel NetworkNameLabel { get; private set; }
    public HotSpotToolTipLabelViewModel TooltipLabel { get; private set; }
    public HotSpotStationsCountLabelViewModel StationsCountLabel { get; private set; }
    public HotSpotSharedNetworkNameLabelViewModel SharedNetworkNameLabel { get; private set; }
    public HotSpotStateControlViewModel StateImage { get; private set; }

    private HotSpotControlViewModel()
      : base(IXVEVO.Mobile.Devices.HotSpot.Instance)
    {
      // The children are built and seeded before the two subscriptions below, so the first values
      // they get are read directly rather than from events.
      Initialize();

      IXVEVO.Mobile.Devices.HotSpot.Instance.PropertyChanged += PropertyChangedHandler;
      IXVEVO.Mobile.Devices.HotSpot.Instance.HotSpotStations.CollectionChanged += HotSpotStationsCollectionChangedEventHandler;
    }

    private void Initialize()
    {
      ActionButton = new HotSpotButtonViewModel();
      WaitIndicatorControl = new WaitIndicatorControlViewModel();
      NetworkNameLabel = new NetworkNameLabelViewModel();
      TooltipLabel = new HotSpotToolTipLabelViewModel();
      StationsCountLabel = new HotSpotStationsCountLabelViewModel();
      SharedNetworkNameLabel = new HotSpotSharedNetworkNameLabelViewModel();
      StateImage = new HotSpotStateControlViewModel();

      // The view model handles the click itself rather than the button calling the device.
      ActionButton.ButtonClick += ActionButton_Click;

      // The Update methods reach children only through ControlViewModelList, so a child that is
      // not added here never receives device updates.
      ControlViewModelList.Add(ActionButton);
      ControlViewModelList.Add(WaitIndicatorControl);
      ControlViewModelList.Add(NetworkNameLabel);
      ControlViewModelList.Add(TooltipLabel);
      ControlViewModelList.Add(StationsCountLabel);
      ControlViewModelList.Add(SharedNetworkNameLabel);
      ControlViewModelList.Add(StateImage);

      // This runs after every child is in the list and before the four device-specific pushes
      // below.
      UpdateControls();

      UpdateControlNetworkName(IXVEVO.Mobile.Devices.HotSpot.Instance.NetworkName);
      UpdateControlHotSpotStations(IXVEVO.Mobile.Devices.HotSpot.Instance.HotSpotStations);
      UpdateControlSharedNetworkName(IXVEVO.Mobile.Devices.HotSpot.Instance.SharedDevice);
      UpdateControlInternetState(IXVEVO.Mobile.Devices.HotSpot.Instance.SharedInternetState);
    }

    void ActionButton_Click()
    {
      // Only Started and Stopped act. A click in any other state does nothing, so the device is
      // never told to start or stop while it is in another state.
      switch (IXVEVO.Mobile.Devices.HotSpot.Instance.State)
      {
        case DeviceState.Started:
          {
            IXVEVO.Mobile.Devices.HotSpot.Instance.Stop();
            break;
          }
        case DeviceState.Stopped:
          {
            IXVEVO.Mobile.Devices.HotSpot.Instance.Start();
            break;
          }
      }
    }

    void PropertyChangedHandler(object sender, PropertyChangedEventArgs arg)
    {
      // Property names are matched as literal strings, and any other name is ignored. Station
      // changes do not come through here; they arrive through the CollectionChanged subscription.
      switch (arg.PropertyName)
      {
        case "SharedDevice":
          UpdateControlSharedNetworkName(IXVEVO.Mobile.Devices.HotSpot.Instance.SharedDevice);
          break;
        case "SharedInternetState":
          UpdateControlInternetState(IXVEVO.Mobile.Devices.HotSpot.Instance.SharedInternetState);
          break;
        case "NetworkName":
          UpdateControlNetworkName(IXVEVO.Mobile.Devices.HotSpot.Instance.NetworkName);
          break;
      }
    }

    void UpdateControlNetworkName(string networkName)
    {
      // OfType filters the list to children that implement the interface. If none do, the call has
      // no effect.
      this.ControlViewModelList.OfType<IControlNetworkName>().ForEach(x => x.UpdateNetworkName(networkName));
    }

    void UpdateControlHotSpotStations(ObservableCollection<HotSpotStation> stations)
    {
      this.ControlViewModelList.OfType<IControlHotSpotStations>().ForEach(x => x.UpdateHotSpotStations(stations));
    }

    /// <summary>
    /// The event details are ignored, and the whole current collection is sent again to every
    /// interested child.
    /// </summary>
    void HotSpotStationsCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs args)
    {
      UpdateControlHotSpotStations(IXVEVO.Mobile.Devices.HotSpot.Instance.HotSpotStations);
    }

    void UpdateControlSharedNetworkName(string networkName)
    {
      this.ControlViewModelList.OfType<IControlSharedNetworkName>().ForEach(x => x.UpdateSharedNetworkName(networkName));
    }

    void UpdateControlInternetState(DeviceState state)
    {
      this.ControlViewModelList.OfType<IControlInternetState>().ForEach(x => x.UpdateSharedInternetState(state));
    }
  }
}
