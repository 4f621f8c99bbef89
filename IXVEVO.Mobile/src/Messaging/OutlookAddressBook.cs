using System;
using System.Linq;
using IXVEVO.Mobile.Helper;
using System.Collections.ObjectModel;
using System.Threading;
using IXVEVO.Mobile.Resource.Properties;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows;

namespace IXVEVO.Mobile.Messaging
{
	/// <summary>
	/// Loads contacts lazily on a background thread the first time Contacts is read; LoadAsyncState
	/// moves NotLoaded -&gt; Loading -&gt; Loaded or Error and never returns to NotLoaded, so a
	/// failed load is not retried by this instance.
	/// </summary>
	public class OutlookAddressBook : ViewModelBase, AddressBookBase
	{
		private System.Exception _lastError;
		private ObservableCollection<Contact> _contacts;
                private OutlookWrapper outlookWrapper;

                /// <summary>
                /// Name used to display to user string
                /// </summary>
                public string Name { get { return Strings.AddressBookOutlook; } }

                /// <summary>
                /// Address book type
                /// </summary>
		public AddressBookType Type { get { return AddressBookType.Outlook; } }

                /// <summary>
                /// Load asynchronously support
                /// </summary>
                public bool LoadAsyncIsSupported { get { return true; } }
		private AsyncLoadState _asyncloadstate = AsyncLoadState.NotLoaded;
		public AsyncLoadState LoadAsyncState
		{
			get { return _asyncloadstate; }
			private set
			{
				// Raising PropertyChanged only on a real change keeps AddressBookViewModel from
				// handling the same state twice; the event fires on whichever thread sets the
				// state, including the loader thread.
				if (_asyncloadstate != value)
				{
					_asyncloadstate = value;
					OnPropertyChanged("LoadAsyncState");
				}
			}
		}

		public System.Exception LastError
		{
			get { return _lastError; }
			private set  { _lastError = value; }
		}

                /// <summary>
                /// Check whether/not it is valid for the device.
                /// It is valid if Outlook is installed.
                /// An exception is thrown if another exception occurred.
                /// </summary>
                public bool IsValid
		{
			get
			{
                                Global.Log.TraceIn();
				bool valid = false;

				// Once contacts are loaded the book counts as valid without touching the wrapper
				// again.
				if (_contacts != null && LoadAsyncState == AsyncLoadState.Loaded)
				{
					valid = true;
				}
				else 
				{
					try
					{
						// The wrapper is kept only once Initialize returns; if Initialize throws,
						// the field stays null, so the next call creates and initializes again.
						if (outlookWrapper == null)
						{
							OutlookWrapper wrapper = new OutlookWrapper();
							wrapper.Initialize();
							outlookWrapper = wrapper;
						}
						valid = outlookWrapper.IsInitialized;
					}
					catch (COMException ex)
					{
                                                // Missing or disabled outlook with try logging in again feedback
                                                if (ex.ErrorCode == OutlookWrapper.REGDB_E_CLASSNOTREG)
                                                {
                                                        // Outlook missing or disabled so log the exception but do not nag user..
                                                        throw new AddressBookException(Strings.AddressBookExceptionOutlookNotInstalled, UserFeedbackHint.Hide, ex);
                                                }

                                                // Running in different domain than outlook
                                                if (ex.ErrorCode == -2146959355)
						{
							throw new AddressBookException(Strings.AddressBookExceptionOutlookPrivilegesDifferent, UserFeedbackHint.MessageBox, ex);
						}
						
						// Just outlook not available currently..
						if (ex.ErrorCode == OutlookWrapper.MK_E_UNAVAILABLE)
						{
							throw new AddressBookException(Strings.AddressBookExceptionOutlookNotAvailable, UserFeedbackHint.Hide, ex);
						}

                                                // Got COMException we were not expecting so rethrow it wrapped
						throw new AddressBookException(ex.Message, UserFeedbackHint.MessageBox, ex);
					}
				}
                                Global.Log.TraceOut();
				return valid;
			}
		}

