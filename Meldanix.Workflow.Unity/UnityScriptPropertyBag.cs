using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Unity
{
    /// <summary>
    /// A wrapper around a property bag that allows Unity to access the data in a load-on-demand cache
    /// </summary>
    public class UnityScriptPropertyBag : MarshalByRefObject, IDictionary<string, object>, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Get or sets the value in the property bag with the specified key
        /// </summary>
        /// <exception cref="KeyNotFoundException">
        /// The property is retrieved and <paramref name="key"/> is not found
        /// </exception>
        /// <param name="key">Key of the value to get or set</param>
        /// <returns>Value of the specified key</returns>
        public object this[string key]
        {
            get
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                // A missing key throws KeyNotFoundException from the wrapped bag.
                return PropertyBagDictionary[key];
            }
            set
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                SetPropertyBagValue(key, value);
            }
        }

        /// <summary>
        /// Returns the keys in the property bag
        /// </summary>
        /// <returns>Keys of the property bag</returns>
        public ICollection<string> Keys => PropertyBagDictionary.Keys;

        /// <summary>
        /// Values are not offered, so callers read values by enumerating the pairs or by key.
        /// </summary>
        ICollection<object> IDictionary<string, object>.Values => throw new NotSupportedException();

        /// <summary>
        /// Determines the number of properties in the property bag
        /// </summary>
        public int Count => PropertyBag.Count;

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;

        #endregion

        #region Private Properties

        private IPropertyBag PropertyBag { get; }

        private IDictionary<string, object> PropertyBagDictionary => PropertyBag;

        #endregion

        #region Public Operations

        /// <summary>
        /// Constructs a wrapper which exposes a workflow property bag to Unity
        /// </summary>
        /// <param name="propertyBag">Property bag to expose to Unity</param>
        public UnityScriptPropertyBag(IPropertyBag propertyBag)
        {
            // This check comes first so that a null bag gives ArgumentNullException rather than a
            // NullReferenceException on CachingPolicy.
            Guard.VerifyArgumentNotNull(propertyBag, "propertyBag");

            // Any policy other than CacheReads is rejected before the bag is kept, so every
            // instance wraps a read-caching bag.
            if (propertyBag.CachingPolicy != PropertyBagCachePolicy.CacheReads)
            {
                throw new Exception(string.Format(
                    "Unity scripts requires the workflow property bags cache policy to be {0}.{1}",
                    nameof(PropertyBagCachePolicy), 
                    PropertyBagCachePolicy.CacheReads));
            }

            PropertyBag = propertyBag;
        }

        /// <summary>
        /// Disposes this object
        /// </summary>
        ~UnityScriptPropertyBag()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes of this UnityScriptPropertyBag and disconnects it from Unity
        /// </summary>
        /// <param name="disposing">Whether we are being disposed via the Dispose method</param>
        protected virtual void Dispose(bool disposing)
        {
            // After Disconnect, calls through existing proxies in other application domains fail.
            // The disposing flag is not consulted, so both paths disconnect the same way.
            RemotingServices.Disconnect(this);
        }

        /// <summary>
        /// Gets this object's lease.
        /// </summary>
        /// <returns>
        /// Null so this object is kept alive indefinitely
        /// </returns>
        public override Object InitializeLifetimeService()
        {
            // A null lease keeps this object alive with no expiry. Proxies held by scripts in
            // other application domains stay valid until Dispose or the finalizer disconnects it.
            return null;
        }

        /// <summary>
        /// Determines whether the given key is in the property bag
        /// </summary>
        /// <param name="key">Key in the property bag</param>
        /// <returns>True iff the given key is in the property bag, false otherwise</returns>
        /// <remarks>
        /// This may force a load from the underlying metaData ... if the object is unloaded, it will remain
        /// unloaded.
        /// </remarks>
        public bool ContainsKey(string key)
        {
            Guard.VerifyArgumentNotNull(key, "key");

            return PropertyBagDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Add a value to the property bag with the specified key
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="key"/> or <paramref name="value"/> is null
        /// </exception>
        /// <exception cref="ArgumentException">
        /// An element with the same key already exists in the property bag
        /// </exception>
        /// <param name="key">Key in the property bag</param>
        /// <param name="value">Value to add to the property bag</param>
        public void Add(string key, object value)
        {
            Guard.VerifyArgumentNotNull(key, "key");
            Guard.VerifyArgumentNotNull(value, "value");

            // SetPropertyBagValue overwrites existing values, so the duplicate check must come
            // first for Add to keep dictionary semantics. The indexer setter skips this check and
            // replaces the value.
            if (PropertyBagDictionary.ContainsKey(key))
            {
                throw new ArgumentException("key");
            }

            SetPropertyBagValue(key, value);
        }

        /// <summary>
        /// Removes the element with the specified key from the property bag
        /// </summary>
        /// <param name="key">Key to remove</param>
        /// <returns>True if the value is removed, false if it is not found</returns>
        public bool Remove(string key)
        {
            Guard.VerifyArgumentNotNull(key, "key");

            return PropertyBag.Remove(key);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">Key to lookup</param>
        /// <param name="value">Value associated with <paramref name="key"/> if found</param>
        /// <returns>True iff the key was found and value is assigned</returns>
        public bool TryGetValue(string key, out object value)
        {
            Guard.VerifyArgumentNotNull(key, "key");

            return ((IDictionary<string, object>) PropertyBag).TryGetValue(key, out value);
        }

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        void ICollection<KeyValuePair<string, object>>.Clear()
        {
            PropertyBag.Clear();
        }

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
        {
            object value;
            // EqualityComparer<object>.Default uses the value's own Equals, so a stored array
            // matches only the same array instance, not a new array with equal elements.
            return TryGetValue(item.Key, out value) && EqualityComparer<object>.Default.Equals(item.Value, value);
        }

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            Guard.VerifyArgumentNotNull(array, "array");
            // Only a null array and a negative index are checked here; room in the array is left
            // to the underlying bag.
            Guard.VerifyArgumentGreaterThanEqualZero(arrayIndex, "arrayIndex");

            ((IDictionary<string, object>) PropertyBag).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
        {
            // The pair is removed only when both key and value match. A matching key with a
            // different value leaves the entry in place and returns false.
            return ((IDictionary<string, object>)this).Contains(item) && Remove(item.Key);
        }

        /// <summary>
        /// Gets an enumerator for the Property Bag
        /// </summary>
        /// <returns>Enumerator for this property bag</returns>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return PropertyBagDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) PropertyBag).GetEnumerator();
        }

        /// <summary>
        /// Disposes this property bag
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose has already disconnected, so the finalizer is suppressed to avoid a second
            // Disconnect.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Operations

        /// <summary>
        /// Helper method for setting the value of a property bag based on the actual type
        /// </summary>
        /// <param name="key">Key of the property to set. Must not be null or whitespace.</param>
        /// <param name="value">Value of the property to set.</param>
        private void SetPropertyBagValue(string key, object value)
        {
            Guard.StringIsNotNullOrWhitespace(key, "key");
            Guard.DoNotVerify(value);

            if (value == null)
            {
                // The cast picks the string overload of Set, since a bare null would be ambiguous
                // among the reference-type overloads. A null passed to the indexer setter is
                // therefore stored as a null string, while Add rejects null before getting here.
                PropertyBag.Set(key, (string)null);
                return;
            }

            switch (Type.GetTypeCode(value.GetType()))
            {
                // Arrays have TypeCode.Object, and so does every type outside the built-in
                // scalars, so lists and other objects also take the array path and are rejected
                // there. DBNull falls to the scalar path and throws NotSupportedException. For
                // example, new[] { 1, 2 } takes the array path as Int32, while 42 is stored as a
                // scalar int.
                case TypeCode.Object:
                    SetPropertyBagScalarArrayValue(key, value);
                    break;
                default:
                    SetPropertyBagScalarValue(key, value);
                    break;
            }
        }

        /// <summary>
        /// Helper method to set the value of a scalar property in the property bag
        /// </summary>
        /// <param name="key">Key of value to set</param>
        /// <param name="value">Value to set</param>
        private void SetPropertyBagScalarValue(string key, object value)
        {
            Guard.StringIsNotNullOrWhitespace(key, "key");
            Guard.VerifyArgumentNotNull(value, "value");

            TypeCode typeCode = Type.GetTypeCode(value.GetType());
            // Each cast unboxes to the exact type that the type code names. The typed value then
            // selects the matching Set overload, so the bag records the value's real type.
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    PropertyBag.Set(key, (bool)value);
                    break;
                case TypeCode.Byte:
                    PropertyBag.Set(key, (byte)value);
                    break;
                case TypeCode.Char:
                    PropertyBag.Set(key, (char)value);
                    break;
                case TypeCode.DateTime:
                    PropertyBag.Set(key, (DateTime)value);
                    break;
                case TypeCode.Decimal:
                    PropertyBag.Set(key, (decimal)value);
                    break;
                case TypeCode.Double:
                    PropertyBag.Set(key, (double)value);
                    break;
                case TypeCode.Int16:
                    PropertyBag.Set(key, (short)value);
                    break;
                case TypeCode.Int32:
                    PropertyBag.Set(key, (int)value);
                    break;
                case TypeCode.Int64:
                    PropertyBag.Set(key, (long)value);
                    break;
                case TypeCode.SByte:
                    PropertyBag.Set(key, (sbyte)value);
                    break;
                case TypeCode.Single:
                    PropertyBag.Set(key, (float)value);
                    break;
                case TypeCode.String:
                    PropertyBag.Set(key, (string)value);
                    break;
                case TypeCode.UInt16:
                    PropertyBag.Set(key, (ushort)value);
                    break;
                case TypeCode.UInt32:
                    PropertyBag.Set(key, (uint)value);
                    break;
                case TypeCode.UInt64:
                    PropertyBag.Set(key, (ulong)value);
                    break;
                default:
                    throw new NotSupportedException(
                        String.Format("Unknown type code: {0}", typeCode));
            }
        }

        /// <summary>
        /// Helper method to set the value of a scalar property array in the property bag
        /// </summary>
        /// <param name="key">Key of value to set</param>
        /// <param name="value">Value to set</param>
        private void SetPropertyBagScalarArrayValue(string key, object value)
        {
            Guard.StringIsNotNullOrWhitespace(key, "key");
            Guard.VerifyArgumentNotNull(value, "value");

            // GetElementType is null for anything that is not an array, so a List<int> ends here
            // with NotSupportedException.
            Type elementType = value.GetType().GetElementType();
            if (elementType == null)
            {
                throw new NotSupportedException("Type does not contain elements: " + value.GetType().FullName);
            }
            TypeCode elementTypeCode = Type.GetTypeCode(elementType);
            // Only single-dimension arrays get through the casts below. An int[,] reports Int32
            // but fails the (int[]) cast with InvalidCastException. A jagged int[][] reports
            // Object and reaches the default case.
            switch (elementTypeCode)
            {
                case TypeCode.Boolean:
                    PropertyBag.Set(key, (bool[])value);
                    break;
                case TypeCode.Byte:
                    PropertyBag.Set(key, (byte[])value);
                    break;
                case TypeCode.Char:
                    PropertyBag.Set(key, (char[])value);
                    break;
                case TypeCode.DateTime:
                    PropertyBag.Set(key, (DateTime[])value);
                    break;
                case TypeCode.Decimal:
                    PropertyBag.Set(key, (decimal[])value);
                    break;
                case TypeCode.Double:
                    PropertyBag.Set(key, (double[])value);
                    break;
                case TypeCode.Int16:
                    PropertyBag.Set(key, (short[])value);
                    break;
                case TypeCode.Int32:
                    PropertyBag.Set(key, (int[])value);
                    break;
                case TypeCode.Int64:
                    PropertyBag.Set(key, (long[])value);
                    break;
                case TypeCode.SByte:
                    PropertyBag.Set(key, (sbyte[])value);
                    break;
                case TypeCode.Single:
                    PropertyBag.Set(key, (float[])value);
                    break;
                case TypeCode.String:
                    PropertyBag.Set(key, (string[])value);
                    break;
                case TypeCode.UInt16:
                    PropertyBag.Set(key, (ushort[])value);
                    break;
                case TypeCode.UInt32:
                    PropertyBag.Set(key, (uint[])value);
                    break;
                case TypeCode.UInt64:
                    PropertyBag.Set(key, (ulong[])value);
                    break;
                default:
                    throw new NotSupportedException(
                        String.Format("Unknown type code: {0}", elementTypeCode));
            }
        }

        #endregion
    }
}
