/*
 * Lists the address books that report themselves valid, remembers which one is selected, and shows
 * that book's contacts through a CollectionViewSource that can be searched and sorted. On
 * construction and on every later Refresh, GetAddressBookList rebuilds the list and chooses the
 * book matching the saved DefaultBook preference, or the first valid one. Assigning
 * AddressBookSelection then calls RefreshContactList, which points the view at that book's
 * Contacts. Each listed book's PropertyChanged is handled here: an IsValid change rebuilds the
 * list, and a LoadAsyncState change reports a load error or clears a stale warning. Every
 * AddressBookException is routed by its UserFeedbackDisplayHint to a message box, the persistent
 * Warning text, or the log only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Preferences;
using IXVEVO.Mobile.Helper;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace IXVEVO.Mobile.Messaging
{
	/// <summary>
	/// The only constructor is private, so the static Instance is the one object of this type.
	/// </summary>
	public class AddressBookViewModel : ViewModelBase
	{
		/// <summary>
		/// Created when the class is first initialized; the constructor runs then, checking every
		/// book's validity and reading the selected book's contacts.
		/// </summary>
		public static readonly AddressBookViewModel Instance = new AddressBookViewModel();

		/// <summary>
		/// Full contact collection of the selected book; SearchContactList filters from it and
		/// restores it when the search text is empty.
		/// </summary>
		private ObservableCollection<Contact> _contactEntriesList;
		/// <summary>
		/// View bound to the contact list; its Source is switched between the full collection, a
		/// filtered copy, and null while reloading, and sorting is applied through its
		/// SortDescriptions.
		/// </summary>
		public CollectionViewSource ContactEntriesList {get; private set;}
	
		public AddressBookCollection addressbookCollection ;
		private AddressBookPreferences _preference = AddressBookPreferences.Instance;
		private List<AddressBookBase> _addressBookList;  // List of AddressBook types (class types, not model types)

                // First time flag to avoid refreshing the lists when the pivot does the initial load.
                private bool m_bFirstTime;

		/// <summary>
		/// Selected book type as text, the form stored in the DefaultBook preference;
		/// GetDefaultAddressBook reads the preference into it and UpdateAddressBookString writes
		/// the selection into it.
		/// </summary>
		private string _addressBookSelectionString;
                private AddressBookBase _addressBookSelection; //combo box selected addressbook
		
		/// <summary>
		/// -1 means no entry is selected.
		/// </summary>
		private int _selectedEntry = -1;
		/// <summary>
		/// Recipient text built by AddSelectedEntryToSendList, with entries separated by ';';
		/// Refresh resets it to empty.
		/// </summary>
		private string _theToList = string.Empty;
		private string _warning = string.Empty;

		private AddressBookViewModel() : base()
		{
			Global.Log.TraceIn();

                        // The first Refresh call only clears this flag, because the constructor
                        // has already loaded both lists.
                        m_bFirstTime = true;

                        if (addressbookCollection == null)
				addressbookCollection = new AddressBookCollection();

			if (addressbookCollection != null)
			{
				// These must exist before GetAddressBookList runs: it clears _addressBookList, and
				// its assignment to AddressBookSelection calls RefreshContactList, which writes
				// ContactEntriesList.Source.
				_addressBookList = new List<AddressBookBase>();
				_contactEntriesList = new ObservableCollection<Contact>();
				ContactEntriesList = new CollectionViewSource();

				// 1.) Get Address Book List
				GetAddressBookList();

				// 2.) Get contact List
				if (AddressBookList.Count > 0)
				{
					// ContactEntriesList is created above, before the address book list is
					// loaded, so it exists even when no book is valid.
					if (_contactEntriesList == null)
						_contactEntriesList = new ObservableCollection<Contact>();
					if (ContactEntriesList == null)
						ContactEntriesList = new CollectionViewSource();
					GetContactList();
				}
			}

			Global.Log.TraceOut();
		}

		/// <summary>
		/// 1.) Retrieve the list of address books
		/// 2.) Set the _AddressBookSelection field
		/// </summary>
		private void GetAddressBookList()
		{
			Global.Log.TraceIn();

			// Get all address books in .Net and then make sure each one is valid
			List<AddressBookBase> bookList = addressbookCollection.AddressBooks;
			 Global.Log.Verbose("unfileter addressbook count: "+ bookList.Count.ToString());

			// Rebuilt from scratch on each call; handlers are detached before being attached, so
			// each book stays subscribed only once.
			AddressBookBase previousSelection = _addressBookSelection;
			// The field is cleared so the loop and the fallback below choose afresh; the earlier
			// selection is kept aside and put back before the public setter runs.
			_addressBookSelection = null;
			_addressBookList.Clear(); //empty list

			// Get selected book as an AddressBookType.
			AddressBookType preferedAddressBookType = GetDefaultAddressBook();
                        Global.Log.Verbose("current  default selected addressbook: " + preferedAddressBookType);

			// A book whose IsValid throws AddressBookException is left out and the loop moves on
			// to the next book. For example, OutlookAddressBook turns a COM failure into this
			// exception with a hint that controls what the user sees.
			foreach (AddressBookBase addressbook in bookList)
			{
                                try
                                {
					if (addressbook.IsValid)
					{
                                                Global.Log.Verbose(addressbook.Type.ToString() + " is valid");
						_addressBookList.Add(addressbook);
                                                ((ViewModelBase)addressbook).PropertyChanged -= AddressBookViewModel_PropertyChanged;
                                                ((ViewModelBase)addressbook).PropertyChanged += AddressBookViewModel_PropertyChanged;

						// if preferedAddressBookType is equal to the selected address book type then  set _addressBookSelection  
						if (preferedAddressBookType ==  addressbook.Type) 
						{ 
							_addressBookSelection = addressbook; //set the combobox selected index
							Global.Log.Verbose("Found a match - AddressBookSelection : " + addressbook.Type.ToString());
						}
					}
					else
						Global.Log.Verbose(addressbook.Type.ToString() + " is NOT valid");
                                }
                                catch (AddressBookException ex)
                                {
                                        string errorString = "Got AddressBookException: " + ex.Message;
                                        if (ex.InnerException != null)
                                                errorString += " " + ex.InnerException.Message;

                                        switch (ex.UserFeedbackDisplayHint)
                                        {
                                        // MessageBox asking to resolve the error and not to movein on. See also ErrorHandler
                                        case UserFeedbackHint.MessageBox:
						MessageNotification.TryShow(ex.Message, MessageBoxImage.Error);
                                                break;

                                        case UserFeedbackHint.ModelessTextPersistent:
                                                Global.Log.Warning(errorString);
                                                Warning = ex.Message;
                                                break;

                                        case UserFeedbackHint.Hide:
                                                Global.Log.Warning(errorString);
                                                break;
                                        }

                                }
			}

			// To prevent from  _AddressbookList[0]=0, pick first available address book
			if (_addressBookList.Count > 0 && _addressBookSelection == null)
			{
				// Fallback when the preferred type is Unknown or is not among the valid books. If
				// no book is valid, the selection stays null.
				_addressBookSelection = _addressBookList[0];
				Global.Log.Verbose("default addressbook is not valid, use first valid addressbook - _addressBookSelection : " + _addressBookList[0].Type.ToString());
			}
			// The earlier selection is restored to the field so the setter compares against it.
			// Example: if the previous selection was Sim and the new one is Outlook, the contacts
			// are reloaded; if it was Outlook both times, only PropertyChanged is raised and the
			// current view is left as is.
			AddressBookBase newSelection = _addressBookSelection;
			_addressBookSelection = previousSelection;
			AddressBookSelection = newSelection;

			Global.Log.TraceOut();
		}

                ///
                /// Assume that this is called from outside the UI thread
                ///
		private void GetContactList()
		{
			Global.Log.TraceIn();

                        string warning = string.Empty;

			//Find the match addr book and get its contacts list.
			foreach (AddressBookBase addressbook in _addressBookList)
			{
				// Books are compared by reference, so contacts are taken only from the object held
				// as AddressBookSelection. If that is null or not in the list, nothing changes and
				// Warning keeps its old text.
				if (addressbook == AddressBookSelection)
				{
                                        try
                                        {
						// For OutlookAddressBook, the first read starts a background loader and
						// returns an empty collection that fills later. Count can therefore be 0
						// here and the no-entries warning is shown; the LoadAsyncState handler
						// clears it once a later change finds contacts.
						_contactEntriesList = addressbook.Contacts;
						ContactEntriesList.Source = _contactEntriesList;

                                                if (_contactEntriesList.Count == 0)
							warning = Strings.AddressBookNoEntries;
						// Also clears any earlier warning when the book has contacts.
						Warning = warning;
						break;
                                        }
                                        catch (AddressBookException ex)
                                        {
                                                // got a recoverable exception which is highly likely
                                                warning = ex.Message;
                                                if (ex.InnerException != null)
                                                        warning += " " + ex.InnerException.Message;

                                                // A message box or log entry shows the message
                                                // followed by the inner message, e.g. "A B". For
                                                // ModelessTextPersistent the log keeps "A B", but
                                                // Warning is reset to just "A".
                                                if (ex.UserFeedbackDisplayHint == UserFeedbackHint.MessageBox)
							MessageNotification.TryShow(warning, MessageBoxImage.Error);

                                                else if (ex.UserFeedbackDisplayHint == UserFeedbackHint.Hide)
                                                        Global.Log.Warning("Got AddressBookException: " + warning);

                                                else if (ex.UserFeedbackDisplayHint == UserFeedbackHint.ModelessTextPersistent)
                                                {
                                                        Global.Log.Warning("Got AddressBookException: " + warning);
                                                        warning = ex.Message;
                                                        Warning = warning;
                                                }
                                        }
				}
			}

			Global.Log.TraceOut();
		}

                ///
                /// Assume that this is called from outside the UI thread
                ///
		public void RefreshContactList()
		{
			Global.Log.TraceIn();

			// Detached first, so the view shows nothing while GetContactList runs and stays empty
			// if no listed book matches the selection.
			ContactEntriesList.Source = null;

			if (_addressBookList != null)
				GetContactList();

			Global.Log.TraceOut();
		}


		public void Refresh()
		{
			Global.Log.TraceIn();

                        // After the first call, every call clears the recipients, empties the view
                        // and rebuilds both the book list and the contacts.
                        if (!m_bFirstTime)
                        {
                                Global.Log.Verbose("Refresh addressbook data and contact entries");

                                TheToList = string.Empty;
                                ContactEntriesList.Source = null;

                                if (addressbookCollection != null)
                                {
                                        GetAddressBookList();

                                        if (AddressBookList.Count > 0)
                                                GetContactList();
                                }
                        }

                        m_bFirstTime = false;

			Global.Log.TraceOut();
		}

                /// <summary>
                /// Refresh the address book when validity changes or contacts are loaded
                /// </summary>
		void AddressBookViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Global.Log.TraceIn();
			// An IsValid change, raised for example by SimAddressBook when the Wwan technology
			// changes, rebuilds the whole list, which may also change the selection.
			if (e.PropertyName == "IsValid")
			{
				// Validity of address book changed, so update the list of available address books
				Global.Log.Verbose("Receive IsValid property changed event");
				GetAddressBookList();
			}
			else if (e.PropertyName == "LoadAsyncState")
			{
				// Valid contacts are available and loaded, so update the observable and view lists of contacts
				Global.Log.Verbose("Receive LoadAsyncState property changed event");

				// sender is the book raising the event; only books subscribed in
				// GetAddressBookList reach this handler.
				AddressBookBase addressbook = sender as AddressBookBase;
				if (addressbook != null)
				{
                                        // Only AddressBookException errors are reported to the
                                        // user here. Any other LastError is rethrown to the code
                                        // that raised the event.
                                        if (addressbook.LoadAsyncState == AsyncLoadState.Error && addressbook.LastError != null)
                                        {
                                                AddressBookException recoverableEx = addressbook.LastError as AddressBookException;
                                                if (recoverableEx == null)
                                                {
                                                        // got unexpected exception so rethrow
                                                        throw addressbook.LastError;
                                                }

                                                string errorString = "Got AddressBookException: " + recoverableEx.Message;
                                                if (recoverableEx.InnerException != null)
                                                        errorString += " " + recoverableEx.InnerException.Message;

                                                switch (recoverableEx.UserFeedbackDisplayHint)
                                                {
                                                // MessageBox asking to resolve the error and not to movein on. See also ErrorHandler
                                                case UserFeedbackHint.MessageBox:
							MessageNotification.TryShow(recoverableEx.Message, MessageBoxImage.Error);
							break;

                                                case UserFeedbackHint.ModelessTextPersistent:
                                                        Global.Log.Warning(errorString);
                                                        // Warning is updated through the UI thread because
                                                        // this event can come from a book's background
                                                        // loading thread, as OutlookAddressBook's loader
                                                        // sets Error there.
                                                        ThreadStart ts = delegate() { Warning = recoverableEx.Message;};
							ProcessHelper.UiThreadTryInvoke(ts);
                                                        break;

                                                case UserFeedbackHint.Hide:
                                                        Global.Log.Warning(errorString);
                                                        break;
                                                }
                                                // After an error, the contact-count check below is
                                                // skipped.
                                                return;
                                        }

                                        // In both the Loading and Loaded states, a stale warning
                                        // such as "no entries" is cleared as soon as the shown
                                        // collection holds any contact. An empty collection leaves
                                        // the warning in place.
                                        if (addressbook.LoadAsyncState == AsyncLoadState.Loaded || addressbook.LoadAsyncState == AsyncLoadState.Loading)
                                        {
                                                if (_contactEntriesList.Count > 0)
                                                {
                                                        // forget about previous warnings like contact list being empty ..
                                                        Warning = string.Empty;
                                                }
                                                else
                                                {
                                                        Global.Log.Verbose(addressbook.Name + " contact list is empty");
                                                }
                                        }
				}
			}
		}

		/// <summary>
		/// Saves the selected book's type name into the DefaultBook preference, which
		/// GetDefaultAddressBook reads on the next list build. It reads the selection's Type, so a
		/// book must be selected.
		/// </summary>
		public void SaveCurrentAddressBookSelection()
		{
			UpdateAddressBookString();
			_preference.DefaultBook.Value = AddressBookSelectionString; 
		}

		private string AddressBookSelectionString
		{
			get
			{
				return _addressBookSelectionString;
			}
			set  // set the _addressBookSelection
			{
				if (value != _addressBookSelectionString)
					_addressBookSelectionString = value;
			}
		}

		/// <summary>
		/// Compares the preference text with each AddressBookType name after ToUpper on both, so
		/// "sim" matches Sim. Without a match it returns AddressBookType.Unknown.
		/// </summary>
		private AddressBookType GetDefaultAddressBook()
		{
			AddressBookSelectionString = _preference.DefaultBook.Value;

			AddressBookType selectedBookType = AddressBookType.Unknown;
			foreach (AddressBookType enumvalue in Enum.GetValues(typeof(AddressBookType)))
			{
				if (AddressBookSelectionString.ToUpper() == enumvalue.ToString().ToUpper())
				      {       selectedBookType = enumvalue;
					 break;
				      }
			}
			return selectedBookType;
		}

		public AddressBookBase AddressBookSelection
		{
			get
			{
				return _addressBookSelection;
			}
                                        
			set
			{
				// A different book reloads the contact view before notifying. Assigning the same
				// book again only raises PropertyChanged, so bindings re-read the value without a
				// reload.
				if (value != _addressBookSelection)
				{
					_addressBookSelection = value;
					RefreshContactList();
					OnPropertyChanged("AddressBookSelection");
				}
				else
					OnPropertyChanged("AddressBookSelection");
			}
		}

		private void UpdateAddressBookString()
		{
			Global.Log.TraceIn();
			string bookitem = string.Empty;
			bookitem = _addressBookSelection.Type.ToString();
			AddressBookSelectionString = bookitem;
			Global.Log.TraceOut();
		}

		public List<AddressBookBase> AddressBookList
		{
			get
			{
				return _addressBookList;
			}
		}

    public int SelectedEntry  // int index in the list. Starts at 0
    {
      get
      {
        return _selectedEntry;
      }
      set
      {
	if (_selectedEntry != value)
	{
          _selectedEntry = value;
	  OnPropertyChanged("SelectedEntry");
	}
      }
    }


    public string TheToList // string appender for the textbox. Ends with a transition mark (enter)
    {
      get
      {
        return _theToList;
      }
      set
      {
        _theToList = value;
	OnPropertyChanged("TheToList");
      }
    }

    /// <summary>
    /// Adds a ';' only when text is already present: "" plus "A" gives "A", then adding "B" gives
    /// "A;B". Null or empty input changes nothing.
    /// </summary>
    public void AddSelectedEntryToSendList(string sText)
    {
      Global.Log.TraceIn();

      if (!string.IsNullOrEmpty(sText))
      {
        if (_theToList.Length > 0)
	  _theToList += ";";

        _theToList += sText;
        TheToList = _theToList;
        OnPropertyChanged("TheToList");
      }   

      Global.Log.TraceOut();
    }

    /// <summary>
    /// Builds a new filtered collection and sets it as the view's Source, leaving
    /// _contactEntriesList untouched; an empty search text restores the full list. Matching is
    /// substring-based and case-insensitive on Name, then Email, and stops at the first hit.
    /// Example: "ann" becomes "ANN" and matches the name "Joanna".
    /// </summary>
    public void SearchContactList ( string sSearchText)
    {
        Global.Log.TraceIn();

        //check if sSearchText is not null or empty
        if(!string.IsNullOrEmpty(sSearchText))
        {
            ObservableCollection<Contact> searchedlist = new ObservableCollection<Contact>();

	    string MySearch = sSearchText.ToUpper();
	    bool bfound;
	    string sName, sEmail;

            //search from the contentlist, that contains the search string, save the result into array.
            foreach (Contact item in _contactEntriesList)
            {
		bfound = false;

		if (!string.IsNullOrEmpty(item.Name))
		{
		  sName = item.Name.ToUpper();
                  if (sName.Contains(MySearch))
		     bfound = true;
		}

		if ( !bfound && !string.IsNullOrEmpty(item.Email))
		{
		  sEmail = item.Email.ToUpper();
		  if (sEmail.Contains(MySearch))
		    bfound = true;
		}

		if ( !bfound && !string.IsNullOrEmpty(item.Phone))
		{
		  // Phone is not upper-cased, so a phone containing lower-case letters can only match by
		  // its digits and upper-case characters.
		  if (item.Phone.Contains(MySearch))
		    bfound = true;
		}

		if (bfound)
                   searchedlist.Add(item);
            }

            //set the source to the searched result.
	    ContactEntriesList.Source = searchedlist;
        }
	else
	    ContactEntriesList.Source = _contactEntriesList;

        Global.Log.TraceOut();
    }

    /// <summary>
    /// The setter raises PropertyChanged even when the text is unchanged.
    /// </summary>
    public string Warning
    {
      get
      {
	return _warning;
      }
      set
      {
        _warning = value;
	OnPropertyChanged("Warning");
      }
    }

    // sorting member variables and functions

    // Keep these values in sync with SortByItems in IXVEVO.Mobile.Resource/Resourcestrings.Designer.cs
    public enum SortByType {TextAscending,TextDescending,NumberAscending,NumberDescending,EmailAscending,EmailDescending};

    /// <summary>
    /// Starts at TextAscending, the enum's first value; changing it only notifies, and the visible
    /// order changes only when UpdateSort runs.
    /// </summary>
    private SortByType _sortBy;
    public SortByType SortBy
    {
      get
      {
        return _sortBy;
      }

      set
      {
        if (_sortBy != value)
	{
           _sortBy = value;
  	   OnPropertyChanged("SortBy");
	}
      }
    }

    //call UpdateSort() manually after changing SortBy property
    private void UpdateSort()
    {
       // Maps SortBy to a Contact property name and direction. Existing sort descriptions are
       // cleared first, so only one sort key is active at a time.
       string PropName = string.Empty;
       ListSortDirection direction = ListSortDirection.Descending;

       switch(SortBy)
       {
          case SortByType.TextAscending:
               PropName = "Name";
               direction = ListSortDirection.Ascending;
               break;
          case SortByType.TextDescending:
               PropName = "Name";
               direction = ListSortDirection.Descending;
               break;
          case SortByType.NumberAscending:
               PropName = "Phone";
               direction = ListSortDirection.Ascending;
               break;
          case SortByType.NumberDescending:
               PropName = "Phone";
               direction = ListSortDirection.Descending;
               break;
          case SortByType.EmailDescending:
               PropName = "Email";
               direction = ListSortDirection.Descending;
               break;
          case SortByType.EmailAscending:
               PropName = "Email";
               direction = ListSortDirection.Ascending;
               break;
          default:
               throw new ArgumentException("Unexpected value: " + SortBy);
       }
       ContactEntriesList.SortDescriptions.Clear();
       SortDescription sd = new SortDescription(PropName, direction);
       ContactEntriesList.SortDescriptions.Add(sd);
    }

    /// <summary>
    /// Each header command is created on its first read and reused after that.
    /// </summary>
    private RelayCommand headerNameCommand;
    public ICommand HeaderNameCommand
    {
      get
      {
	if (headerNameCommand == null)
          headerNameCommand = new RelayCommand(param => this.HeaderName_Click());

        return headerNameCommand;
      }
    }

    private RelayCommand headerPhoneCommand;
    public ICommand HeaderPhoneCommand
    {
      get
      {
	if (headerPhoneCommand == null)
          headerPhoneCommand = new RelayCommand(param => this.HeaderPhone_Click());

        return headerPhoneCommand;
      }
    }

    private RelayCommand headerEmailCommand;
    public ICommand HeaderEmailCommand
    {
      get
      {
	if (headerEmailCommand == null)
          headerEmailCommand = new RelayCommand(param => this.HeaderEmail_Click());

        return headerEmailCommand;
      }
    }

/// <summary>
/// Toggles the name sort: TextAscending becomes TextDescending, and any other value, including a
/// phone or email sort, becomes TextAscending. The new order is then applied to the view.
/// </summary>
private void HeaderName_Click()
{
  Global.Log.TraceIn();
  if (SortBy == SortByType.TextAscending)
    SortBy = SortByType.TextDescending;
  else
    SortBy = SortByType.TextAscending;
  UpdateSort();
  Global.Log.TraceOut();
}

/// <summary>
/// Same toggle for the phone column: NumberAscending becomes NumberDescending, and any other value
/// becomes NumberAscending.
/// </summary>
private void HeaderPhone_Click()
{
  Global.Log.TraceIn();
  if (SortBy == SortByType.NumberAscending)
    SortBy = SortByType.NumberDescending;
  else
    SortBy = SortByType.NumberAscending;
  UpdateSort();
  Global.Log.TraceOut();
}

/// <summary>
/// Same toggle for the email column: EmailAscending becomes EmailDescending, and any other value
/// becomes EmailAscending.
/// </summary>
private void HeaderEmail_Click()
{
  Global.Log.TraceIn();
  if (SortBy == SortByType.EmailAscending)
    SortBy = SortByType.EmailDescending;
  else
    SortBy = SortByType.EmailAscending;
  UpdateSort();
  Global.Log.TraceOut();
}
	}

}
