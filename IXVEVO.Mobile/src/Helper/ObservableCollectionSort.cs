using System.Collections.ObjectModel;
using System.Linq;

namespace IXVEVO.Mobile.Helper
{
    public class ObservableCollectionSort
    {
        public delegate int CompareDelegate<T>(T item1, T item2);

        /// <summary>
        /// Despite the name this is an insertion sort done in place, so each move raises collection
        /// change events.
        /// </summary>
        public static void SelectionSort<T>(ObservableCollection<T> list, CompareDelegate<T> compare)
        {
            for (int i = 1, count = list.Count(); i < count; i++)
            {
                T key = list[i];
                int j = i;

                // Any positive result shifts an item; equal items keep their order.
                while ((j > 0) && (compare(list[j - 1], key) > 0))
                {
                    list[j] = list[j - 1];
                    j--;
                }

                list[j] = key;
            }
        } // end SelectionSort()

    } // end class ObservableCollectionSort
} // end namespace IXVEVO.Mobile.Helper
