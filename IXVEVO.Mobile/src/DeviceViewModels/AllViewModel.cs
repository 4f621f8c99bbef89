/*
 * Keeps a single shared view model in step with two sources: the airplane-mode manager and the
 * device lists on All.Instance. Airplane-mode state flows both ways. Manager property changes are
 * pushed into the selector, and a new SelectedValue on the selector is sent back to the manager.
 * Each source device list is mirrored as a list of per-type control view models. Later Add and
 * Reset notifications keep those mirrors current.
 */
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.AirplaneMode;
using IXVEVO.Mobile.ControlViewModels;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace IXVEVO.Mobile.DeviceViewModels
{
	public class AllViewModel
	{
		public static readonly AllViewModel Instance = new AllViewModel();
		
		public AirplaneModeSelectorViewModel AirplaneModeSelector { get; private set; }
		public ObservableCollection<DeviceControlViewModel> PresentDeviceList { get; private set; }
		public ObservableCollection<DeviceControlViewModel> PowerDeviceList { get; private set; }
		
		/// <summary>
		/// Initialize runs before any handler is attached. Change notifications raised while the
		/// selector and lists are first seeded therefore reach no handler, and nothing is written
		/// back to the manager yet.
		/// </summary>
		AllViewModel()
		{
			Global.Log.TraceIn();

			Initialize();

			AirplaneModeManager.Instance.PropertyChanged += AllPropertyChanged;
			AirplaneModeSelector.PropertyChanged += AirplaneModeSelectorPropertyChanged;
			All.Instance.PresentDeviceList.CollectionChanged += AllPresentDeviceList_CollectionChanged;
			All.Instance.PowerDeviceList.CollectionChanged += AllPowerDeviceList_CollectionChanged;

			Global.Log.TraceOut();
		}

		private void Initialize()
		{
			AirplaneModeSelector = new AirplaneModeSelectorViewModel();
			PresentDeviceList = new ObservableCollection<DeviceControlViewModel>();
			PowerDeviceList = new ObservableCollection<DeviceControlViewModel>();

			AirplaneModeSelector.UpdateAirplaneMode(AirplaneModeManager.Instance.AirplaneMode);
			AirplaneModeSelector.UpdateIsAirplaneModeEnabled(AirplaneModeManager.Instance.IsAirplaneModeEnabled);

			UpdatePresentDeviceList();
			UpdatePowerDeviceList();
		}

		/// <summary>
		/// Only the two airplane-mode property names are acted on. Each one re-reads the current
		/// value from the manager rather than using the sender.
		/// </summary>
		void AllPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "AirplaneMode":
					AirplaneModeSelector.UpdateAirplaneMode(AirplaneModeManager.Instance.AirplaneMode);
					break;

				case "IsAirplaneModeEnabled":
					AirplaneModeSelector.UpdateIsAirplaneModeEnabled(AirplaneModeManager.Instance.IsAirplaneModeEnabled);
					break;
			}
		}

		void AirplaneModeSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "SelectedValue":
					// SelectedValue is unboxed to bool. The manager then applies the setting on a
					// new thread, so this handler returns without waiting for it.
					IXVEVO.Mobile.AirplaneMode.AirplaneModeManager.Instance.SetAirplaneModeOnNewThread((bool) AirplaneModeSelector.SelectedValue);
					break;
			}
		}

		/// <summary>
		/// Rebuilds the mirror from scratch, so calling it again does not duplicate entries.
		/// </summary>
		private void UpdatePresentDeviceList()
		{
			PresentDeviceList.Clear();
			foreach (Device device in All.Instance.PresentDeviceList)
			{
				AddDeviceToDeviceList(PresentDeviceList, device);
			}
		}
		private void UpdatePowerDeviceList()
		{
			PowerDeviceList.Clear();
			foreach (Device device in All.Instance.PowerDeviceList)
			{
				AddDeviceToDeviceList(PowerDeviceList, device);
			}
		}

		/// <summary>
		/// Each device type maps to a shared singleton control view model. Two devices of the same
		/// type add the same instance twice, and any type not listed adds nothing.
		/// </summary>
		private void AddDeviceToDeviceList(ObservableCollection<DeviceControlViewModel> deviceList, Device device)
		{
			switch (device.Type)
			{
				case DeviceType.Lan:
					deviceList.Add(LanControlViewModel.Instance);
					break;
				case DeviceType.Bluetooth:
					deviceList.Add(BluetoothControlViewModel.Instance);
					break;
				case DeviceType.Wimax:
					deviceList.Add(WimaxControlViewModel.Instance);
					break;
				case DeviceType.Wlan:
					deviceList.Add(WlanControlViewModel.Instance);
					break;
				case DeviceType.Wwan:
					deviceList.Add(WwanControlViewModel.Instance);
					break;
				case DeviceType.Vpn:
					deviceList.Add(VpnControlViewModel.Instance);
					break;
				case DeviceType.HotSpot:
					deviceList.Add(HotSpotControlViewModel.Instance);
					break;

				case DeviceType.WiGig:
					deviceList.Add(WiGigControlViewModel.Instance);
					break;
			}
		}

		/// <summary>
		/// Only Add and Reset are supported. Add appends new items in the order given, while
		/// Remove, Replace or Move raise an exception.
		/// </summary>
		private void AllPresentDeviceList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch(e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach(object item in e.NewItems)
					{
						AddDeviceToDeviceList(PresentDeviceList, (Device)item);
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					// Reset only empties the mirror and does not re-read the source list.
					PresentDeviceList.Clear();
					break;

				default:
					throw new Exception("Action not supported");
			}
		}

		/// <summary>
		/// Follows the same rules as the present-device handler, applied to the power list.
		/// </summary>
		private void AllPowerDeviceList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (object item in e.NewItems)
					{
						AddDeviceToDeviceList(PowerDeviceList, (Device)item);
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					PowerDeviceList.Clear();
					break;

				default:
					throw new Exception("Action not supported");
			}
		}
	}
}
