using System;
using System.Data;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Xml;
using IXVEVO.Mobile.Data;
using IXVEVO.Mobile.Extensions;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Preferences;

namespace IXVEVO.Mobile.Locations
{
	/// <summary>
	/// This class provides access to a set (which is actually a collection-derived object)
	/// of <see cref="Location"/> objects.
	/// </summary>
	public class LocationManager : ViewModelBase, IDisposable
	{
		#region File and Directory Names
		/// <summary>
		/// The simple name (without path or directory) of the file containing XML indicating which
		/// individual <see cref="Location"/> objects should be loaded at initialization time.
		/// </summary>
		public const String FileName = "LocationManager.idx";

		/// <summary>
		/// The full path (without file name or extension) of the directory containing XML indicating which
		/// individual <see cref="Location"/> objects should be loaded at initialization time.
		/// </summary>
		public static readonly String Directory = System.IO.Path.GetDirectoryName(Location.FileNamePattern);
		#endregion File and Directory Names

		#region External Type Name Constants
		/// <summary>
		/// The XML document root node name for an instance of this type.
		/// </summary>
		private const String _locationManagerNodeName = "LocationManager";

		#endregion External Type Name Constants

		#region Public Properties
		/// <summary>
		/// A collection of available <see cref="Location"/> objects.
		/// </summary>
		public ObservableCollection<Location> LocationList {
			get {
				return _locationList;
			}
			private set {
				if (ReferenceEquals(value,_locationList)) return;
				_locationList = value;
				OnPropertyChanged("LocationList");
			}
		}
		private ObservableCollection<Location> _locationList = null;

		/// <summary>
		/// A read-only collection of <see cref="Location"/> objects created by filtering the
		/// <see cref="LocationList"/> public property to include only those that are enabled.
		/// </summary>
		public ReadOnlyObservableCollection<Location> EnabledLocationList {
			get {
				return _enabledLocationList;
			}
		}
		private ReadOnlyObservableCollection<Location> _enabledLocationList = null;

		/// <summary>
		/// The location object matching the currently active profile, or null if
		/// there is no active profile or the active profile has no associated location.
		/// </summary>
		public Location ActiveLocation {
			get {
				return _activeLocation;
			}
			private set {
				if (ReferenceEquals(value,_activeLocation)) return;
				_activeLocation = value;
				OnPropertyChanged("ActiveLocation");
			}
		}
		private Location _activeLocation = null;
		#endregion Public Properties

		#region FileSystemWatcher Data Members
		/// <summary>
		/// The <see cref="FileSystemWatcher"/> object used to keep track of changes to location files.
		/// </summary>
		private FileSystemWatcher _fileWatcher = null;

		/// <summary>
		/// The <see cref="FileSystemWatcher"/> object used to keep track of whether a directory into which
		/// location files will be saved has been created or deleted.
		/// </summary>
		private FileSystemWatcher _directoryWatcher = null;
		#endregion FileSystemWatcher Data Members

