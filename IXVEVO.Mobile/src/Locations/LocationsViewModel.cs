/*
 * Connects the location manager and one location selector in both directions: a change to the
 * manager's active location or its location lists is pushed into the selector, and a new selection
 * in the selector is sent back as the active location. One shared instance is created when the
 * type is first used. The Visibility property hides the selector unless policy allows location
 * profiles and power mode is off.
 */
using System.ComponentModel;
using System.Windows;
using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Policies;

namespace IXVEVO.Mobile.Locations
{
    public class LocationsViewModel
    {
        #region Singleton patern

        private LocationsViewModel()
        {
            // Initialize must run first because it creates LocationSelector, whose event is
            // subscribed two lines below.
            Initialize();
            LocationManager.Instance.PropertyChanged += LocationManagerPropertyChanged;
            LocationSelector.PropertyChanged += LocationSelectorPropertyChanged;
        }

        public static readonly LocationsViewModel Instance = new LocationsViewModel();
        #endregion

        #region Properties

        public LocationSelectorViewModel LocationSelector { get; private set; }

        public Visibility Visibility
        {
            get
            {
                var allowLocationProfiles = GeneralPolicies.Instance.AllowLocationProfiles;
                var powerMode = GeneralPolicies.Instance.PowerMode;
                var allowed = allowLocationProfiles && !powerMode;

                if (!allowed)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        #endregion

        private void Initialize()
        {
            LocationSelector = new LocationSelectorViewModel();
            // Only enabled locations are offered, taken from the manager's state at construction.
            LocationSelector.UpdateProfileList(LocationManager.Instance.EnabledLocationList);
            LocationSelector.UpdateSelectedProfile(LocationManager.Instance.ActiveLocation);
        }

        private void LocationManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ActiveLocation":
                    LocationSelector.UpdateSelectedProfile(LocationManager.Instance.ActiveLocation);
                    break;
                case "EnabledLocationList":
                    LocationSelector.UpdateProfileList(LocationManager.Instance.EnabledLocationList);
                    break;
                // A change to the full list is handled like one to the enabled list, since the
                // selector only shows enabled locations.
                case "LocationList":
                    LocationSelector.UpdateProfileList(LocationManager.Instance.EnabledLocationList);
                    break;
            }
        }

        private void LocationSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedItem":
                    // SelectedValue returns the selected item, so this cast fails at runtime if
                    // anything but a Location or null is selected.
                    LocationManager.Instance.SetActiveLocation((Location) LocationSelector.SelectedValue);
                    break;
            }
        }
	}
}
