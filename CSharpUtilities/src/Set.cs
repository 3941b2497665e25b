using System;
using System.Collections.Generic;
using System.Linq;

namespace CSharpUtilities
{
    /// <summary>
    /// A generic set of values. Implemented as the keys of a Dictionary, each with a value of null.
    /// </summary>
    /// <typeparam name="T">The type of the values held in the set.</typeparam>
    public class Set<T> : ICollection<T>, System.Collections.ICollection
    {
        public Set() { mStorage = new Dictionary<T, object>(); }

        public Set(int capacity) { mStorage = new Dictionary<T, object>(capacity); }

        /// <summary>
        /// Capacity comes from items.Count. Duplicates in items collapse, so Count may end up
        /// smaller.
        /// </summary>
        public Set(ICollection<T> items) : this(items.Count) { AddRange(items); }

        public Set(IEqualityComparer<T> comparer) { mStorage = new Dictionary<T, object>(comparer); }

        public Set(int capacity, IEqualityComparer<T> comparer) { mStorage = new Dictionary<T, object>(capacity, comparer); }

        public Set(ICollection<T> items, IEqualityComparer<T> comparer)
            : this(items.Count, comparer) { AddRange(items); }

        /// <summary>
        /// Copies the items and reuses the other set's comparer object. The two sets share no
        /// storage afterwards.
        /// </summary>
        public Set(Set<T> other) : this((ICollection<T>)other, other.Comparer) { }

        public void Add(T item)
        {
            // A duplicate is ignored instead of making Dictionary.Add throw. A null item throws
            // from the dictionary.
            if (!Contains(item))
                mStorage.Add(item, null);
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        public void Clear() { mStorage.Clear(); }

        public bool Contains(T item) { return mStorage.ContainsKey(item); }

        public void CopyTo(T[] array, int baseIndex)
        {
            // The length check happens before any write, so a short array is left untouched.
            if (array.Length - baseIndex < Count)
                throw new ArgumentException("Destination array was not long enough. Check baseIndex and length, and the array's lower bounds.");

            int i = baseIndex;
            // Items are written in the dictionary's enumeration order.
            foreach (var item in this)
            {
                array[i] = item;
                i += 1;
            }
        }

        public IEqualityComparer<T> Comparer { get { return mStorage.Comparer; } }

        public int Count { get { return mStorage.Count; } }

        public bool Remove(T item) { return mStorage.Remove(item); }

        public IEnumerator<T> GetEnumerator() { return mStorage.Keys.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Alter this set, adding all items from another set or collection.
        /// </summary>
        /// <param name="items">The set or collection to add items from.</param>
        public void Union(IEnumerable<T> items) { AddRange(items); }

        /// <summary>
        /// Alter this set, removing all items not found in another set or collection.
        /// </summary>
        /// <param name="items">The set or collection to intersect items with.</param>
        public void Intersection(IEnumerable<T> items)
        {
            // Builds the result separately and swaps it in. This set's comparer is kept, and
            // duplicates in items count once.
            Set<T> setOfItems = new Set<T>(Count, Comparer);
            foreach (var item in items)
            {
                if (Contains(item))
                    setOfItems.Add(item);
            }
            mStorage = setOfItems.mStorage;
        }

        /// <summary>
        /// Alter this set, removing all items found in another set or collection.
        /// </summary>
        /// <param name="items">The set or collection to remove items from.</param>
        public void RemoveRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Remove(item);
        }

        bool ICollection<T>.IsReadOnly { get { return false; } }

        /// <summary>
        /// An array of another element type fails on the cast.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int baseIndex) { CopyTo((T[])array, baseIndex); }

        /// <summary>
        /// Synchronisation members forward to the underlying dictionary.
        /// </summary>
        bool System.Collections.ICollection.IsSynchronized { get { return ((System.Collections.ICollection)mStorage).IsSynchronized; } }

        object System.Collections.ICollection.SyncRoot { get { return ((System.Collections.ICollection)mStorage).SyncRoot; } }

        private Dictionary<T, object> mStorage;
    }
}
