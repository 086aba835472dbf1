/*
 * Wraps a dictionary supplied at construction and forwards most reads and writes straight to it,
 * so any change through the bag alters that same dictionary. A typed TryGetValue adds a type check
 * on the stored value. Non-generic copying enumerates the entries into the target array one at a
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// A workflow property bag as scripts see it. It wraps the dictionary the server hands to the
    /// script, so values a script sets reach the server's bag.
    /// </summary>
    public class PropertyBag : ICollection, IDictionary<string, object>
    {
        /// <summary>
        /// Never null, because the constructor rejects null; changes made to this dictionary
        /// elsewhere also show through the bag.
        /// </summary>
        private readonly IDictionary<string, object> _bag;

        public int Count => _bag.Count;

        public bool IsSynchronized => false;

        /// <summary>
        /// The lock object is this wrapper, not the wrapped dictionary, so locking on it does not
        /// coordinate with code that holds the inner dictionary directly.
        /// </summary>
        public object SyncRoot => this;

        public bool IsReadOnly => _bag.IsReadOnly;

        public ICollection<string> Keys => _bag.Keys;

        public ICollection<object> Values => _bag.Values;

        public object this[string key]
        {
            get { return _bag[key]; }
            set { _bag[key] = value; }
        }

        internal PropertyBag(IDictionary<string, object> bag)
        {
            if (bag == null)
            {
                throw ArgumentExceptions.ObjectNull("bag");
            }

            _bag = bag;
        }

        /// <summary>
        /// Gets the value stored under the key when it is of the requested type; otherwise returns
        /// false and the type's default.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            object item;
            // The type test decides the result: an int 5 read as long returns false with 0,
            // because a boxed int is not a long, and a stored null also returns false even though
            // the key exists.
            if (_bag.TryGetValue(key, out item) && item is T)
            {
                value = (T)item;
                return true;
            }

            value = default(T);
            return false;
        }

        public bool TryGetValue(string key, out object value)
        {
            return _bag.TryGetValue(key, out value);
        }

        public void Add(string key, object value)
        {
            _bag.Add(key, value);
        }

        public void Add(KeyValuePair<string, object> item)
        {
            _bag.Add(item);
        }

        public void Clear()
        {
            _bag.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            return _bag.Contains(item);
        }

        public bool ContainsKey(string key)
        {
            return _bag.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            _bag.CopyTo(array, arrayIndex);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw ArgumentExceptions.ObjectNull("array");
            }

            // Each entry is written as a boxed key/value pair from index onward; if the array is
            // too short, SetValue throws only after earlier entries were already written.
            foreach (KeyValuePair<string, object> item in _bag)
            {
                array.SetValue(item, index++);
            }
        }

        public bool Remove(string key)
        {
            return _bag.Remove(key);
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            return _bag.Remove(item);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _bag.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _bag.GetEnumerator();
        }
    }
}
