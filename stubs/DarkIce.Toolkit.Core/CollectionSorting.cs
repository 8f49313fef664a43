// Stand-in for the maker's toolkit: in-place sorting of an observable collection by a key.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DarkIce.Toolkit.Core
{
    /// <summary>
    /// The app imports this namespace and uses nothing from it.
    /// </summary>
    public static class ToolkitInfo
    {
    }
}

namespace DarkIce.Toolkit.Core.Helpers
{
    public static class ObservableCollectionExtensions
    {
        public static void Sort<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> key)
        {
            Reorder(collection, collection.OrderBy(key).ToList());
        }

        public static void SortDescending<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> key)
        {
            Reorder(collection, collection.OrderByDescending(key).ToList());
        }

        /// <summary>
        /// Moves the items into the given order, so bindings see moves rather than a reset.
        /// </summary>
        static void Reorder<T>(ObservableCollection<T> collection, System.Collections.Generic.List<T> ordered)
        {
            for (int i = 0; i < ordered.Count; i++)
            {
                int from = collection.IndexOf(ordered[i]);
                if (from != i)
                {
                    collection.Move(from, i);
                }
            }
        }
    }
}
