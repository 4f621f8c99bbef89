/*
 * Base view model for a selector control. It exposes a bindable items collection that only
 * subclasses may replace, a selected item that callers can set, and a virtual SelectedValue that
 * returns null unless a subclass overrides it.
 */
using System.Collections;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class SelectorViewModel : ControlViewModel
    {
        private IEnumerable _itemsSource;
        private object _selectedItem;
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            protected set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    OnPropertyChanged("ItemsSource");
                }
            }
        }

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // This is a reference comparison, so assigning the same object raises nothing.
                // SelectedValue is announced too because an override may derive it from the item.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    OnPropertyChanged("SelectedValue");
                }
            }
        }

        public virtual object SelectedValue
        {
            get { return null; }
        }
    }
}
