namespace Meldanix.Unity.Event
{
    using System;
    using System.Collections;

    /// <summary>
    ///     A dictionary that contains a string-keyed bag of objects.
    /// </summary>
    public class PropertyBag : IDictionary
    {
        /// <summary>
        /// Keys compare with InvariantCultureIgnoreCase, so "Name" and "NAME" reach the same entry;
        /// this holds only for string keys.
        /// </summary>
        private readonly Hashtable _bag;

        /// <summary>
        ///     Gets the number of elements in the collection.
        /// </summary>
        public int Count
        {
            get { return _bag.Count; }
        }

        /// <summary>
        ///     Indicates whether the <see cref="PropertyBag"/> is synchronized.
        /// </summary>
        public bool IsSynchronized
        { 
            // Reports unsynchronized; callers sharing the bag across threads must lock SyncRoot
            // themselves.
            get { return false; }
        }

        /// <summary>
        ///     Indicates the object to synchronize.
        /// </summary>
        public object SyncRoot
        {
            // Locking on the bag itself, not the inner Hashtable.
            get { return this; }
        }

        /// <summary>
        ///     Indicates whether the <see cref="PropertyBag"/> is of a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        ///     Indicates whether the <see cref="PropertyBag"/> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets an <see cref="ICollection" /> of the keys in the dictionary.
        /// </summary>
        public ICollection Keys
        {
            get { return _bag.Keys; }
        }

        /// <summary>
        ///     Gets an <see cref="ICollection" /> of the values in the dictionary.
        /// </summary>
        public ICollection Values
        {
            get { return _bag.Values; }
        }

        /// <summary>
        ///     Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to be located.</param>
        /// <returns>A value from the <see cref="PropertyBag"/>.</returns>
        public object this[object key]
        {
            // A missing key returns null rather than throwing, as Hashtable does, so a stored null
            // and an absent key look the same here.
            get { return _bag[key]; }
            // Setting overwrites an existing key, unlike Add, which throws on a duplicate key.
            set { _bag[key] = value; }
        }

        /// <summary>
        ///     Initializes an instance of the <see cref="PropertyBag" /> class
        ///     using the default initial capacity.
        /// </summary>
        public PropertyBag()
        {
            // The comparer is fixed at construction; both constructors must pass it or lookups
            // become case-sensitive.
            _bag = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        ///     Initializes an instance of the <see cref="PropertyBag" /> class
        ///     using a specific number of objects that you think the
        ///     <see cref="PropertyBag"/> will hold.
        /// </summary>
        /// <param name="capacity">
        ///     The approximate number of objects that the <see cref="PropertyBag" /> can contain.
        /// </param>
        public PropertyBag(int capacity)
        {
            // Capacity is only a sizing hint; a negative value throws from Hashtable.
            _bag = new Hashtable(capacity, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        ///     Determines whether the <see cref="PropertyBag"/> contains a specific key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="PropertyBag" />.</param>
        /// <returns>
        ///     <see langword="true" /> if the <see cref="PropertyBag" /> contains an element with the specified key;
        ///     otherwise, <see langword="false" />.
        /// </returns>
        /// <remarks>The full key must be used. Wildcard characters are not supported.</remarks>
        public bool ContainsKey(object key)
        {
            return _bag.ContainsKey(key);
        }

        /// <summary>
        ///     Copies the <see cref="PropertyBag"/> elements to a
        ///     one-dimensional <see cref="Array" /> instance at the specified index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array" /> that is the destination of the elements copied from <see cref="PropertyBag" />.
        /// The index must be zero-based.</param>
        /// <param name="index">The index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            _bag.CopyTo(array, index);
        }

        /// <summary>
        ///     Adds an element with the provided key and value to the <see cref="PropertyBag"/>.
        /// </summary>
        /// <param name="key">The key of the element to be added.</param>
        /// <param name="value">The value of the element to be added. The value can be <see langword="null" />.</param>
        public void Add(object key, object value)
        {
            // Throws if the key, compared case-insensitively, already exists, or if the key is
            // null.
            _bag.Add(key, value);
        }

        /// <summary>
        ///     Removes all elements from the <see cref="PropertyBag"/>.
        /// </summary>
        public void Clear()
        {
            _bag.Clear();
        }

        /// <summary>
        ///     Determines whether the <see cref="PropertyBag"/> contains a specific key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="PropertyBag" />.</param>
        /// <returns>
        ///     <see langword="true" /> if the <see cref="PropertyBag" /> contains an element with the specified key;
        ///     otherwise, <see langword="false" />.
        /// </returns>
        /// <remarks>The full key must be used. Wildcard characters are not supported.</remarks>
        public bool Contains(object key)
        {
            // Same result as ContainsKey; both exist because IDictionary requires Contains.
            return _bag.Contains(key);
        }

        /// <summary>
        ///     Returns an enumerator to enumerate the elements of a <see cref="PropertyBag"/>.
        /// </summary>
        /// <returns>An enumerator object for this <see cref="PropertyBag"/> object.</returns>
        public IDictionaryEnumerator GetEnumerator()
        {
            return _bag.GetEnumerator();
        }

        /// <summary>
        ///     Removes the element with the specified key from the <see cref="PropertyBag" />.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        public void Remove(object key)
        {
            _bag.Remove(key);
        }

        /// <summary>
        /// The non-generic enumerator yields DictionaryEntry items, same as the typed
        /// GetEnumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _bag.GetEnumerator();
        }
    }
}
