using System;
using IXVEVO.Mobile.Helper;
using System.Collections.ObjectModel;
using IXVEVO.Mobile.Resource.Properties;
using IXVEVO.Mobile.Devices;
using System.ComponentModel;

namespace IXVEVO.Mobile.Messaging
{
        /// <summary>
        /// Sim address book implementation
        /// </summary>
	public class SimAddressBook : ViewModelBase, AddressBookBase
	{
                /// <summary>
                /// Address book name used to display to user
                /// </summary>
		public string Name { get { return Strings.AddressBookSim; } }

                /// <summary>
                /// Address book type
                /// </summary>
                public AddressBookType Type { get { return AddressBookType.Sim; } }

                /// <summary>
                /// Load asynchronously supported
                /// </summary>
                public bool LoadAsyncIsSupported { get { return true; } }
                /// <summary>
                /// State, error and contacts all live on the shared Wwan instance; this class only
                /// forwards them.
                /// </summary>
                public AsyncLoadState LoadAsyncState { get { return Wwan.Instance.SimContactsLoadState; } }
                public Exception LastError { get { return Wwan.Instance.SimContactsLastError; } }
                
                /// <summary>
                /// Check whether/not it is valid for the device.
                /// It is valid if a wwan device is present and uses gsm technology.
                /// An exception is thrown if another exception occurred.
                /// </summary>
		public bool IsValid
		{
			get
			{
				Global.Log.TraceIn();

				bool valid = false;

				// Sim is valid when Wwan sim is present and contains gsm contacts
                                try
                                {
                                        // Any failure while querying the device is turned into an
                                        // AddressBookException shown in a message box, so callers
                                        // need only handle that one type.
                                        if (Wwan.Instance.IsPresent &&
                                                Wwan.Instance.Technology == Wwan.TechnologyType.Gsm)
				          valid = true;
                                }
                                catch (Exception ex)
                                {
					Global.Log.Information(ex.Message);
					throw new AddressBookException(Strings.AddressBookExceptionCheckingSimAddressBookValidity, UserFeedbackHint.MessageBox, ex);
                                }

				Global.Log.TraceOut();
				return valid;
			}
		}

                /// <summary>
                /// Gets the contacts list of the  address book asynchronously
                /// </summary>
		public ObservableCollection<Contact> Contacts  { get { return Wwan.Instance.SimContacts; } }

		public SimAddressBook()
		{
			// Subscribing to a singleton keeps this object reachable while Wwan lives, so the
			// finalizer normally runs only when Wwan itself goes away.
			Wwan.Instance.PropertyChanged += new PropertyChangedEventHandler(Wwan_PropertyChanged);
		}

		~SimAddressBook()
		{
			try
			{
				// A new delegate over the same target and method compares equal, so this removes
				// the handler added in the constructor.
				Wwan.Instance.PropertyChanged -= new PropertyChangedEventHandler(Wwan_PropertyChanged);
			}
			catch (Exception ex) // Wwan might already be disposed..
			{
				Global.Log.Verbose(ex.Message);
			}
		}

		private void Wwan_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Translates Wwan property names into this book's names so AddressBookViewModel reacts
			// the same way as for the Outlook book.
			if (e.PropertyName  == "SimContactsLoadState")
				OnPropertyChanged("LoadAsyncState");
			if (e.PropertyName == "Technology")
				OnPropertyChanged("IsValid");
		}
	}
}
