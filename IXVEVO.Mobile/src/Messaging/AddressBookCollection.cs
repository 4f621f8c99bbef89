/*
 * Lazily builds a shared list on first read: a SIM address book, then an Outlook address book.
 * Later reads return that same list, so changes made by callers persist.
 */
using System.Collections.Generic;


namespace IXVEVO.Mobile.Messaging
{
    public class AddressBookCollection
    {
        private List<AddressBookBase> _AddressBooks;

        public List<AddressBookBase> AddressBooks
        {
            get
            {
                if (_AddressBooks == null)
                {
                    _AddressBooks = new List<AddressBookBase>();

                    SimAddressBook simAB = new SimAddressBook();
                    _AddressBooks.Add(simAB);

                    OutlookAddressBook outlookAB = new OutlookAddressBook();
                    _AddressBooks.Add(outlookAB);
                }
                return _AddressBooks;
            }
        }
    }
}