		#region Singleton Pattern Support, Creation, Initialization, and Deinitialization
		/// <summary>
		/// The singleton instance of this class.
		/// </summary>
		public static readonly LocationManager Instance = new LocationManager();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <exception cref="Exception">
		/// Thrown if object initialization fails.
		/// </exception>
		private LocationManager() {
			Global.Log.TraceIn();

			var success = Initialize();
			if (!success) {
				throw new Exception("Object not initialized");
			}

			Global.Log.TraceOut();
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~LocationManager() {
			Dispose();
		}

		/// <summary>
		/// Frees any resources owned by this object.
		/// </summary>
		public void Dispose() {
			Deinitialize();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Perform object initialization actions.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool Initialize() {
			Global.Log.TraceIn();
			var overallSuccess = false;

			LocationList = new ObservableCollection<Location>();
			if (LocationList == null) {
				Global.Log.Error("Failed to create location list");
			} else {
				Load();

				FirstRunProcessing();
	
				RestoreActiveLocation();

				var success = InitializeWatchers();
				if (!success) {
					Global.Log.Error("Failed to initialize file system watcher");
				} else {
					overallSuccess = true;
				}
			}

			Global.Log.TraceOut("Returning: {0}", overallSuccess);
			return overallSuccess;
		}

		/// <summary>
		/// Attempts to save the active location name to the appropriate user preference.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool SaveActiveLocation(Location location) {
			bool success = false;
			var locationName = (location == null || String.IsNullOrEmpty(location.Name)) ? String.Empty : location.Name;
			
			// If the new value is the same as the last saved value, then do nothing at all
			if (LocationPreferences.Instance.ActiveLocation.Value == locationName) {
				success = true;
			} else {
				LocationPreferences.Instance.ActiveLocation.Value = locationName;
				success = (LocationPreferences.Instance.ActiveLocation.Value == locationName);
			}
			return success;
		}

		/// <summary>
		/// Attempts to activate the last active profile.
		/// </summary>
		/// <returns>
		/// True if there was no previously saved active profile, or if the previously
		/// saved active profile was successfully enabled, otherwise false.
		/// </returns>
		private bool RestoreActiveLocation() {
			bool success = false;
			Location location = null;
			var locationName = LocationPreferences.Instance.ActiveLocation.Value;

			// If there is no active profile saved, then no need to do anything else
			if (String.IsNullOrEmpty(locationName)) {
				success = true;

			// If we can't activate the previously saved profile, then we can't - log problem and
			// return failure result
			} else if ((location = GetLocation(locationName)) == null) {
				Global.Log.Error("Failed to find previously active location {0}",locationName);

			// If the previously saved location was disabled, clear it and return success, with warning
			} else if (!location.IsEnabled) {
				LocationPreferences.Instance.ActiveLocation.Value = String.Empty;
				Global.Log.Warning("Previously active location {0} is not enabled",locationName);

			// If we can't connect the argument object with the list (uh-oh) then we have big problem
			} else if (!ReferenceEquals(location,_activeLocation = location)) {
				Global.Log.Error("Failed to activate previously active location {0}",locationName);
			} else {
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Perform object deinitialization.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool Deinitialize() {
			var success = DeinitializeWatchers();
			return success;
		}

		/// <summary>
		/// Begin managing policy.
		/// </summary>
		/// <returns>
		/// True iff settings successfully applied.
		/// </returns>
		public bool Start() {
			var success = true;
			return success;
		}
		#endregion Singleton Pattern Support, Creation, Initialization, and Deinitialization

		#region Location Management Methods
		/// <summary>
		/// Attempts to activate a particular location object.
		/// </summary>
		/// <param name="location">
		/// Location object to make active, or null to deactivate the active one.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		public bool SetActiveLocation(Location location) {
			bool success = false;

			// Deactivate by supplying null
			if (location == null) {
				ActiveLocation = null;
				SaveActiveLocation(null);

			// Otherwise, reject if the argument object is not in the list
			} else {
				if (!_locationList.Contains(location)) {
					throw new ArgumentException("Location not found in collection");

				// Otherwise, attempt to activate the new location
				} else if (!location.Activate()) {
					Global.Log.Error("Failed to activate location {0}",StringHelper.NullProxy(location.Name));

				// Otherwise, update the local active location reference and save the active location name
				} else { 
					ActiveLocation = location;
					SaveActiveLocation(ActiveLocation);
				}
			}

			/* Set success to true if the argument object is contained in the list, and is now the active location
			 * Also, success if caller attempted to deactivate the active location successfully */
			success = ReferenceEquals(ActiveLocation,location);

			return success;
		}

		/// <summary>
		/// Delete a location object from the list and free any persistent resources it occupies.
		/// </summary>
		/// <param name="location">
		/// The location object to be deleted.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		public bool DeleteLocation(Location location) {
			bool success = false;

			if (location == null) throw new ArgumentNullException("location");
			if (!_locationList.Contains(location)) {
				Global.Log.Error("Location \"{0}\" not contained in collection",StringHelper.NullProxy(location.Name));

			// If the location is active, try to deactivate it - we cannot delete an active location
			} else if (ReferenceEquals(location,ActiveLocation) && !SetActiveLocation(null)) {
				Global.Log.Error("Failed to deactivate active location \"{0}\"",StringHelper.NullProxy(location.Name));

			// Otherwise, try to destruct the object itself, responsible for any required file deletion, etc.
			} else if (!location.Delete()) {
				Global.Log.Error("Failed to free persistent resources for location \"{0}\"",StringHelper.NullProxy(location.Name));

			/* Otherwise, remove it from the collection
			 * If argument object is found in the collection, return it
			 * Otherwise, if removing by name failed or was canceled, return null */
			} else if (RemoveLocation(location.Name) == null) {
				Global.Log.Error("Failed to remove location \"{0}\" from list",StringHelper.NullProxy(location.Name));

			/* If object is still in the list after removing it by name, return false, error already output */
			} else if (LocationList.Contains(location)) {
				Global.Log.Error("Location \"{0}\" is still in list after attempted deletion",StringHelper.NullProxy(location.Name));

			// Otherwise, save the collection as a whole
			} else if (!Save()) {
				Global.Log.Error("Failed to save location list after deleting location \"{0}\"",location.Name);

			// Otherwise, return success
			} else {
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Determines whether the location list contains a location with a specified name.
		/// </summary>
		/// <param name="locationName">
		/// The location name for which to search.
		/// </param>
		/// <returns>
		/// True if the list contains a <see cref="Location"/> with the indicated name, otherwise false.
		/// </returns>
		public bool HasLocation(String locationName) {
			bool hasLocation = (null != GetLocation(locationName));
			return hasLocation;
		}
			
		/// <summary>
		/// Obtain the <see cref="Location"/> object having a particular name.
		/// </summary>
		/// <param name="locationName">
		/// The name of the location for which to search.
		/// </param>
		/// <returns>
		/// A reference to the matching <see cref="Location"/> object, or null
		/// if there was no matching <see cref="Location"/> object.
		/// </returns>
		public Location GetLocation(String locationName) {
			var index = GetLocationIndex(locationName);
			var location = (0 > index) ? null : _locationList[index];
			return location;
		}
			
		/// <summary>
		/// Obtain the index at which a <see cref="Location"/> object having a particular name is located.
		/// </summary>
		/// <param name="locationName">
		/// The name of the location for which to search.
		/// </param>
		/// <returns>
		/// The collection index of the matching <see cref="Location"/> object, or -1 if
		/// there was no matching <see cref="Location"/> object.
		/// </returns>
		public int GetLocationIndex(String locationName) {
			var locationIndex = -1;

			if (locationName == null) throw new ArgumentNullException("locationName");

			if (null != _locationList) {
				var ndx = 0;
				foreach (var loc in _locationList) {
					if (loc.IsNamed(locationName)) {
						locationIndex = ndx;
						break;
					}
					ndx += 1;
				}
			}
			return locationIndex;
		}
			
		/// <summary>
		/// Load files from disk, discarding currently-loaded objects.
		/// </summary>
		/// <returns>
		///  True if successful, otherwise false.
		/// </returns>
		public bool Load() {
			var overallSuccess = true;

			// Make sure we don't have previously-loaded objects from a different directory confusing us
			ClearList();

			// Obtain file name of file describing locations to load
			var filePathName = Path.GetDirectoryName(Location.FileNamePattern) + "\\" + FileName;

			// If the location file does not exist, treat this as a warning (it is the normal state initially)
			if (!File.Exists(filePathName)) {
				Global.Log.Information("File {0} not found",LocationManager.FileName);

			// Otherwise, attempt to load the specified locations, if any were not loaded
			} else if (!LoadLocationsInFile()) {
				overallSuccess = false;
			}

			// Attempt to load any location files that may have reasonable names but were not in the LocationManager file
			if (!LoadLocationsNotInFile()) {
				overallSuccess = false;
			}

			//Save the normalized list state (creates LocationManager file if it didn't already exist, deletes any references to missing location files, etc.)
			Save();

			return overallSuccess;
		}

		/// <summary>
		/// Attempt to deinitialize any location objects in the managed list and then remove them from the list.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		/// <remarks>
		/// This method has no effect on any files describing the saved locations.
		/// </remarks>
		public bool ClearList() {
			bool success = true;

			if (_locationList == null) throw new ArgumentException("profileList is null");

			// Attempt to deinitialize the list members
			foreach (var loc in _locationList) {
				success &= loc.Dispose();
			}

			// Clear the list regardless of whether deinitialization of the list members was successful
			_locationList.Clear();

			UpdateEnabledLocationList();

			// Return success even when deinitialization of location objects failed, because list is cleared
			success = true;
			return success;
		}

		/// <summary>
		/// Create a new <see cref="Location"/> object based on current system settings that is added to
		/// the managed collection, and saved to a file.
		/// </summary>
		/// <param name="name">
		/// The name to use for the new <see cref="Location"/> object.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		public bool CreateLocation(String name) {
			bool success = false;

			var location = new Location(name);
			if (location == null) {
				Global.Log.Error("Could not allocate new location");
			} else if (!location.GetCurrent()) {
				Global.Log.Error("Could not capture system settings");
			} else if (!AddLocation(location)) {
				Global.Log.Error("Could not add new location to the list");
			} else if (!Save()) {
				Global.Log.Error("Could not save locations in list");
			} else {
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Saves all <see cref="Location"/> objects in the managed list to files.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false (if any file failed to save, all other files
		/// are made read-only even if their content changed, because according to the retval
		/// this method itself considered a failure).
		/// </returns>
		/// <remarks>
		/// This method also updates the LocationManager index file with a list of all existing
		/// <see cref="Location"/> objects.
		/// </remarks>
		public bool Save() {
			bool overallSuccess = true;

			if (_locationList == null) throw new ArgumentException("profile list is null");

			// Attempt to save all writable profile objects
			foreach (Location loc in _locationList) {
				if (!loc.IsReadOnly && !loc.Save()) overallSuccess = false;
			}

			if (!SaveList()) overallSuccess = false;

			return overallSuccess;
		}
			
		/// <summary>
		/// Attempt to save the location object having a specified name.
		/// </summary>
		/// <param name="locationName">
		/// The name of the location object to search for.
		/// </param>
		/// <returns>
		/// True iff a location named <see cref="locationName"/> exists and was successfully
		/// saved.
		/// </returns>
		public bool SaveLocation(String locationName) {
			var success = false;
			var location = GetLocation(locationName);
			if (location == null) {
				Global.Log.Error("No location named {0} exists",StringHelper.NullProxy(locationName));
			} else {
				success = location.Save();
			}
			return success;
		}

		/// <summary>
		/// Adds an existing <see cref="Location"/> object to the end of the managed list, and saves it to a file.
		/// </summary>
		/// <param name="location">
		/// The <see cref="Location"/> object to be added.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		/// <remarks>
		/// This method also updates the LocationManager index file with a list of all existing
		/// <see cref="Location"/> objects.
		/// </remarks>
		public bool AddLocation(Location location) {
			bool success = false;

			if (location == null) throw new ArgumentNullException("location");
			if (HasLocation(location.Name)) {
				Global.Log.Error("A location named {0} already exists",location.Name);

			// Internal function takes care of duplicate name check, list null check, etc.
			} else if (InternalAddLocation(location)) {
				if (!Save()) {
					Global.Log.Error("Failed to save LocationManager list");
				} else {
					success = true;
				}
			}

			return success;
		}
		
		/// <summary>
		/// Attempts to change the name of one <see cref="Location"/> object in the managed list.
		/// </summary>
		/// <param name="oldName">
		/// The name by which the location is currently known.
		/// </param>
		/// <param name="newName">
		/// The new name to assign.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		public bool RenameLocation(String oldName,String newName) {
			var success = false;
			Location location = null;

			if (_locationList == null) { throw new ArgumentException("Location list is null"); }
			if (String.IsNullOrEmpty(oldName)) {
				Global.Log.Error("Old location name \"{0}\" is null or empty",StringHelper.NullProxy(oldName));
			} else if (String.IsNullOrEmpty(newName)) {
				Global.Log.Error("New location name \"{0}\" is null or empty",StringHelper.NullProxy(newName));
			} else if (0 == Location.CompareNames(oldName,newName)) {
				Global.Log.Error("Both old and new location names are \"{0}\"",oldName);
			} else if (!HasLocation(oldName)) {
				Global.Log.Error("No location named \"{0}\" could be found",oldName);
			} else if (HasLocation(newName)) {
				Global.Log.Error("A location named \"{0}\" already exists",newName);
			} else if (!Location.IsValidName(newName)) {
				Global.Log.Error("\"{0}\" is an illegal location name",newName);
			} else if ((location = GetLocation(oldName)) == null) {
				Global.Log.Error("Unable to obtain object for location name \"{0}\"",oldName);
			} else if (!location.Rename(newName)) {
				Global.Log.Error("Failed to rename location from \"{0}\" to \"{1}\"",oldName,newName);
			} else if (!HasLocation(newName)) {
				Global.Log.Error("Location \"{0}\" does not appear in list after being renamed from \"{1}\"",newName,oldName);
			} else if (!Save()) {
				Global.Log.Error("Failed to save location list after renaming Location object from \"{0}\" to \"{1}\"",oldName,newName);
			} else {
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Attempts to remove a location from the managed list *without* deleting the files
		/// which specify it.
		/// </summary>
		/// <param name="name">
		/// The name of the <see cref="Location"/> object to be removed.
		/// </param>
		/// <returns>
		/// The <see cref="Location"/> object removed, or null if the object specified was
		/// not found.
		/// </returns>
		public Location RemoveLocation(String name) {
			Location location = null;
			var locationIndex = -1;

			if (_locationList == null) { throw new ArgumentException("location list is null"); }

			// No name matches.. fine, file doesn't even exist, etc.
			if (0 > (locationIndex = GetLocationIndex(name))) {
				Global.Log.Error("Location \"{0}\" is not in list",StringHelper.NullProxy(name));
			} else {
				location = _locationList[locationIndex];

				_locationList.RemoveAt(locationIndex);

				// Updating the enabled location list is NOT optional
				UpdateEnabledLocationList();
			}

			return location;
		}
		#endregion Location Management Methods

		#region Miscellaneous Helper Methods
		/// <summary>
		/// Obtains a unique default name to be used for a newly-created <see cref="Location"/> object.
		/// </summary>
		/// <returns>
		/// The unique new location name.
		/// </returns>
		public string UniqueNewLocationName()
		{
			var uniqueNewLocationName = UniqueLocationName(Location.DefaultNewName);
			return uniqueNewLocationName;
		}

		/// <summary>
		/// Obtains a unique default name to be used for a newly-imported <see cref="Location"/> object.
		/// </summary>
		/// <returns>
		/// The unique new location name.
		/// </returns>
		public string UniqueImportedLocationName()
		{
			var uniqueNewLocationName = UniqueLocationName(Location.DefaultImportedName);
			return uniqueNewLocationName;
		}

		/// <summary>
		/// Move the list item at a particular index one element higher in the list.
		/// </summary>
		/// <param name="location">
		/// The location object to be moved to a higher list position.
		/// </param>
		/// <returns>
		/// The new (current) index of the location object, or -1 if there was a
		/// move error.
		/// </returns>
		public int MoveLocationUp(Location location) {
			var index = -1;

			if (location == null) throw new ArgumentNullException("location");
			if (0 > (index = GetLocationIndex(location.Name))) {
				Global.Log.Error("Location \"{0}\" is not in the list",StringHelper.NullProxy(location.Name));
			} else if (0 != index) {
				_locationList.Move(index,--index);
				UpdateEnabledLocationList();
				Save();
			}

			return index;
		}

		/// <summary>
		/// Move the list item at a particular index one element lower in the list.
		/// </summary>
		/// <param name="location">
		/// The location object to be moved to a lower list position.
		/// </param>
		/// <returns>
		/// The new (current) index of the location object, or -1 if there was a
		/// move error.
		/// </returns>
		public int MoveLocationDown(Location location) {
			var index = -1;

			if (location == null) throw new ArgumentNullException("location");
			if (0 > (index = GetLocationIndex(location.Name))) {
				Global.Log.Error("Location \"{0}\" is not in the list",StringHelper.NullProxy(location.Name));
			} else if (index < _locationList.Count - 1) {
				_locationList.Move(index,++index);
				UpdateEnabledLocationList();
				Save();
			}

			return index;
		}

		/// <summary>
		/// Move a <see cref="Location"/> object in the list from one index to another.
		/// </summary>
		/// <param name="oldIndex">
		/// The index of the object to be moved.
		/// </param>
		/// <param name="newIndex">
		/// The index where the object should be moved to.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		public bool MoveLocation(int oldIndex,int newIndex) {
			bool success = false;

			// Out of range is an exception
			if (oldIndex < 0 || oldIndex >= LocationList.Count) {
				throw new ArgumentOutOfRangeException("oldIndex");
			}

			// Out of range is an exception
			if (newIndex < 0 || newIndex >= LocationList.Count) {
				throw new ArgumentOutOfRangeException("newIndex");
			}

			// Indices in range and not equal!
			LocationList.Move(oldIndex,newIndex);

			// Updating the enabled location list is NOT optional
			UpdateEnabledLocationList();

			success = Save();

			return success;
		}
		
		/// <summary>
		/// Any processing required on the first run of the application.
		/// </summary>
		/// <returns>
		/// True iff processing completed successfully
		/// </returns>
		private bool FirstRunProcessing() {
			Global.Log.TraceIn();
			var overallSuccess = false;
			Location originalSettings = null;

			// Only execute this logic block if this is the user's first run
			if (!Global.FirstUserRun.IsFirstRun) {
				Global.Log.Verbose("Not first run for user");

			// Otherwise, if there is already a location named Original Settings, then
			// something is wrong
			} else if (HasLocation(Resource.Properties.Strings.LocationOriginalSettings)) {
				Global.Log.Information("A location named \"{0}\" already exists",Resource.Properties.Strings.LocationOriginalSettings);

			// Otherwise, attempt to create an "Original Settings" Location object
			} else if ((originalSettings = CreateDefaultLocation(Resource.Properties.Strings.LocationOriginalSettings)) == null) {
				Global.Log.Error("Failed to get default location settings during first run");

			// Otherwise, attempt to add new default profile (to start of list)
			} else if (!AddLocationAtIndex(0,originalSettings)) {
				Global.Log.Error("Failed to add default location to collection");

			// Otherwise, attempt to save profiles in collection, including new default profile
			} else if (!Save()) {
				Global.Log.Error("Failed to save default profile");

			// Otherwise, completed successfully
			} else {
				Global.Log.Information("Successfully created default location \"{0}\" for user's first run",originalSettings.Name);
				overallSuccess = true;
			}

			Global.Log.TraceOut("Returning: {0}",overallSuccess);
			return overallSuccess;
		}

		/// <summary>
		/// Attempt to create a default <see cref="Location"/> object reflecting
		/// the current system settings.
		/// </summary>
		/// <param name="name">
		/// The name of the new <see cref="Location"/> object to be created.
		/// </param>
		/// <returns>
		/// The new <see cref="Location"/> object if successful, otherwise null.
		/// </returns>
		private Location CreateDefaultLocation(String name) {
			Location location = null;
		
			if (name == null) throw new ArgumentNullException("name");
			
			// If we failed to obtain the current system settings, return null object now
			if ((location = Location.Current(name)) == null) {
				Global.Log.Error("Failed to get current system settings");

			// Otherwise, we successfully obtained the new default location object
			} else {
				location.IsEnabled = false;
				if (location.Trigger != null)
				{
					location.Trigger.LanEnabled = false;
					location.Trigger.WwanEnabled = false;
					location.Trigger.WlanEnabled = false;
				}
			}

			return location;
		}

		/// <summary>
		/// Inserts a <see cref="Location"/> object into the managed list at a given index.
		/// </summary>
		/// <param name="index">
		/// The list index at which to insert the object.
		/// </param>
		/// <param name="location">
		/// The <see cref="Location"/> object to be inserted.
		/// </param>
		private bool AddLocationAtIndex(int index,Location location) {
			bool success = false;

			if (location == null) throw new ArgumentNullException("location");

			// If the collection is not created, create it now (don't wait for it to load from XML,
			// because this function may be called too early in the object (or application) lifecycle
			if (null == _locationList) {
				if ((_locationList = new ObservableCollection<Location>()) == null) {
					Global.Log.Error("Failed to create location list");
					return success;
				}
			}

			if (index < 0 || index > _locationList.Count) {
				throw new ArgumentOutOfRangeException("index");

			// Add the new profile to the location list in memory
			} else {
				_locationList.Insert(index,location);
				success = true;
			}

			return success;
		}
		
		/// <summary>
		/// Initialize all watchers that monitor profile directory for file changes.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool InitializeWatchers() {
			bool success = false;

			try {
				// Create the LocationManager directory if it did not exist
				if (CreateDirectory()) {

					// Ensure that FileSystemWatcher objects are created
					InitializeFileWatcher();
					InitializeDirectoryWatcher();

					// Report success if everything worked
					success = true;
				}
			} catch (Exception exception) {
				Global.Log.Error("Exception: " + exception.Message);
			}

			return success;
		}

		/// <summary>
		/// Initialize file change watcher.
		/// </summary>
		/// <returns>
		/// True iff completed successfully.
		/// </returns>
		private bool InitializeFileWatcher() {
			bool success = true;

			// Ensure the file watcher exists and is configured
			DeinitializeFileWatcher();

			// Create monitor of file changes for location files
			_fileWatcher = new FileSystemWatcher(Directory,Path.GetFileName(Location.FileNamePattern));

			// Hook up event handlers as required
			_fileWatcher.Changed += new FileSystemEventHandler(OnFileChanged);
			_fileWatcher.Created += new FileSystemEventHandler(OnFileChanged);
			_fileWatcher.Deleted += new FileSystemEventHandler(OnFileChanged);
			_fileWatcher.Renamed += new RenamedEventHandler(OnFileRenamed);

			_fileWatcher.EnableRaisingEvents = true;
			return success;
		}

		/// <summary>
		/// Initialize directory change watcher.
		/// </summary>
		/// <returns>
		/// True iff completed successfully.
		/// </returns>
		private bool InitializeDirectoryWatcher() {
			bool success = true;

			// Ensure the directory watcher exists and is configured
			DeinitializeDirectoryWatcher();

			// Create monitor of changes to the parent of the location directory, NOT to the location directory
			var directoryName = (new DirectoryInfo(Directory)).Parent.FullName;
			_directoryWatcher = new FileSystemWatcher(directoryName);

			// Hook up event handlers as required
			_directoryWatcher.Created += new FileSystemEventHandler(OnDirectoryChanged);
			_directoryWatcher.Deleted += new FileSystemEventHandler(OnDirectoryChanged);
			_directoryWatcher.Renamed += new RenamedEventHandler(OnDirectoryRenamed);

			_directoryWatcher.EnableRaisingEvents = true;
			return success;
		}

		/// <summary>
		/// Deinitialize watchers that monitor profile directory for file changes.
		/// </summary>
		/// <returns>
		/// True iff completed successfully.
		/// </returns>
		private bool DeinitializeWatchers() {
			bool success = true;

			// Freeing null objects always succeeds, so no need to check return values
			DeinitializeFileWatcher();
			DeinitializeDirectoryWatcher();

			return success;
		}

		/// <summary>
		/// Free file watcher if it exists.
		/// </summary>
		/// <returns>
		/// True iff completed successfully.
		/// </returns>
		private bool DeinitializeFileWatcher() {
			bool success = false;

			// Only do something if there is something to do something with
			if (null != (_fileWatcher)) {
				_fileWatcher.EnableRaisingEvents = false;
				_fileWatcher.Changed -= new FileSystemEventHandler(OnFileChanged);
				_fileWatcher.Created -= new FileSystemEventHandler(OnFileChanged);
				_fileWatcher.Deleted -= new FileSystemEventHandler(OnFileChanged);
				_fileWatcher.Renamed -= new RenamedEventHandler(OnFileRenamed);
				_fileWatcher = null;
				success = true;
			}
			return success;
		}

		/// <summary>
		/// Free directory watcher if it exists.
		/// </summary>
		/// <returns>
		/// True iff completed successfully.
		/// </returns>
		private bool DeinitializeDirectoryWatcher() {
			bool success = false;

			// Only do something if there is something to do something with
			if (null != (_directoryWatcher)) {
				_directoryWatcher.EnableRaisingEvents = false;
				_directoryWatcher.Created -= new FileSystemEventHandler(OnDirectoryChanged);
				_directoryWatcher.Deleted -= new FileSystemEventHandler(OnDirectoryChanged);
				_directoryWatcher.Renamed -= new RenamedEventHandler(OnDirectoryRenamed);
				_directoryWatcher = null;
				success = true;
			}
			return success;
		}
		
		/// <summary>
		/// Create the directory where persisted XML objects reside.
		/// </summary>
		/// <returns>
		/// True if directory exists or was successfully created, else false.
		/// </returns>
		private static bool CreateDirectory() {
			bool success = false;

			try {

				if (System.IO.Directory.Exists(Directory)) {
					success = true;
				} else if (null == System.IO.Directory.CreateDirectory(Directory)) {
					Global.Log.Error("Failed to create directory {0}",Directory);
				} else if (System.IO.Directory.Exists(Directory)) {
					success = true;
				} else {
					Global.Log.Error("Failed to create directory {0}",Directory);
				}
			} catch (Exception exception) {
				Global.Log.Error("Exception: " + exception.Message);
			}

			return success;
		}
		
		/// <summary>
		/// Generates a unique <see cref="Location"/> name based on a particular root name.
		/// </summary>
		/// <param name="baseName">
		/// The root location name.
		/// </param>
		/// <returns>
		/// The new unique location name, derived from the root name.
		/// </returns>
		private string UniqueLocationName(string baseName){
			string uniqueNewLocationName = null;

			if (null == baseName) throw new ArgumentNullException("baseName");

			uniqueNewLocationName = baseName;
			var nextNameIndex = 2;
			while(HasLocation(uniqueNewLocationName)) {
				uniqueNewLocationName = baseName + " " + nextNameIndex.ToString();
				nextNameIndex++;
			}

			return uniqueNewLocationName;
		}
		#endregion Miscellaneous Helper Methods

		#region XML Serialization and Deserialization
		/// <summary>
		/// Converts a <see cref="LocationManager"/> object into an XML document object.
		/// </summary>
		/// <returns>
		/// The new XML document if data was successfully converted, otherwise null.
		/// </returns>
		private System.Xml.XmlDocument ToXml() {
			System.Xml.XmlDocument document = null;
			System.Xml.XmlDocument newDocument = null;
			System.Xml.XmlNode rootNode = null;

			// Create the document object and and add the first XML element to it
			if ((newDocument = XmlHelper.NewDocument(true,"\r\n\tThis file was automatically generated by IXVEVO Connection Manager.\r\n\tIt is STRONGLY ADVISED that you do not edit it manually.\r\n",_locationManagerNodeName)) == null) {
				Global.Log.Error("Failed to create XML document object for LocationManager");
			} else if ((rootNode = newDocument.DocumentElement) == null) {
				Global.Log.Error("Failed to get XML document element for LocationManager");

			// Otherwise, attempt to insert the location list as XML
			} else if (AppendXmlForLocationList(rootNode)) {
				document = newDocument;
			}

			return document;
		}

		/// <summary>
		/// Adds XML element(s) representing the collection of managed <see cref="Location"/> objects.
		/// </summary>
		/// <param name="root">
		/// The XML element underneath which the collection element may be added.
		/// </param>
		/// <returns>
		/// True iff serialization was successful.
		/// </returns>
		private bool AppendXmlForLocationList(System.Xml.XmlNode root) {
			bool success = true;

			if (root == null) {
				success = false;
				throw new ArgumentNullException("root");
			}

			if (null == _locationList) {
				success = false;
				Global.Log.Error("LocationManager.LocationList is null");
			} else {
				foreach (Location loc in _locationList) {
					if (!AppendXmlForLocation(root,loc)) {
						success = false;
						break;
					}
				}
			}

			return success;
		}
	
		/// <summary>
		/// Appends XML representing a <see cref="Location"/> element into an XML parent element.
		/// </summary>
		/// <param name="root">
		/// The XML element beneath which this element should be placed.
		/// </param>
		/// <param name="location">
		/// The <see cref="Location"/> object to serialize.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool AppendXmlForLocation(System.Xml.XmlNode root,Location location) {
			bool success = false;

			if (root == null) throw new ArgumentNullException("root");
			if (location == null) throw new ArgumentNullException("location");

			if (location.Name == null) {
				Global.Log.Error("A location name is null in LocationManager");
			} else if (XmlHelper.AppendNode(root,"Location",location.Name) == null) {
				Global.Log.Error("Failed to append <{0}> XML node for LocationManager, location \"{1}\"","Location",location.Name);
			} else {
				success = true;
			}
			return success;
		}

		/// <summary>
		/// Writes a LocationManager XML file containing the current list of all
		/// successfully saved <see cref="Location"/> objects.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool SaveList() {
			bool success = false;
			var filePathName = Directory + "\\" + LocationManager.FileName;

			try {
				// Create profile directory if needed to store profile object
				if (CreateDirectory()) {
					System.Xml.XmlDocument document = null;

					// Make file writable (will throw exception if junctioned, but the data are cheap to re-save if necessary)
					if (File.Exists(filePathName) && FileHelper.FileIsReadOnly(filePathName) && !FileHelper.SetFileReadOnly(filePathName,false)) {
						Global.Log.Error("Failed to make file {0} temporarily writeable",filePathName);
					} else if ((document = ToXml()) == null) {
						Global.Log.Error("Failed to create XML document for LocationManager");
					} else if (!XmlHelper.SaveDocument(document,filePathName)) {
						Global.Log.Error("Failed to save LocationManager object in file {0}",filePathName);
					} else {
						success = true;
					}
				}

				// Make the file read-only again
				if (File.Exists(filePathName) && !FileHelper.FileIsReadOnly(filePathName) && !FileHelper.SetFileReadOnly(filePathName,true)) {
					Global.Log.Error("Failed to make file {0} read-only",filePathName);
					success = false;
				}
			} catch (Exception exception) {
				Global.Log.Error("Exception: " + exception.Message);
			}

			return success;
		}

		/// <summary>
		/// Reads a LocationManager XML file and loads the associated <see cref="Location"/> objects.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool LoadLocationsInFile() {
			var success = false;

			try {
				var filePathName = Path.GetDirectoryName(Location.FileNamePattern) + "\\" + FileName;
				XmlDocument document = null;
				XmlNode root = null;

				if (!File.Exists(filePathName)) {
					Global.Log.Warning("File {0} not found",filePathName);
				} else if ((document = XmlHelper.LoadFile(filePathName)) == null) {
					Global.Log.Error("Failed to load file {0} as XML document",filePathName);
				} else if ((root = document.DocumentElement) == null) {
					Global.Log.Error("Failed to locate document element");
				} else {
					success = true;		// Success default is true, unless one of the following tests fails
					foreach (XmlNode node in root.SelectNodes("Location")) {
						var locationName = node.InnerText;
						var locationPathName = Location.GetFileName(locationName);
						Location location = null;

						// If a location with the same name already exists, it "wins"
						if (HasLocation(locationName)) {
							Global.Log.Warning("A location named \"{0}\" already exists",locationName);

						} else if (!File.Exists(locationPathName)) {
							Global.Log.Warning("A location named \"{0}\" was listed in the LocationManager XML file, but there was no file for it",locationName);
						} else if ((location = Location.Load(locationPathName)) == null) {
							Global.Log.Error("Failed to load location file {0}",locationPathName);
							success = false;
						} else if (location.Name.ToLowerInvariant() != Path.GetFileNameWithoutExtension(locationPathName).ToLowerInvariant()) {
							Global.Log.Error("File name {0} does not match the internal Location name it contains (\"{1}\")",locationPathName,location.Name);
							success = false;
						} else if (!InternalAddLocation(location)) {
							success = false;
						}
					}
				}
			} catch (Exception exception) {
				Global.Log.Error("Exception: {0}",exception.Message);
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Attempts to add <see cref="Location"/> objects to the collection which exist
		/// in the default location directory, and were not already added due to the LocationManager
		/// index file that specifies which location files to load.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		private bool LoadLocationsNotInFile() {
			bool success = true;

			// Load locations left in location file directory which did not appear in the LocationManager index file, if any
			string directoryPathName = Path.GetDirectoryName(Location.FileNamePattern);
			string fileNamePattern = Path.GetFileName(Location.FileNamePattern);
			if (System.IO.Directory.Exists(directoryPathName)) {
				foreach (var filePathName in System.IO.Directory.GetFiles(directoryPathName,fileNamePattern)) {
					var location = Location.Load(filePathName);
					if (location == null) {
						Global.Log.Error("Failed to load location from file {0}, deleted",filePathName);
						FileHelper.DeleteFile(filePathName);
						success = false;
					} else if (!HasLocation(location.Name)) {
						if (!InternalAddLocation(location)) {
							success = false;
						}
					}
				}
			}

			return success;
		}

		/// <summary>
		/// Adds a location to the list.
		/// </summary>
		/// <param name="location">
		/// Location to insert into the list.
		/// </param>
		/// <returns>
		/// True if successful, otherwise false;
		/// </returns>
		private bool InternalAddLocation(Location location) {
			bool success = false;

			if (location == null) throw new ArgumentNullException("location");
			if (location.Name == null) throw new ArgumentNullException("location.Name");

			if (_locationList == null) {
				Global.Log.Error("Location list is null");
			} else if (HasLocation(location.Name)) {
				Global.Log.Error("A location named \"{0}\" is already in the list",location.Name);
			} else {
				_locationList.Add(location);
				if (!HasLocation(location.Name)) {
					Global.Log.Error("Failed to add location \"{0}\" to list");
				} else {
					UpdateEnabledLocationList();
					success = true;
				}
			}

			return success;
		}
		#endregion XML Serialization and Deserialization

		#region File Change Event Handlers
		/// <summary>
		/// Called when a location file is deleted.
		/// </summary>
		/// <param name="fileName">
		/// The full path of the file that was deleted.
		/// </param>
		private void HandleFileDeletion(String fileName) {
			if (fileName == null) throw new ArgumentNullException("fileName");
			Location location = null;
			var locationName = Path.GetFileNameWithoutExtension(fileName);

			if ((location = GetLocation(locationName)) == null) {
				Global.Log.Error("No location named {0} was found",locationName);
				return;
			}
			DeleteLocation(location);
		}

		/// <summary>
		/// Called when a location file is created or modified.
		/// </summary>
		/// <param name="fileName">
		/// The full path of the file that was created or changed.
		/// </param>
		private void HandleChangedFile(String fileName) {
			if (fileName == null) throw new ArgumentNullException("fileName");
			String locationName = Path.GetFileNameWithoutExtension(fileName);
			Location newLocation = Location.Load(fileName);
			Location oldLocation = GetLocation(locationName);

			// Reject invalid file
			if (newLocation == null) {
				Global.Log.Error("Could not load location data from file {0}",fileName);
				return;
			}

			// Reject file with name different from internal location name
			if (newLocation.Name.ToLowerInvariant() != Path.GetFileNameWithoutExtension(fileName).ToLowerInvariant()) {
				Global.Log.Error("Location name \"{0}\" does not match file name {1}",newLocation.Name,fileName);
				return;
			}

			// If the location is new, add it
			if (oldLocation == null) {

				// No name is an exception, so we can only be here if no name was specified ("").. ignore it.
				if (!Location.IsValidName(newLocation.Name)) {
					Global.Log.Error("File {0} contains invalid Location name \"{1}\"",fileName,StringHelper.NullProxy(newLocation.Name));
					return;
				}

				// If name is already used, ignore file
				if (HasLocation(newLocation.Name)) {
					Global.Log.Error("File {0} contains duplicate location name \"{1}\"",fileName,newLocation.Name);
					return;

				// Otherwise, attempt to add it; error on failure
				} else if (!AddLocation(newLocation)) {
					Global.Log.Error("Failed to add new location \"{0}\" from file {1}",newLocation.Name,fileName);
					return;

				// Otherwise, added successfully
				} else {
					Global.Log.Verbose("Added location \"{0}\" from file {1}",newLocation.Name,fileName);
					return;
				}
			}
			
			// If file is not the same as the object, update with the new settings
			if (!oldLocation.Equals(newLocation)) {
				if (!oldLocation.Reload()) {
					Global.Log.Error("Failed to reload Location \"{0}\" from file {1}",oldLocation.Name,fileName);
				} else {
					Global.Log.Verbose("Reloaded Location \"{0}\" from file {1}",oldLocation.Name,fileName);
				}
			}

			// Update the enabled locations regardless
			UpdateEnabledLocationList();
		}

		/// <summary>
		/// Called when a location file is renamed.
		/// </summary>
		/// <param name="oldFile"></param>
		/// <param name="newFile"></param>
		private void HandleRenamedFile(String oldFile,String newFile) {
			if (oldFile == null) throw new ArgumentNullException("oldFile");
			if (newFile == null) throw new ArgumentNullException("newFile");

			/* Always assume that renaming a file is the same as deleting the
			 * old one and creating a new one.  There are lots of incorrect renaming
			 * results that Windows will allow that will mess up your day if you 
			 * assume otherwise (e.g. overwriting a file with itself) */
			HandleFileDeletion(oldFile);

			// Create or update new location as required
			HandleChangedFile(newFile);
		}

		/// <summary>
		/// Gets updated to match the managed list using an enabled filter.
		/// </summary>
		/// <returns>
		/// True if successful, otherwise false.
		/// </returns>
		/// <remarks>
		/// This is a read-only collection.
		/// </remarks>
		private bool UpdateEnabledLocationList() {
			var success = true;

			_enabledLocationList = (LocationList == null) ? null :
				new ReadOnlyObservableCollection<Location>(new ObservableCollection<Location>(
					LocationList.Where(x=>x.IsEnabled)));
			OnPropertyChanged("EnabledLocationList");

			return success;
		}
		#endregion File Change Event Handlers

		#region FileSystemWatcher Event Handlers

		/// <summary>
		/// Called when a file watcher that monitors location directory content changes.
		/// </summary>
		private void OnFileChanged(object source,FileSystemEventArgs e) {
			if (source == null) throw new ArgumentNullException("source");
			if (e == null) throw new ArgumentNullException("e");
			switch (e.ChangeType) {
				case WatcherChangeTypes.Created:
					Global.Log.Verbose("File created: {0}",StringHelper.NullProxy(e.FullPath));
				break;
				case WatcherChangeTypes.Changed:
					Global.Log.Verbose("File changed: {0}",StringHelper.NullProxy(e.FullPath));
				ThreadStart delegateHandleChangedFile = () => {
					HandleChangedFile(e.FullPath);
				};
				ProcessHelper.UiThreadTryInvoke(delegateHandleChangedFile);
				break;
				case WatcherChangeTypes.Deleted:
					Global.Log.Verbose("File deleted: {0}",StringHelper.NullProxy(e.FullPath));
				ThreadStart delegateHandleFileDeletion = () => {
					HandleFileDeletion(e.FullPath);
				};
				ProcessHelper.UiThreadTryInvoke(delegateHandleFileDeletion);
				break;
				case WatcherChangeTypes.Renamed:
					Global.Log.Error("File renamed (unsubsribed event): {0}",StringHelper.NullProxy(e.FullPath));
				break;
				default:
					Global.Log.Error("Unknown file change type {0} for file {1}",e.ChangeType,StringHelper.NullProxy(e.FullPath));
				break;
			}
		}

		/// <summary>
		/// Called when a file watcher that monitors location directory names changes.
		/// </summary>
		private void OnFileRenamed(object source,RenamedEventArgs e) {
			if (source == null) throw new ArgumentNullException("source");
			if (e == null) throw new ArgumentNullException("e");
			Global.Log.Verbose("File renamed: From {0} to {1}",StringHelper.NullProxy(e.OldFullPath),StringHelper.NullProxy(e.FullPath));

			// Capture these off the file system watcher thread stack
			var oldFile = e.OldFullPath;
			var newFile = e.FullPath;

			ThreadStart delegateHandleRenamedFile = () => {
				HandleRenamedFile(oldFile,newFile);
			};
			ProcessHelper.UiThreadTryInvoke(delegateHandleRenamedFile);
		}

		/// <summary>
		/// Called when a file watcher that monitors location parent directory contents changes.
		/// </summary>
		private void OnDirectoryChanged(object source,FileSystemEventArgs e) {
			if (source == null) throw new ArgumentNullException("source");
			if (e == null) throw new ArgumentNullException("e");
			switch (e.ChangeType) {
				case WatcherChangeTypes.Created:
				if (String.Compare(Directory,e.FullPath,true) == 0) {
					Global.Log.Verbose("Directory {0}: {1}",e.ChangeType,StringHelper.NullProxy(e.FullPath));

					// Reinitialize the file watcher to the restored directory
					InitializeFileWatcher();

					ThreadStart delegateReload = () => {
						Load();
					};
					ProcessHelper.UiThreadTryInvoke(delegateReload);
					return;
				}
				break;
				case WatcherChangeTypes.Deleted:
				if (String.Compare(Directory,e.FullPath,true) == 0) {
					Global.Log.Verbose("Directory {0}: {1}",e.ChangeType,StringHelper.NullProxy(e.FullPath));

					// Prevent file watchers from obtaining invalid objects
					DeinitializeFileWatcher();

					ThreadStart delegateClearList = () => {
						ClearList();
					};
					ProcessHelper.UiThreadTryInvoke(delegateClearList);
					return;
				}
				break;
				case WatcherChangeTypes.Changed:
				case WatcherChangeTypes.Renamed:
					Global.Log.Error("File {0} (unsubsribed event): {1}",e.ChangeType,StringHelper.NullProxy(e.FullPath));
				return;
				default:
					Global.Log.Error("Unknown change type {0} for file {1}",e.ChangeType,StringHelper.NullProxy(e.FullPath));
				break;
			}
		}

		/// <summary>
		/// Called when a file watcher that monitors location parent directory names changes.
		/// </summary>
		private void OnDirectoryRenamed(object source,RenamedEventArgs e) {
			if (source == null) throw new ArgumentNullException("source");
			if (e == null) throw new ArgumentNullException("e");
			if (String.Compare(Directory,e.OldFullPath,true) == 0) {
				Global.Log.Verbose("Directory renamed from {0} to {1}",e.OldFullPath,e.FullPath);

				// Prevent file watchers from obtaining invalid objects
				DeinitializeFileWatcher();

				ThreadStart delegateClearList = () => {
					ClearList();
				};
				ProcessHelper.UiThreadTryInvoke(delegateClearList);
				return;
			}
			if (String.Compare(Directory,e.FullPath,true) == 0) {
				Global.Log.Verbose("Directory renamed from {0} to {1}",e.OldFullPath,e.FullPath);

				// Reinitialize the file watcher to the restored directory
				InitializeFileWatcher();

				ThreadStart delegateReload = () => {
					Load();
				};
				ProcessHelper.UiThreadTryInvoke(delegateReload);
				return;
			}
		}
		#endregion FileSystemWatcher Event Handlers
	}
}
