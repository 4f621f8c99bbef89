using System;
using System.Collections.ObjectModel;

namespace IXVEVO.Mobile.Messaging
{
    /// <summary>
    /// What AddressBookViewModel asks of every address book (SIM, Outlook). The books are view
    /// models as well, so their changes of IsValid and LoadAsyncState reach the view model through
    /// PropertyChanged.
    /// </summary>
    public interface AddressBookBase
    {
        string Name { get; }

        AddressBookType Type { get; }

        bool LoadAsyncIsSupported { get; }

        AsyncLoadState LoadAsyncState { get; }

        Exception LastError { get; }

        bool IsValid { get; }

        ObservableCollection<Contact> Contacts { get; }
    }
}
