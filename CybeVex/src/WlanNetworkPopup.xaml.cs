/*
 * Popup that lists available WLAN networks. Clicking an item records it in SelectedNetwork and
 * closes the popup. While open, it follows the Wlan singleton's state and stays open only while a
 * network search is running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using IXVEVO.Mobile.Devices;

namespace CybeVex
{
	/// <summary>
	/// Interaction logic for WlanNetworkPopup.xaml
	/// </summary>
	public partial class WlanNetworkPopup : Popup
	{
		public WlanNetworkInformation SelectedNetwork { get; private set; }

		public WlanNetworkPopup()
		{
			SelectedNetwork = null;
			InitializeComponent();
		}

		private void AvailableNetworksList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (listBoxAvailableNetworks.SelectedItem != null)
			{
				SelectedNetwork = listBoxAvailableNetworks.SelectedItem as WlanNetworkInformation;
			}

			this.IsOpen = false;
		}

		private void listBoxAvailableNetworks_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			DependencyObject dep = (DependencyObject)e.OriginalSource;

			// Walks up from the clicked element to its ListBoxItem container, so a click on an
			// item's inner content still selects that item. A click outside any item finds none.
			while ((dep != null) && !(dep is ListBoxItem))
			{
				dep = VisualTreeHelper.GetParent(dep);
			}

			if (dep != null)
			{
				listBoxAvailableNetworks.SelectedIndex = listBoxAvailableNetworks.ItemContainerGenerator.IndexFromContainer(dep);
			}
		}

		private void WlaStateChangedEventHandler(Device device)
		{
			UpdateProperties();
		}

		private void UpdateProperties()
		{
			bool isOpen = false;
			DeviceState state = Wlan.Instance.State;
			if (state.Equals(DeviceState.SearchingForNetworks))
			{
				isOpen = true;
			}
			IsOpen = isOpen;
		}

		/// <summary>
		/// Subscribing only while open, and unsubscribing on close, keeps the singleton from
		/// holding and updating this popup after it closes.
		/// </summary>
		private void Popup_Opened(object sender, EventArgs e)
		{
			Wlan.Instance.StateChanged += WlaStateChangedEventHandler;
		}

		private void Popup_Closed(object sender, EventArgs e)
		{
			Wlan.Instance.StateChanged -= WlaStateChangedEventHandler;
		}

	}
}
