using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// Exposes the <see cref="T:Meldanix.Unity.Workflow.PropertyBag" /> class as read-only.
    /// </summary>
    public class ReadOnlyPropertyBag : ICollection, IEnumerable, IDictionary<string, object>, ICollection<KeyValuePair<string, object>>, IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// The wrapped bag is never replaced after construction, and every read goes straight to
        /// it, so this view reflects later changes made to the bag rather than a snapshot of it.
        /// </summary>
        private readonly PropertyBag _propertyBag;

        /// <summary>Gets the number of key/values pairs that exist in the property bag.</summary>
        /// <returns>The number of key/value pairs that exist in the property bag.</returns>
        public int Count => _propertyBag.Count;

        /// <summary>Gets a value indicating whether this collection is synchronized.</summary>
        /// <returns>This value always returns false.</returns>
        public bool IsSynchronized => false;

        /// <summary>
        /// Gets an object that can be used to synchronize access to this collection.
        /// </summary>
        /// <returns>An object that can be used to synchronize access to this collection.</returns>
        public object SyncRoot => _propertyBag.SyncRoot;

        /// <summary>
        /// Reporting read-only lets generic callers see that Add, Remove and the setter will not
        /// succeed before they try.
        /// </summary>
        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => true;

        /// <summary>
        /// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys in the <see cref="T:System.Collections.Generic.IDictionary`2" />.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys in the <see cref="T:System.Collections.Generic.IDictionary`2" />.
        /// </returns>
        ICollection<string> IDictionary<string, object>.Keys => ((IDictionary<string, object>)_propertyBag).Keys;

        /// <summary>
        /// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> containing the values in the <see cref="T:System.Collections.Generic.IDictionary`2" />.
        /// </summary>
        ICollection<object> IDictionary<string, object>.Values
        {
            // Reading Values always throws, so generic code that enumerates values must iterate
            // key/value pairs instead; only Keys is passed through from the wrapped bag.
            get
            {
                throw new InvalidOperationException("Values is invalid through this interface");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.Object" /> with the specified key.
        /// </summary>
        /// <value>
        /// The <see cref="T:System.Object" />.
        /// </value>
        /// <param name="key">The key.</param>
        /// <returns>The value associated with the specified key</returns>
        object IDictionary<string, object>.this[string key]
        {
            // A missing key is handled by the wrapped bag's own indexer, so this view adds no
            // lookup rules of its own.
            get
            {
                return ((IDictionary<string, object>)_propertyBag)[key];
            }
            // The setter is part of the dictionary contract but always throws, so code written
            // against IDictionary cannot write through this view.
            set
            {
                throw new InvalidOperationException("Property bag is read-only");
            }
        }

        /// <summary>Initializes a new instance of the <see cref="ReadOnlyPropertyBag"/> class.</summary>
        /// <param name="propertyBag">The property bag.</param>
        internal ReadOnlyPropertyBag(PropertyBag propertyBag)
        {
            // The constructor is internal, so instances are only created inside this assembly
            // around an existing bag; the argument is stored without a null check.
            _propertyBag = propertyBag;
        }

        /// <summary>
        /// Attempts to get a <see langword="bool" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out bool value)
        {
            // Each typed TryGetValue overload forwards to the matching overload on the wrapped
            // bag, so the conversion rules and the result on a missing key or a value of another
            // type are the bag's own.
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="byte" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out byte value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="char" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out char value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="DateTime" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out DateTime value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="decimal" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out decimal value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="double" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out double value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="short" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out short value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get an <see langword="int" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out int value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="long" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out long value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="sbyte" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out sbyte value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="float" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out float value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="string" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out string value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="ushort" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out ushort value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="uint" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out uint value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="ulong" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out ulong value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="bool" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out bool[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="byte" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out byte[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="char" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out char[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="DateTime" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out DateTime[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="decimal" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out decimal[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="double" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out double[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="short" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out short[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get an <see langword="int" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out int[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="long" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out long[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="sbyte" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out sbyte[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="float" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out float[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="string" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out string[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="ushort" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out ushort[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="uint" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out uint[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Attempts to get a <see langword="ulong" /> array value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out ulong[] value)
        {
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection" /> to an <see cref="T:System.Array" />, starting at a particular <see cref="T:System.Array" /> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array" /> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection" />. The <see cref="T:System.Array" /> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array" /> at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            if (array == null)
            {
                // A null array is rejected before the index check, which would otherwise
                // dereference it to read its length.
                throw ArgumentExceptions.ObjectNull("array");
            }

            // The index must lie inside the array, so an empty array always fails here even when
            // the bag is empty and nothing would be copied.
            if (index < 0 || index >= array.Length)
            {
                throw ArgumentExceptions.OutOfRange("index", index, 0L, array.Length);
            }

            // Only values are copied, not key/value pairs; the loop does not check the remaining
            // room, so a bag larger than the space after the index fails partway when SetValue
            // runs past the end.
            foreach (KeyValuePair<string, object> item in this)
            {
                array.SetValue(item.Value, index++);
            }
        }

        /// <summary>
        /// Adding always throws, which keeps the explicit ICollection contract consistent with
        /// IsReadOnly returning true.
        /// </summary>
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
        {
            throw new InvalidOperationException("Property bag is read-only");
        }

        /// <summary>
        /// Not supported; the property bag is read-only.
        /// </summary>
        public virtual void Clear()
        {
            // Clear is virtual, so a derived class could change this behavior, but here it always
            // throws.
            throw new InvalidOperationException("Property bag is read-only");
        }

        /// <summary>
        /// Contains compares the whole pair, key and value, using the wrapped bag's own dictionary
        /// logic.
        /// </summary>
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
        {
            return ((IDictionary<string, object>)_propertyBag).Contains(item);
        }

        /// <summary>
        /// Unlike the public CopyTo, this overload copies complete key/value pairs and leaves
        /// argument checks to the wrapped bag.
        /// </summary>
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            ((IDictionary<string, object>)_propertyBag).CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Remove on a pair returns false rather than throwing, so generic callers see "nothing
        /// removed" and not an error; removal by key does throw.
        /// </summary>
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
        {
            return false;
        }

        /// <summary>
        /// Adding by key always throws, matching the other mutating members.
        /// </summary>
        void IDictionary<string, object>.Add(string key, object value)
        {
            throw new InvalidOperationException("Property bag is read-only");
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="T:System.Collections.Generic.IDictionary`2" />.</param>
        /// <returns>
        /// true if the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the key; otherwise, false.
        /// </returns>
        bool IDictionary<string, object>.ContainsKey(string key)
        {
            // Key lookup is forwarded unchanged, so case sensitivity and null-key handling are
            // whatever the wrapped bag does.
            return ((IDictionary<string, object>)_propertyBag).ContainsKey(key);
        }

        /// <summary>
        /// Not supported; the property bag is read-only.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Never returns.</returns>
        public bool Remove(string key)
        {
            // Although the result type is bool, this method never returns a value; it always
            // throws.
            throw new InvalidOperationException("Property bag is read-only");
        }

        /// <summary>
        /// Attempts to get an <see cref="T:System.Object" /> value specified by its key.
        /// </summary>
        /// <param name="key">The property bag's unique key for the value.</param>
        /// <param name="value">The value to return.</param>
        /// <returns>
        /// <see langword="true" /> if the value exists in the property bag.
        /// </returns>
        public bool TryGetValue(string key, out object value)
        {
            // The object overload returns the stored value with no typed conversion, leaving it to
            // the caller to cast.
            return _propertyBag.TryGetValue(key, out value);
        }

        /// <summary>
        /// Enumeration is handed to the wrapped bag, so changing the bag while enumerating fails or
        /// succeeds exactly as the bag's own enumerator allows.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_propertyBag).GetEnumerator();
        }

        /// <summary>
        /// The generic enumerator yields the bag's key/value pairs; CopyTo(Array, int) depends on
        /// this enumerator for its ordering.
        /// </summary>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            return ((IEnumerable<KeyValuePair<string, object>>)_propertyBag).GetEnumerator();
        }
    }
}
