/*
 * Backs a profile-picker view: it exposes the profile manager's list, tracks the chosen index, and
 * compares that index to a baseline, the index of the manager's current profile, to report
 * SelectionChanged. Select commits the chosen profile through Wwan.ChangeProfile and moves the
 * baseline only if that call returns true. SelectWithoutCommit moves the baseline without
 * committing anything. When the list raises CollectionChanged, the baseline is recomputed and the
 * selection is found again by item so it keeps pointing at the same profile.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace IXVEVO.Mobile.Devices.ViewModel
{
    public class ChangeProfileViewModel : ViewModelBase
    {
        private ObservableCollection<IXVEVO.Mobile.ProviderProfiles.ProviderProfile> _profileList;
        public ObservableCollection<IXVEVO.Mobile.ProviderProfiles.ProviderProfile> ProfileList
        {
            get { return _profileList; }
        }

        /// <summary>
        /// Baseline index; -1 when the current profile is not in the list.
        /// </summary>
        private int initialProfileSelection = -1;
        private int _profileSelection = -1;
        /// <summary>
        /// Cached item for the current index, used after list changes to find where that profile
        /// moved.
        /// </summary>
        private IXVEVO.Mobile.ProviderProfiles.ProviderProfile _selectedProfileItem;
        public int ProfileSelection
        {
            get
            {
                return _profileSelection;
            }

            set
            {
                if (value != _profileSelection)
                {
                    _profileSelection = value;
                    // SelectedProfile reads the new index, so the cache becomes null when the
                    // index is out of range, for example -1.
                    _selectedProfileItem = SelectedProfile;
                    OnPropertyChanged("ProfileSelection");
                    OnPropertyChanged("SelectionChanged");
                }
            }
        }

        /// <summary>
        ///  True when Profile Selection has changed from the initial setting.
        /// </summary>
        public bool SelectionChanged
        {
            get
            {
                // For example, baseline 1 and selection 3 gives true; after a successful Select
                // both are 3 and it gives false.
                return !(initialProfileSelection == ProfileSelection);
            }
        }

        public void Select()
        {
            if (ProfileSelection >= 0)
            {
                // A false result leaves the baseline alone, so SelectionChanged stays true.
                if (Wwan.Instance.ChangeProfile(SelectedProfile) == true)
                {
                    initialProfileSelection = ProfileSelection;
                }
            }
        }

        public ProviderProfiles.ProviderProfile SelectedProfile
        {
            get
            {
                // Guards both ends, so -1 or a stale index past the end of the list yields null
                // rather than an exception.
                if (ProfileSelection < 0 || ProfileSelection >= ProfileList.Count)
                {
                    return null;
                }
                else
                {
                    return ProfileList[ProfileSelection];
                }
            }
        }

        public void SelectWithoutCommit()
        {
            if (ProfileSelection >= 0)
            {
                initialProfileSelection = ProfileSelection;
            }
        }

        public ChangeProfileViewModel()
        {
            InitProfileList();
            // Subscribed after InitProfileList so that _profileList is already assigned.
            _profileList.CollectionChanged += ProfileListCollectionChanged;
        }

        ~ChangeProfileViewModel()
        {
            try
            {
                // Any exception while detaching is swallowed.
                _profileList.CollectionChanged -= ProfileListCollectionChanged;
            }
            catch
            {
            }
        }

        private void InitProfileList()
        {
            _profileList = IXVEVO.Mobile.ProviderProfiles.ProviderProfileManager.Instance.ProfileList;

            UpdateInitialSelection();
            // Makes the selection start at the current profile, so SelectionChanged is false at
            // first.
            this.ProfileSelection = initialProfileSelection;
        }

        private void UpdateInitialSelection()
        {
            // IndexOf returns -1 when the current profile is not in the list, which makes the
            // baseline -1.
            this.initialProfileSelection = _profileList.IndexOf(IXVEVO.Mobile.ProviderProfiles.ProviderProfileManager.Instance.CurrentProviderProfile);
            OnPropertyChanged("SelectionChanged");
        }

        private void ProfileListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Global.Log.TraceIn();
            // Recomputes the baseline and moves ProfileSelection to follow the selected item
            // while the list still holds it; a rebuilt list keeps the index.
            UpdateInitialSelection();
            // For example, with the selected profile at index 2, inserting a profile at index 0
            // makes IndexOf return 3 and the selection follows it; if the profile was removed,
            // IndexOf gives -1 and the old index is kept.
            int selectedIndex = _profileList.IndexOf(_selectedProfileItem);
            if (selectedIndex >= 0)
            {
                ProfileSelection = selectedIndex;
            }
            Global.Log.TraceOut();
        }
    }
}
