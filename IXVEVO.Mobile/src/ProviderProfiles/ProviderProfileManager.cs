using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using IXVEVO.Mobile.Devices;
using IXVEVO.Mobile.Helper;

namespace IXVEVO.Mobile.ProviderProfiles
{
    /// <summary>
    /// The provider profiles that fit the mobile broadband device's SIM (from the APN database)
    /// and the profile the device currently uses, kept up to date as the device's profile changes.
    /// </summary>
    public class ProviderProfileManager : ViewModelBase
    {
        public static readonly ProviderProfileManager Instance = new ProviderProfileManager();

        /// <summary>
        /// The user's custom profiles: one file each, named after the profile, holding its
        /// connection settings.
        /// </summary>
        private static readonly string FileNamePattern = Environment.ExpandEnvironmentVariables(@"%appdata%\IXVEVO\IXVEVO Connection Manager\Profiles\*.Profile");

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

            bool gsmProfiles = Wwan.Instance.GetMatchingProfileConnectionSettingList(out profileList, out selectedProfileIndex);

            ProfileList.Clear();
            foreach (ProviderProfile profile in profileList)
            {
                ProfileList.Add(profile);
            }

            // The custom profiles follow the provider's; the device's custom profile is the one of
            // its name.
            if (gsmProfiles && Directory.Exists(Path.GetDirectoryName(FileNamePattern)))
            {
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(FileNamePattern), Path.GetFileName(FileNamePattern)))
                {
                    ProviderProfile profile = new ConnectionSettings(FileHelper.ReadTextFile(file)).ProviderProfile;
                    ProfileList.Add(profile);
                    if (Wwan.Instance.ProviderProfile != null && Wwan.Instance.ProviderProfile.CustomProfile &&
                        Wwan.Instance.ProviderProfile.OperatorName == profile.OperatorName)
                    {
                        selectedProfileIndex = ProfileList.Count - 1;
                    }
                }
            }

            CurrentProviderProfile = selectedProfileIndex >= 0 ? ProfileList[selectedProfileIndex] : Wwan.Instance.ProviderProfile;
        }

        /// <summary>
        /// True when a custom profile of that name is saved.
        /// </summary>
        public bool Exists(string profileName)
        {
            return File.Exists(FileName(profileName));
        }

        /// <summary>
        /// Saves the custom profile under its name, replacing one of the same name, and lists it.
        /// </summary>
        public bool Save(ProviderProfile profile)
        {
            bool success = false;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileNamePattern));
                success = FileHelper.WriteTextFile(FileName(profile.OperatorName), new ConnectionSettings { ProviderProfile = profile }.Sml);
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: " + ex.Message);
            }

            if (success)
            {
                RemoveCustomProfile(profile.OperatorName);
                ProfileList.Add(profile);
            }
            return success;
        }

        /// <summary>
        /// Deletes the saved custom profile of the profile's name and takes it off the list.
        /// </summary>
        public bool Delete(ProviderProfile profile)
        {
            bool success = FileHelper.DeleteFile(FileName(profile.OperatorName));
            if (success)
            {
                RemoveCustomProfile(profile.OperatorName);
            }
            return success;
        }

        private static string FileName(string profileName)
        {
            return FileNamePattern.Replace("*", profileName);
        }

        private void RemoveCustomProfile(string profileName)
        {
            for (int i = ProfileList.Count - 1; i >= 0; i--)
            {
                if (ProfileList[i].CustomProfile && ProfileList[i].OperatorName == profileName)
                {
                    ProfileList.RemoveAt(i);
                }
            }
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
