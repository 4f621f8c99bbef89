namespace CybeVex
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using IXVEVO.Mobile.Resource.Properties;
    using IXVEVO.Mobile.Messaging;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for AddressBookDialog.xaml
    /// </summary>
    public partial class AddressBookDialog : hpUIFramework.StyleWindow
    {
        /// <summary>
        /// output var to save out string addresses to
        /// </summary>
        public string m_AddressList = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:AddressBookDialog"/> class.
        /// </summary>
        public AddressBookDialog()
        {
            Global.Log.TraceIn();
            this.InitializeComponent();
            
            this.FlowDirection = IXVEVO.Mobile.Helper.ResourceHelper.FlowDirection;
            // The view model is a shared singleton, so contents and selection carry over between
            // dialog instances.
            AddressBookViewModel.Instance.Refresh();

            Global.Log.TraceOut();
        }

        /// <summary>
        /// Called when [click ok].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            AddressBookViewModel viewmodel = AddressBookViewModel.Instance;
            if (viewmodel != null)
            {
                // Read before saving the selection, so the caller gets the To list as it stood
                // when OK was pressed.
                m_AddressList = viewmodel.TheToList;
                viewmodel.SaveCurrentAddressBookSelection();
            }
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Called when [click cancel].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            AddressBookViewModel viewmodel = AddressBookViewModel.Instance;
            if (viewmodel != null)
            {
                // Cancel saves the selection too, so changes made in the dialog persist even
                // though DialogResult is false.
                viewmodel.SaveCurrentAddressBookSelection();
            }
            
            this.DialogResult = false;
            this.Close();
        }

        private void comboBoxAddressBook_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Called when [click add].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewAddressbook.SelectedItems != null)
            {
                string value = string.Empty;
                // Each selected contact is sent as its phone, else its email; a contact with
                // neither adds an empty string.
                foreach (Contact contact in this.listViewAddressbook.SelectedItems)
                {
                    if (null != contact)
                    {
                        value = string.Empty;
                        if (!string.IsNullOrEmpty(contact.Phone))
                        {
                            value = contact.Phone;
                        }
                        else if (!string.IsNullOrEmpty(contact.Email))
                        {
                            value = contact.Email;
                        }

                        AddEntryToSendList(value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the entry to send list.
        /// </summary>
        private void AddEntryToSendList(string sText)
        {
            AddressBookViewModel viewmodel = AddressBookViewModel.Instance;
            // No null check on Instance here, unlike the OK and Cancel handlers.
            viewmodel.AddSelectedEntryToSendList(sText);
        }

        // Double click event handler for the list items
        private void listViewAddressbook_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Don't know what item we are in yet
            string value = string.Empty;
            // The original source is the clicked visual element, possibly a nested TextBlock, so
            // the tree is walked up to its ListViewItem.
            DependencyObject p = (DependencyObject) e.OriginalSource;

            // Loop up the visual tree until we are in the list item
            while (p != null && !(p is ListViewItem))
            {
                p = VisualTreeHelper.GetParent(p);
            }

            // p stays null when the double-click landed outside any item, such as on a header, and
            // nothing is added.
            if (p != null)
            {
                // Get contact data
                Contact contact = (Contact)
                    this.listViewAddressbook.ItemContainerGenerator.ItemFromContainer(p);

                // This logic seems to be backwards but is correct.
                // It is assumed that if there is an email or phone number in the address book,
                // that's what we want to send on and NOT the contact name.
                if (!string.IsNullOrEmpty(contact.Phone))
                {
                    value = contact.Phone;
                }
                else if(!string.IsNullOrEmpty(contact.Email))
                {
                    value = contact.Email;
                }

                AddEntryToSendList(value);
            }
        }

        /// <summary>
        /// Called when [text changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        private void textBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            AddressBookViewModel viewmodel = AddressBookViewModel.Instance;
            string value = this.textBoxSearch.Text;
            // Searches on every keystroke, including when the box is cleared to empty.
            viewmodel.SearchContactList(value);
        }
    }
}
