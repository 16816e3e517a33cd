/*
 * LINQ-style helpers for adding many items, comparing two sequences and wrapping a sequence as
 * read-only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElsaRel.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Two nulls count as equal and a single null as unequal; otherwise items are compared in
        /// order with default equality.
        /// </summary>
        public static bool ListEquals<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
                return first == null && second == null;

            return first.SequenceEqual(second);
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> source)
        {
            // The source is copied to a list first, so later changes to the source do not show
            // through the wrapper.
            return new ReadOnlyCollection<T>(source.ToList());
        }
    }
}
