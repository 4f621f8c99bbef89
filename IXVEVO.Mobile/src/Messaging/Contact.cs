/*
 * Holds one contact. The constructor checks the input and assigns the values, and the private
 * setters keep them fixed afterwards.
 */
using System;


namespace IXVEVO.Mobile.Messaging
{
    public class Contact
    {
        public Contact(string name, string phone, string email, AddressBookType contactSource)
        {
            if (contactSource == AddressBookType.None)
                throw new ArgumentException("specify a valid contact source");

            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("name is null or empty");

            // At least one way to reach the contact is required. For example, name "Ann", phone ""
            // and email "a@b" is accepted, while empty phone and email together throw. The checks
            // run in order, so a None source is reported before a bad name.
            if (string.IsNullOrEmpty(phone) && string.IsNullOrEmpty(email))
                throw new ArgumentException("phone and email cannot both be null or empty");


            Name = name;
            Phone = phone;
            Email = email;
            ContactSource = contactSource;
        }

        public string Name
        {
            get;
            private set;
        }

        public string Phone
        {
            get;
            private set;
        }

        public string Email
        {
            get;
            private set;
        }

        public AddressBookType ContactSource
        {
            get;
            private set;
        }
    }
}
