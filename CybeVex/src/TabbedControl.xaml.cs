using System.Collections.Generic;
using System.Windows.Controls;
using IXVEVO.Mobile.Help;

namespace CybeVex
{
	/// <summary>
	/// Interaction logic for TabbedControl.xaml
	/// </summary>
	public partial class TabbedControl : UserControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TabbedControl()
		{
			InitializeComponent();
			FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
		}

		/// <summary>
		/// Initialize the tabbed control. 
		/// </summary>
		public void Init(List<TabbedControlItem> tabbedControlItemList)
		{
			// A null list leaves the current tabs untouched.
			if (tabbedControlItemList != null)
			{
				listBoxTabs.ItemsSource = tabbedControlItemList;

				// Always show the first page.
				if (tabbedControlItemList.Count > 0)
				{
					// Selecting the first item raises SelectionChanged, which navigates the frame.
					// An empty list leaves the frame blank.
					listBoxTabs.SelectedIndex = 0;
				}
			}
		}

		#region UI Event Handlers

		private void listBoxTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// With no SelectedValuePath set, SelectedValue is the item itself.
			TabbedControlItem item = listBoxTabs.SelectedValue as TabbedControlItem;

			if (item != null)
			{
				// Set help topic.
				HelpProvider.HelpTopic = item.HelpTopic;

				// Navigate to the selected page.
				frameMain.Navigate(new System.Uri(item.UriPath, System.UriKind.Relative));
			}
		}

		#endregion
	}

	/// <summary>
	/// The tabbed control item.
	/// </summary>
	public class TabbedControlItem
	{
		public string Header { get; set; }
		public string UriPath { get; set; }
		public string HelpTopic { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="header">The header text.</param>
		/// <param name="uriPath">The target page uri.</param>
		public TabbedControlItem(string header, string uriPath, string helpTopic)
		{
			this.Header = header;
			this.UriPath = uriPath;
			this.HelpTopic = helpTopic;
		}
	}
}
