/*
 * Adds two extension methods on IEnumerable<T>, and both throw ArgumentNullException for a null
 * argument before doing any work. ForEach runs an action on each item in order. Where is built on
 * ForEach and, unlike the lazy LINQ operator, copies matching items into a new list when it is
 * called.
 */
namespace IXVEVO.Mobile.Extensions
{
    using System;
    using System.Collections.Generic;

    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            foreach (T item in list)
            {
                action(item);
            }
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> list, Func<T, bool> predicate)
        {
            List<T> result = null;
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            result = new List<T>();
            // The predicate runs once per item at this point, so changes made to the source
            // afterwards do not show in the returned list.
            list.ForEach(item =>
            {
                if (predicate(item))
                {
                    result.Add(item);
                }
            });

            return result;
        }
    }
}
