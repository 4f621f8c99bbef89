/*
 * Exposes a selector whose selected value is the selected item itself, with its item list and
 * selection replaced from outside.
 */
using System.Collections;
using IXVEVO.Mobile.ControlViewModels;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Locations
{
    public class LocationSelectorViewModel : SelectorViewModel
    {
        public override object SelectedValue
        {
            get
            {
                return SelectedItem;
            }
        }

        public LocationSelectorViewModel()
        {

        }

        public void UpdateProfileList(IEnumerable profileList)
        {
            ItemsSource = profileList;
            UpdateProperties();
        }

        public void UpdateSelectedProfile(object profile)
        {
            SelectedItem = profile;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Runs after both updates, so the selector is disabled whenever its item list is null.
            IsEnabled = !(ItemsSource == null);
        }
    }
}