                /// <summary>
                /// Gets the contacts list of the  address book asynchronously
                /// </summary>
                public ObservableCollection<Contact> Contacts
		{
			get
			{
                                Global.Log.TraceIn();

				// Only the first read starts a load; later reads return the same collection, which
				// fills in while the thread runs. Returns null if the book is not valid.
				if (_contacts == null && LoadAsyncState == AsyncLoadState.NotLoaded)
					// Vars initialized at class creation
					if (IsValid)
					{
						// The collection must exist and the state must be Loading before the
						// thread starts, because GetContactListThreadProc and GetContactList both
						// throw otherwise.
						_contacts = new ObservableCollection<Contact>();
						LoadAsyncState = AsyncLoadState.Loading;

                                                // Start loading asynchronously
                                                Thread th = new Thread(GetContactListThreadProc);
                                                // Background so a running load does not keep the
                                                // process alive at exit.
                                                th.IsBackground = true;
                                                th.Start();
					}

                                Global.Log.TraceOut();
                                return _contacts;
			}
		}

		/// <summary>
		/// Runs on the loader thread; every exception ends up in LastError with state Error, so
		/// nothing escapes the thread and the view model learns of the failure through the state
		/// change.
		/// </summary>
		private void GetContactListThreadProc()
		{
			Global.Log.TraceIn();
			if (LoadAsyncState != AsyncLoadState.Loading)
				throw new InvalidOperationException("GetContactListThreadProc should be called only if loading");
			
			try
			{
				GetContactList();
			}
			catch (Exception ex)
			{
				Global.Log.Error("Error getting outlook contacts: " + ex.Message);
				LastError = ex;
				LoadAsyncState = AsyncLoadState.Error;
			}
			Global.Log.TraceOut();
		}

                /// <summary>
                /// Helper method for GetContactList to use with the UiThreadInvoke
                /// </summary>
                /// <param name="contact">contact to add</param>
		private void Add2ContactsHelper(Contact contact)
		{
			// ObservableCollection is bound to the UI, so additions are marshalled to the UI
			// thread rather than made from the loader thread.
			ProcessHelper.UiThreadTryInvoke(delegate() { _contacts.Add(contact); });
		}

                ///
                /// Assume that this is called from outside the UI thread
                ///
		private void GetContactList()
		{
                        Global.Log.TraceIn();

			if (_contacts == null)
				throw new InvalidOperationException("Cannot call GetContactList if _contacts is null");

			if (outlookWrapper == null || !outlookWrapper.IsInitialized)
				throw new InvalidOperationException("Ensure that the address book is valid before calling GetContactList");

			try
			{
				String strName = string.Empty, 
                                       strHome = string.Empty, 
                                       strMobile = string.Empty;

				// Collect outlook contact entries
				while (outlookWrapper.GetNextContact(out strName, out strHome, out strMobile))
				{
					// One Outlook entry can produce two contacts with the same name, one carrying
					// the home number and one the mobile number; entries with no name or no number
					// are skipped.
					Contact cont = null;
					if (!string.IsNullOrEmpty(strName))
					{
						if (!string.IsNullOrEmpty(strHome))
						{
							cont = new Contact(strName, strHome, "", AddressBookType.Outlook);
							Add2ContactsHelper(cont);
						}
						if (!string.IsNullOrEmpty(strMobile))
						{
							cont = new Contact(strName, strMobile, "", AddressBookType.Outlook);
							Add2ContactsHelper(cont);
						}
					}
				}
				// Set only after the enumeration finishes; a failure part way leaves the contacts
				// already added in the collection while the state becomes Error.
				LoadAsyncState = AsyncLoadState.Loaded;
			}
			catch (COMException ex)
			{
				// Got COMException we were not expecting so wrap it as recoverable exception
				Global.Log.Error("COMException in GetContactList");
				throw new AddressBookException(Strings.AddressBookExceptionErrorReadingContacts, UserFeedbackHint.ModelessTextPersistent, ex);
			}
			catch (TargetInvocationException omgex)
			{
				// Outlook throws Exception with COMException as InnerException
				if (omgex.InnerException == null)
				{
					Global.Log.Error("TargetInvocationException in GetContactList: " + omgex.Message);
					throw;
				}
				else
				{
					Global.Log.Error("TargetInvocationException innerexception in GetContactList");
					// The inner exception is kept as the cause so the shown message pairs the read
					// error text with the underlying COM message.
					throw new AddressBookException(Strings.AddressBookExceptionErrorReadingContacts, UserFeedbackHint.ModelessTextPersistent, omgex.InnerException);
				}
			}

                        Global.Log.TraceOut();
                }
	}
}
