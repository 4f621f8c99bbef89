/*
 * Shows the locations held by LocationManager.Instance in a list and lets the user create, edit,
 * rename, delete, import, export, reorder, enable or disable and apply them. Page_Loaded wires the
 * list's mouse-down and drop handlers and subscribes to the manager's PropertyChanged event, and
 * Page_Unloaded removes the same handlers. A left press on the list starts a drag with DoDragDrop,
 * and the drop handler moves the item and reports back through two shared fields. When no drop
 * happened, the same press is routed to the check box toggle or to the double-click edit. Every
 * button, menu and key handler goes through the manager, and EnableControls keeps buttons and menu
 * items in step with the selected location.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Locations;
using IXVEVO.Mobile.Resource.Properties;

namespace CybeVex
{
    /// <summary>
    /// Interaction logic for LocationsPage.xaml
    /// </summary>
    public partial class LocationsPage : Page
    {
        /// <summary>
        /// Index of the item pressed in the last left mouse-down, or -1 when the press was not over
        /// an item; the drop handler reads it as the source of the move.
        /// </summary>
        private int     _dragItemIndex = -1;
        /// <summary>
        /// Set by the drop handler when a move was made and read by the mouse-down handler after
        /// DoDragDrop returns, so it can tell a real reorder from a plain click.
        /// </summary>
        private bool    _itemDropped   =  false;

#region --- Constructor ---

        public LocationsPage()
        {
            InitializeComponent();
        }

#endregion

#region --- Private: Misc. routines ---

        /// <summary>
        /// Moves the dragged location to the item under the drop point, or to the end of the list
        /// when the drop lands below or between items.
        /// </summary>
        private void listViewLocations_Drop(object sender,
                                            DragEventArgs e)
        {
            int     dropItemIndex = -1;

            if (null == sender)
            {
                throw new ArgumentNullException("sender");
            }
            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            // A negative index means the drag did not start over a list item, so there is nothing
            // to move.
            if (0 > _dragItemIndex)
            {
                return;
            }

            // Dropping outside every item moves the source to the last slot: with 3 items,
            // dragging index 0 to empty space gives MoveLocation(0, 2).
            if (0 > (dropItemIndex = GetCurrentIndex(e.GetPosition)))
            {
                LocationManager.Instance.MoveLocation(_dragItemIndex,
                                                      listViewLocations.Items.Count - 1);
                _itemDropped = true;
                return;
            }

            // Dropping an item onto itself leaves _itemDropped false, so the mouse-down handler
            // treats the gesture as an ordinary click.
            if (dropItemIndex == _dragItemIndex)
            {
                return;
            }

            LocationManager.Instance.MoveLocation(_dragItemIndex,
                                                  dropItemIndex);
            _itemDropped = true;
        }

        /// <summary>
        /// Drives both drag-and-drop reordering and click handling for the list. The steps run in
        /// order, and the first one that fails logs why and stops. WPF's DoDragDrop blocks until
        /// the drag ends, so by the time it returns, listViewLocations_Drop has already run and set
        /// _itemDropped.
        /// </summary>
        private void listViewLocations_PreviewMouseLeftButtonDown(object sender,
                                                                  MouseButtonEventArgs e)
        {
            Global.Log.TraceIn("sender={0}, e={1}", sender, e);

            Location    data = null;

            // Cleared on every press so that a true value left by an earlier drag cannot cause a
            // second save.
            _itemDropped = false;

            if (null == sender)
            {
                throw new ArgumentNullException("sender");
            }

            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            // Finds the row under the pointer and selects it before the drag starts, so the
            // handlers reached later (check box, double click) see it through SelectedItem.
            if (0 > (_dragItemIndex = GetCurrentIndex(e.GetPosition)))
            {
                Global.Log.Verbose("Mouse does not point to a list view item");
            }
            else if (_dragItemIndex != (listViewLocations.SelectedIndex = _dragItemIndex))
            {
                Global.Log.Verbose("Could not select list view item");
            }
            else if (null == (data = (Location)listViewLocations.Items[_dragItemIndex]))
            {
                Global.Log.Verbose("Could not get item being dragged");
            }
            else if (~DragDropEffects.None == DragDrop.DoDragDrop(listViewLocations,
                                                                  data,
                                                                  DragDropEffects.Move))
            {
                Global.Log.Verbose("Drag and drop not initiated");
            }
            else if (true == _itemDropped)
            {
                // The move has already happened inside the manager. What follows updates the view
                // and saves the new order while a wait cursor is shown.
                Global.Log.Verbose("Drag and drop complete, moving item");
                // Mouse.OverrideCursor applies to the whole application. The earlier value is kept
                // so it can be put back once the save finishes.
                Cursor saveCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                // Moving changes item indices, so the dragged object itself is selected again
                // rather than its old index.
                listViewLocations.SelectedItem = data;
                EnableControls();
                // Saves the whole collection, which is what stores the new order.
                LocationManager.Instance.Save();
                Mouse.OverrideCursor = saveCursor;
            }
            else
            {
                Global.Log.Verbose("Not drag and drop");
                // Walk up visual element tree until either the mouse down event source falls out of scope, indicating that
                // the event was not handled by the user, or a check box is found, indicating that the user clicked on it
                // to change its state
                CheckBox    checkBox = null;
                // Starts at the element that actually received the press and climbs parent by
                // parent. The loop ends at the top of the visual tree, where GetParent returns
                // null.
                DependencyObject checkObject;

                for (checkObject = (DependencyObject)e.OriginalSource;
                     null != checkObject;
                     checkObject = VisualTreeHelper.GetParent(checkObject))
                {
                    if (checkObject is CheckBox)
                    {
                        checkBox = (CheckBox)checkObject;
                        break;
                    }
                }

                if (null != checkBox)
                {
                    Global.Log.Verbose("Check box found... calling its click handler");
                    listViewLocations_CheckBoxClick(sender, e);
                    e.Handled = true; // prevents list view from grabbing focus and preventing check box from being toggled
                }
                else if (e.ClickCount > 1)
                {
                    Global.Log.Verbose("Multiple click");
                    listViewLocations_MouseDoubleClick(sender, e);
                }
                else
                {
                    Global.Log.Verbose("Selection click");
                }
            }

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Returns the container for an item only after the generator reports ContainersGenerated.
        /// Otherwise, and for items with no realized container, it returns null, and callers skip
        /// that item.
        /// </summary>
        private ListViewItem GetListViewItem(int index)
        {
            ListViewItem        listViewItem = null;

            if (GeneratorStatus.ContainersGenerated == listViewLocations.ItemContainerGenerator.Status)
            {
                listViewItem = (ListViewItem)listViewLocations.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return listViewItem;
        }

        /// <summary>
        /// Scans items from index 0 upward and returns the first whose container lies under the
        /// position given by getPosition, or -1 if none does. The delegate lets the same scan work
        /// with both mouse and drag event arguments.
        /// </summary>
        private int GetCurrentIndex(GetPositionDelegate getPosition)
        {
            int     index = -1;

            if (null == getPosition)
            {
                throw new ArgumentNullException("getPosition");
            }

            for (int i = 0; i < listViewLocations.Items.Count; ++i)
            {
                ListViewItem    itemX = GetListViewItem(i);

                if ((null != itemX) &&
                    IsMouseOverTarget(itemX, getPosition))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Both the bounds and the point are taken in the target's own coordinate space:
        /// GetDescendantBounds is local to the target and getPosition is called relative to it.
        /// This lets the containment test compare them directly.
        /// </summary>
        private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            bool    isMouseOverTarget = false;

            if (null == target)
            {
                throw new ArgumentNullException("target");
            }

            if (null == getPosition)
            {
                throw new ArgumentNullException("getPosition");
            }

            Rect    bounds   = VisualTreeHelper.GetDescendantBounds(target);
            Point   mousePos = getPosition((IInputElement)target);

            isMouseOverTarget = bounds.Contains(mousePos);

            return isMouseOverTarget;
        }

#endregion

#region --- Event Handlers ---

        /// <summary>
        /// Creates a location under a generated unique name and opens it in the edit dialog as new.
        /// It is added to the manager only if the dialog is accepted. If the dialog is cancelled,
        /// nothing is added.
        /// </summary>
        private void buttonNew_Click(object sender, RoutedEventArgs e)
        {
            Location    location = null;
            string      locationName = null;

            // A null name means no unique name could be produced. This is only logged, and no
            // message is shown to the user.
            if (null == (locationName = LocationManager.Instance.UniqueNewLocationName()))
            {
                Global.Log.Error("Failed to generate unique name for new location");
                return;
            }

            if (null == (location = Location.Current(locationName)))
            {
                MessageNotification.Show(Strings.LocationsPageCouldNotCreateNewLocation,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
            }
            else if (true != EditLocation(location, true))
            {
                // Edit was cancelled, do nothing
            }
            else if (true != LocationManager.Instance.AddLocation(location))
            {
                MessageNotification.Show(Strings.LocationsPageCouldNotAddNewLocationToCollection,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
            }
            else
            {
                // This triggers the active location change event, but the active location does not actually change
                listViewLocations.SelectedItem = location;
            }
        }

        /// <summary>
        /// Deletes the selected location after a Yes/No confirmation, then reselects the active
        /// location. When the list has become empty, the selection is cleared instead.
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            Location    location  = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            // Ends quietly when the user declines, without showing any message.
            if (true != UserConfirmsDeletion(location.Name))
            {
                return;
            }

            if (true != LocationManager.Instance.DeleteLocation(location))
            {
                MessageNotification.Show(Strings.LocationsPageLocationDeletionFailed,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (0 < listViewLocations.Items.Count)
            {
                // This triggers the active location change event, but the active location does not actually change
                SelectActiveLocation();
            }
            else
            {
                // This triggers the select location change event, but the active location does not actually change
                listViewLocations.SelectedItem = null;
            }
        }

        /// <summary>
        /// Formats the location name into the prompt and returns the outcome of the Yes/No message
        /// as the confirmation.
        /// </summary>
        private bool UserConfirmsDeletion(string locationName)
        {
            return MessageNotification.Show(string.Format(Strings.LocationsPageAreYouSureYouWantToDeleteLocation,
                                                          locationName),
                                            Strings.LocationsPageConfirmDeletion,
                                            MessageBoxButton.YesNo,
                                            MessageBoxImage.Question);
        }

        /// <summary>
        /// Makes the selected location the manager's active one while a wait cursor is shown on
        /// this page.
        /// </summary>
        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            Cursor  currentCursor = Cursor;

            Cursor = Cursors.Wait;

            // The finally block puts the saved cursor back on every exit, including the early
            // returns after an error message.
            try
            {
                Location    location = (Location)listViewLocations.SelectedItem;

                if (null == location)
                {
                    MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                                Strings.Error,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Error);
                    return;
                }

                if (true != LocationManager.Instance.SetActiveLocation(location))
                {
                    MessageNotification.Show(Strings.LocationsPageErrorApplyingLocationSettings,
                                                Strings.Error,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Error);
                    return;
                }
            }
            finally
            {
                Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Wires the list's mouse-down and drop handlers in code, syncs the selection with the
        /// active location, sets control states and subscribes to manager changes. Any exception is
        /// logged rather than passed on.
        /// </summary>
        private void Page_Loaded(object sender,
                                 RoutedEventArgs e)
        {
            try
            {
                if (null != listViewLocations)
                {
                    // AllowDrop must be true for the list to receive the Drop events that
                    // listViewLocations_Drop handles.
                    listViewLocations.AllowDrop = true;
                    listViewLocations.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(listViewLocations_PreviewMouseLeftButtonDown);
                    listViewLocations.Drop += new DragEventHandler(listViewLocations_Drop);
                }

                SelectActiveLocation();
                EnableControls();

                // Subscribes last, after the first selection has been made by hand.
                LocationManager.Instance.PropertyChanged += new PropertyChangedEventHandler(LocationsPageLocationManagerPropertyChanged);
            }
            catch (Exception ex)
            {
                Global.Log.Error(string.Format(Strings.LocationsPageEventHandlerFailed, ex.Message));
            }
        }

        /// <summary>
        /// Removes the handlers added in Page_Loaded. This stops the manager's event from keeping a
        /// reference to this page and calling into it after the page is unloaded.
        /// </summary>
        private void Page_Unloaded(object sender,
                                   RoutedEventArgs e)
        {
            try
            {
                LocationManager.Instance.PropertyChanged -= LocationsPageLocationManagerPropertyChanged;

                if (null != listViewLocations)
                {
                    listViewLocations.PreviewMouseLeftButtonDown -= listViewLocations_PreviewMouseLeftButtonDown;
                    listViewLocations.Drop -= listViewLocations_Drop;
                }
            }
            catch (Exception ex)
            {
                Global.Log.Error(string.Format(Strings.LocationsPageEventHandlerFailed, ex.Message));
            }
        }

        /// <summary>
        /// Reacts only to the "ActiveLocation" property by resyncing the selection. All other
        /// property names are ignored.
        /// </summary>
        private void LocationsPageLocationManagerPropertyChanged(object sender,
                                                                 PropertyChangedEventArgs e)
        {
            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            switch (e.PropertyName)
            {
                case "ActiveLocation":      SelectActiveLocation();     break;
            }
        }

        /// <summary>
        /// Items.Refresh regenerates the list's items, so each row shows its location's current
        /// state again, such as which one is active.
        /// </summary>
        private void UpdateActiveLocationInListView()
        {
            listViewLocations.Items.Refresh();
        }

        /// <summary>
        /// Shows the location dialog modally, owned by the page's window. A null result from
        /// ShowDialog, as well as cancel, counts as false.
        /// </summary>
        private bool EditLocation(Location location, bool isNewLocation)
        {
            bool                    dialogResult = false;
            Dialogs.LocationDialog  locDialog    = null;

            if (null == location)
            {
                throw new ArgumentNullException("location");
            }

            if (null == (locDialog = new Dialogs.LocationDialog(location, isNewLocation)))
            {
                Global.Log.Error("Failed to create LocationDialog");
                return dialogResult;
            }

            locDialog.Owner = Window.GetWindow(this);

            dialogResult = locDialog.ShowDialog() ?? false;

            return dialogResult;
        }

        /// <summary>
        /// Same pattern as EditLocation, but with the rename dialog. Only an explicit true from
        /// ShowDialog is reported as success.
        /// </summary>
        private bool RenameLocation(Location location)
        {
            bool                            dialogResult = false;
            Dialogs.RenameLocationDialog    locDialog    = null;

            if (null == location)
            {
                throw new ArgumentNullException("location");
            }

            if (null == (locDialog = new Dialogs.RenameLocationDialog(location)))
            {
                Global.Log.Error("Failed to create RenameLocationDialog");
                return dialogResult;
            }

            locDialog.Owner = Window.GetWindow(this);

            dialogResult = locDialog.ShowDialog() ?? false;
            
            return dialogResult;
        }

        /// <summary>
        /// Edits the selected location in place, saves it under its name, and also saves the
        /// collection when the name changed. A selected location with a null name makes the handler
        /// return without doing anything.
        /// </summary>
        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            // The name from before the edit is kept so the code can tell whether the dialog
            // renamed the location.
            string      originalName = null;
            Location    location     = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (null == (originalName = location.Name))
            {
                return;
            }

            if (!EditLocation(location, false))
            {
                location.Dispose();
                return;
            }

            if (true != LocationManager.Instance.SaveLocation(location.Name))
            {
                MessageNotification.Show(Strings.LocationsPageErrorSavingLocation,
                                            Strings.Error,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                return;
            }

            // SaveLocation only covers the one location. When the name changed, Save stores the
            // whole collection as well.
            if (originalName != location.Name && (true != LocationManager.Instance.Save()))
            {
                MessageNotification.Show(Strings.LocationsPageErrorSavingLocation,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            // This triggers the select location change event, but the active location does not actually change
            listViewLocations.SelectedItem = location;

            // When the edited location is enabled and is the one currently active, it is applied
            // again. This keeps the active settings matched to the edited values.
            if ((true == location.IsEnabled) &&
                (null != LocationManager.Instance.ActiveLocation) &&
                LocationManager.Instance.ActiveLocation.Equals(location))
            {
                LocationManager.Instance.SetActiveLocation(location);
            }
        }

        /// <summary>
        /// Follows the same save steps as buttonEdit_Click, but uses the rename dialog and does not
        /// apply the location again afterwards.
        /// </summary>
        private void buttonRename_Click(object sender, RoutedEventArgs e)
        {
            string      originalName = null;
            Location    location     = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (null == (originalName = location.Name))
            {
                return;
            }

            if (!RenameLocation(location))
            {
                return;
            }

            if (true != LocationManager.Instance.SaveLocation(location.Name))
            {
                MessageNotification.Show(Strings.LocationsPageErrorSavingLocation,
                                            Strings.Error,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                return;
            }

            if (originalName != location.Name && (true != LocationManager.Instance.Save()))
            {
                MessageNotification.Show(Strings.LocationsPageErrorSavingLocation,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            // This triggers the select location change event, but the active location does not actually change
            listViewLocations.SelectedItem = location;
        }

        /// <summary>
        /// Only sets the window's owner to this page's window. It returns true whenever window is
        /// not null and throws otherwise.
        /// </summary>
        private bool ConfigureStyleWindowDialog(hpUIFramework.StyleWindow window)
        {
            bool    success = false;

            if (null == window)
            {
                throw new ArgumentNullException("window");
            }

            window.Owner = Window.GetWindow(this);

            success = true;

            return success;
        }

        /// <summary>
        /// Imports a location from a file in these steps: pick the file, check it exists and can be
        /// read, load it, rename it if the name is taken, add it, then select it. Each failure
        /// shows an error or logs and then stops.
        /// </summary>
        private void buttonImport_Click(object sender, RoutedEventArgs e)
        {
            Location            location = null;
            OpenFileDialog      openDialog = new OpenFileDialog();

            if (null == openDialog)
            {
                Global.Log.Error("Failed to create OpenFileDialog");
                return;
            }

            // Passing null as the name leaves the dialog's default file name as it is.
            if (true != ConfigureFileDialog(openDialog,
                                            Strings.LocationsPageSelectFileToImport,
                                            null)) // Filename
            {
                Global.Log.Error("Failed to configure OpenFileDialog");
                return;
            }

            // ShowDialog returns bool?, so both cancel and null end the import quietly.
            if (true != openDialog.ShowDialog(Window.GetWindow(this)))
            {
                return;
            }

            if (true != File.Exists(openDialog.FileName))
            {
                MessageNotification.Show(string.Format(Strings.LocationsPageFileDoesNotExist,
                                                       openDialog.FileName),
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (true != FileHelper.FileCanBeRead(openDialog.FileName))
            {
                MessageNotification.Show(string.Format(Strings.LocationsPageFileCannotBeRead,
                                                        openDialog.FileName),
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (null == (location = Location.Load(openDialog.FileName)))
            {
                MessageNotification.Show(Strings.LocationsPageErrorImportingFile,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (true != HandleLocationNameCollision(location))
            {
                Global.Log.Error("Failed to generate unique name for imported location");
                return;
            }
            
            if (true != LocationManager.Instance.AddLocation(location))
            {
                MessageNotification.Show(Strings.LocationsPageErrorImportingFile,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            // This triggers the active location change event, but the active location does not actually change
            listViewLocations.SelectedItem = location;
        }

        /// <summary>
        /// Keeps an imported location's name unique. If the name is already taken, the user is
        /// warned with the old and new names, and the location is renamed to the generated name.
        /// The result is true only if the new name is not already in the manager as well.
        /// </summary>
        private bool HandleLocationNameCollision(Location location)
        {
            bool    success = false;

            if (null == location)
            {
                throw new ArgumentNullException("location");
            }

            if (LocationManager.Instance.HasLocation(location.Name))
            {
                string      uniqueLocationName = LocationManager.Instance.UniqueImportedLocationName();

                MessageNotification.Show(string.Format(Strings.LocationsPageDuplicateNameWarning,
                                                       location.Name,
                                                       uniqueLocationName),
                                         Strings.Warning,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Warning);

                location.SetName(uniqueLocationName);

                success = !LocationManager.Instance.HasLocation(uniqueLocationName);
            }
            else
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Sets the title and a filter of the form "description (*.Location)|*.Location", so only
        /// files with that extension are listed. The file name is left unchanged when name is null.
        /// </summary>
        private bool ConfigureFileDialog(FileDialog dialog, string title, string name)
        {
            bool    success = false;

            if (null == dialog)
            {
                throw new ArgumentNullException("dialog");
            }
            
            if (null == title)
            {
                throw new ArgumentNullException("title");
            }

            dialog.Title = title;
            dialog.Filter = string.Format("{0} (*.Location)|*.Location", Strings.LocationsPageLocationFileDescription);

            if (null != name)
            {
                dialog.FileName = name;
            }
            
            success = true;

            return success;
        }

        /// <summary>
        /// Exports the selected location to a file the user picks. The save dialog starts with the
        /// location's name as the file name.
        /// </summary>
        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog      saveDialog = null;
            Location            location   = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                return;
            }

            if (null == (saveDialog = new SaveFileDialog()))
            {
                Global.Log.Error("Failed to create SaveFileDialog");
                return;
            }

            if (true != ConfigureFileDialog(saveDialog,
                                            Strings.LocationsPageSelectFileToExport,
                                            location.Name))
            {
                Global.Log.Error("Failed to configure SaveFileDialog");
                return;
            }

            if (true != saveDialog.ShowDialog(Window.GetWindow(this)))
            {
                return;
            }

            if (true != location.Export(saveDialog.FileName))
            {
                MessageNotification.Show(Strings.LocationsPageErrorExportingLocation,
                                         Strings.Error,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Takes the first newly selected item, or null when the selection was cleared, and sets
        /// control states from it. The event's own value is used instead of SelectedItem.
        /// </summary>
        private void listViewLocations_SelectionChanged(object sender,
                                                        SelectionChangedEventArgs e)
        {
            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            Location    selectedLocation = (0 < e.AddedItems.Count) ? (Location)e.AddedItems[0] : null;

            EnableControls(selectedLocation);
        }

        /// <summary>
        /// Derives every button and menu state from the given location. A read-only location shows
        /// View instead of Edit and cannot be deleted or moved. Apply needs an enabled location.
        /// For example, at index 0 of 3 items, Move Up is off (0 &lt; 0 fails) and Move Down is on
        /// (0 &lt; 2). The return value tells whether a location was given.
        /// </summary>
        private bool EnableControls(Location selectedLocation)
        {
            bool    hasSelectedLocation = (null != selectedLocation);
            // With no selection, the location is treated as read-only and disabled, so every
            // action that needs a location is switched off.
            bool    selectedIsReadOnly  = (hasSelectedLocation) ? selectedLocation.IsReadOnly : true;
            bool    selectedIsEnabled   = (hasSelectedLocation) ? selectedLocation.IsEnabled  : false;

            buttonNew.IsEnabled     =  true;
            buttonEdit.IsEnabled    =  hasSelectedLocation;
            buttonEdit.Content      =  (hasSelectedLocation && (true == selectedIsReadOnly))
                                            ? Strings.ButtonLabelView
                                            : Strings.ButtonLabelEditNoUnderscore;;
            buttonDelete.IsEnabled  = hasSelectedLocation && (true != selectedIsReadOnly);
            buttonApply.IsEnabled   = (true == hasSelectedLocation) ? selectedIsEnabled : false;
            buttonMoveUp.IsEnabled   = (hasSelectedLocation &&
                                        (true != selectedIsReadOnly) &&
                                        (0 < listViewLocations.SelectedIndex));
            buttonMoveDown.IsEnabled = (hasSelectedLocation &&
                                        (true != selectedIsReadOnly) &&
                                        (listViewLocations.SelectedIndex < listViewLocations.Items.Count - 1));

            // Each menu item mirrors its button. Rename follows Edit's enabled state, and Import
            // is always available.
            menuItemNew.IsEnabled    = buttonNew.IsEnabled;
            menuItemRename.IsEnabled = buttonEdit.IsEnabled;
            menuItemEdit.IsEnabled   = buttonEdit.IsEnabled;
            menuItemEdit.Header      = (hasSelectedLocation && (true == selectedIsReadOnly))
                                            ? Strings.View
                                            : Strings.Edit;
            menuItemDelete.IsEnabled = buttonDelete.IsEnabled;
            menuItemImport.IsEnabled = true;
            menuItemExport.IsEnabled = hasSelectedLocation;
            menuItemApply.IsEnabled  = buttonApply.IsEnabled;
            menuItemMoveUp.IsEnabled = buttonMoveUp.IsEnabled;
            menuItemMoveDown.IsEnabled = buttonMoveDown.IsEnabled;

            return hasSelectedLocation;
        }

        /// <summary>
        /// Overload for callers that have no event data; it reads the current selection from the
        /// list.
        /// </summary>
        private void EnableControls()
        {
            EnableControls((Location)listViewLocations.SelectedItem);
        }

        /// <summary>
        /// Selects the manager's active location, or the first item when the active one is missing
        /// from the list, or nothing when the list is empty. It then refreshes the rows.
        /// </summary>
        private void SelectActiveLocation()
        {
            // This triggers the select location change event, but the active location does not actually change
            listViewLocations.SelectedItem = LocationManager.Instance.ActiveLocation;

            // Force a valid selection index when the active location is not in the list
            if (null == listViewLocations.SelectedItem)
            {
                // Falls back to index 0 so an action button has a target whenever the list is not
                // empty. An empty list gets -1.
                listViewLocations.SelectedIndex = (0 < listViewLocations.Items.Count) ? 0 : -1;
            }

            UpdateActiveLocationInListView();
        }

        /// <summary>
        /// A left double click on a selected item runs the Edit button's handler, which does not
        /// use its sender or event arguments.
        /// </summary>
        private void listViewLocations_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            MouseButton mouseButton = e.ChangedButton;
            if (MouseButton.Left != mouseButton)
            {
                return; // Not a left button double-click
            }

            // Edit the selected list item
            Location    location = (Location)listViewLocations.SelectedItem;
            if (null != location)
            {
                buttonEdit_Click(null, null);
            }
        }

        /// <summary>
        /// Keyboard shortcuts for the list: Delete removes the selection, Insert creates a new
        /// location and Return edits the selection. Delete and Return do nothing when no item is
        /// selected.
        /// </summary>
        private void listViewLocations_KeyDown(object sender, KeyEventArgs e)
        {
            if (null == e)
            {
                throw new ArgumentNullException("e");
            }

            Location    location = (Location)listViewLocations.SelectedItem;

            switch (e.Key)
            {
                case Key.Delete: // Delete selected list item
                    {
                        if (null != location)
                        {
                            buttonDelete_Click(null, null);
                        }
                        break;
                    }

                case Key.Insert: // Create a new list item
                    {
                        buttonNew_Click(null, null);
                        break;
                    }

                case Key.Return: // Edit the selected list item
                    {
                        if (null != location)
                        {
                            buttonEdit_Click(null, null);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The Space key goes to the same enable toggle as a click on the check box. Marking it
        /// handled keeps the list from also treating Space as a selection key.
        /// </summary>
        private void listViewLocations_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Join the check box event handler code with space bar events
                case Key.Space:
                    {
                        listViewLocations_CheckBoxClick(null, null);
                        e.Handled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Asks the manager to move the selection one place up, then updates the control states,
        /// because the move buttons depend on the selected index.
        /// </summary>
        private void buttonMoveUp_Click(object sender, RoutedEventArgs e)
        {
            Location location = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                            Strings.Error,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                return;
            }

            LocationManager.Instance.MoveLocationUp(location);
            EnableControls();
        }

        /// <summary>
        /// Mirror of buttonMoveUp_Click, asking the manager to move the selection down instead.
        /// </summary>
        private void buttonMoveDown_Click(object sender, RoutedEventArgs e)
        {
            Location location = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                MessageNotification.Show(Strings.LocationsPageNoLocationSelected,
                                            Strings.Error,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Error);
                return;
            }

            LocationManager.Instance.MoveLocationDown(location);
            EnableControls();
        }

        /// <summary>
        /// Toggles whether the selected location is enabled and saves the location. Read-only
        /// locations and an empty selection are only logged. The sender and event arguments are
        /// used only for tracing, so callers can pass null.
        /// </summary>
        private void listViewLocations_CheckBoxClick(object sender, RoutedEventArgs e)
        {
            Global.Log.TraceIn("sender={0}, e={1}", sender, e);

            Location    location = (Location)listViewLocations.SelectedItem;

            if (null == location)
            {
                Global.Log.Verbose("No list view item selected");
            }
            else if (location.IsReadOnly)
            {
                Global.Log.Verbose("Location \"{0}\" is read-only, ignoring check box click", location.Name);
            }
            else
            {
                Global.Log.Verbose("Location \"{0}\" is not read-only", location.Name);

                // If the location being disabled is the active one, the active location is cleared
                // first, so a disabled location does not stay active.
                if (location.IsEnabled &&
                    (LocationManager.Instance.ActiveLocation == location))
                {
                    Global.Log.Verbose("Deactivating active location \"{0}\"", location.Name);
                    LocationManager.Instance.SetActiveLocation(null);
                }

                Global.Log.Verbose("Toggling enabled state of location \"{0}\"", location.Name);
                location.IsEnabled = !location.IsEnabled;
                location.Save();

                // Updates the control states, since Apply's state depends on IsEnabled.
                EnableControls();
            }

            Global.Log.TraceOut();
        }

#endregion
    }
}
