/*
 * Adds two helpers to any sequence: ForEach runs an action on each item in order.
 */
using System.Collections.Generic;

namespace QueryExtension
{
    public static class QueryExtension
    {
        public static void ForEach<T>(this IEnumerable<T> collection, System.Action<T> action)
        {
            var enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                action(enumerator.Current);
            }
        }

        public static bool Exists<T>(this IEnumerable<T> collection, T value) where T : class
        {
            using var enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // With only the class constraint, == on T compares references, so an equal but
                // separate object is not found.
                if (enumerator.Current == value)
                    return true;
            }

            return false;
        }
    }
}
