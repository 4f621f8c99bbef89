using System;
using System.Collections;

namespace Microsoft.WindowsAPICodePack.Taskbar {
	/// <summary>
	/// User removed jump list items event arguments.
	/// </summary>
	public  class UserRemovedJumpListItemsEventArgs  : EventArgs {
		/// <summary>
		/// The reference is kept as passed, not copied, and a null sequence is returned unchanged.
		/// </summary>
		private readonly IEnumerable removedItems;

		internal  UserRemovedJumpListItemsEventArgs( IEnumerable RemovedItems ) {
			removedItems = RemovedItems;
		}

		/// <summary>
		/// Gets the items that were removed.
		/// </summary>
		/// <value>The removed items.</value>
		public  IEnumerable RemovedItems { get { return removedItems; } }

	}
}
