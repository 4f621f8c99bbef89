using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using IXVEVO.Mobile.Devices;

namespace IXVEVO.Mobile.ProviderProfiles
{
    /// <summary>
    /// The provider profiles that fit the mobile broadband device's SIM (from the APN database)
    /// and the profile the device currently uses, kept up to date as the device's profile changes.
    /// </summary>
    public class ProviderProfileManager : ViewModelBase
    {
        public static readonly ProviderProfileManager Instance = new ProviderProfileManager();

        private ProviderProfile _currentProviderProfile;

        private ProviderProfileManager()
        {
            ProfileList = new ObservableCollection<ProviderProfile>();
            Wwan.Instance.PropertyChanged += WwanPropertyChanged;
            Refresh();
        }

        public ObservableCollection<ProviderProfile> ProfileList { get; private set; }

        /// <summary>
        /// The entry of ProfileList the device uses, or the device's own profile when the list has
        /// none for it (a custom profile).
        /// </summary>
        public ProviderProfile CurrentProviderProfile
        {
            get { return _currentProviderProfile; }
            private set
            {
                if (_currentProviderProfile != value)
                {
                    _currentProviderProfile = value;
                    OnPropertyChanged("CurrentProviderProfile");
                }
            }
        }

        private void Refresh()
        {
            List<ProviderProfile> profileList;
            int selectedProfileIndex;

            Wwan.Instance.GetMatchingProfileConnectionSettingList(out profileList, out selectedProfileIndex);

            ProfileList.Clear();
            foreach (ProviderProfile profile in profileList)
            {
                ProfileList.Add(profile);
            }

            CurrentProviderProfile = selectedProfileIndex >= 0 ? ProfileList[selectedProfileIndex] : Wwan.Instance.ProviderProfile;
        }

        private void WwanPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case Wwan.PropertyName_ProviderProfile:
                case "Imsi":
                    Refresh();
                    break;
            }
        }
    }
}
