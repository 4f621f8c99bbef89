using System;
using System.Windows;

namespace Microsoft.WindowsAPICodePack.Taskbar {
	/// <summary>
	/// Thumnbail button clicked event args.
	/// </summary>
	public  class ThumbnailButtonClickedEventArgs : EventArgs {
		/// <summary>
		/// Creates an event argument instance.
		/// </summary>
		/// <param name="windowHandle">The handle of the window whose thumbnail's button was clicked.</param>
		/// <param name="button">The button that was clicked.</param>
		public ThumbnailButtonClickedEventArgs( IntPtr windowHandle, ThumbnailToolbarButton button ) {
			// Handle-based windows have no control, so WindowsControl stays null for them.
			ThumbnailButton = button;
			WindowHandle = windowHandle;
			WindowsControl = null;
		}

		/// <summary>
		/// Creates an event argument instance for a control based window.
		/// </summary>
		/// <param name="windowsControl">The control for which button was clicked.</param>
		/// <param name="button">The button that was clicked.</param>
		public  ThumbnailButtonClickedEventArgs( UIElement windowsControl, ThumbnailToolbarButton button ) {
			ThumbnailButton = button;
			// Control-based windows carry no handle, so WindowHandle is IntPtr.Zero and
			// WindowsControl identifies the window.
			WindowHandle = IntPtr.Zero;
			WindowsControl = windowsControl;
		}

		/// <summary>
		/// Gets the handle of the window whose thumbnail's button was clicked.
		/// </summary>
		public  IntPtr WindowHandle { get; private set; }

		/// <summary>
		/// Gets the windows control that was clicked.
		/// </summary>
		public UIElement WindowsControl { get; private set; }

		/// <summary>
		/// Gets the button that was clicked.
		/// </summary>
		public ThumbnailToolbarButton ThumbnailButton { get; private set; }
	}
}
