using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {

    /// <summary>
    /// Key-value bag with string keys. Values go in through typed Set overloads and come out
    /// through typed TryGetValue overloads, and the bag also exposes the dictionary interfaces.
    /// </summary>
    public interface IPropertyBag : ICollection, IEnumerable, IDictionary<string, object>, ICollection<KeyValuePair<string, object>>, IEnumerable<KeyValuePair<string, object>> {

        /// <summary>
        /// This method is to be used internally by property bag structures
        /// </summary>
        /// <param name="storage"></param>
        /// <param name="cachingPolicy"></param>
        void Initialize(IPropertyBagStorage storage, PropertyBagCachePolicy cachingPolicy);

        /// <summary>
        /// Returns a disposable object that when disposed pushes all changes that occurred to the underlying datastore
        /// </summary>
        /// <returns></returns>
        IDisposable BatchUpdate();

        /// <summary>
        /// Gets a count of all the items in the property bag
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the PropertyBagType of this property bag
        /// </summary>
        PropertyBagType BagType { get; }

        /// <summary>
        /// The policy passed to Initialize; with NoCache, Refresh has nothing to reload.
        /// </summary>
        PropertyBagCachePolicy CachingPolicy { get; }

        /// <summary>
        /// Mirrors the storage's IsDictionarySingleton, where the storage may hand out one shared
        /// dictionary.
        /// </summary>
        bool IsStorageSingleton { get; }

        /// <summary>
        /// Hands the bag contents to a transformer and returns its result typed as T.
        /// </summary>
        T Transform<T>(IPropertyBagTransform transformer);

        /// <summary>
        /// Returns a collection of property bag changes that reflects the state of changes between the underlying
        /// data and the current property bag at the time of invokation.
        /// 
        /// Further changes to the property bag after invoking this method will be reflected in the set of changes returned
        /// by this method.
        /// </summary>
        /// <returns><see cref="IPropertyBagChanges"/> that reflects all changes</returns>
        IPropertyBagChanges TrackChanges();

        /// <summary>
        /// Applies the specified set of changes to the property bag directly.
        /// 
        /// NOTE: Calling this method when batched changes is in-progress will result
        /// in the changes being immediately committed without the intervention of
        /// batch updates until the point of the batch is invoked.
        /// </summary>
        /// <param name="changes">List of changes to be applied</param>
        void ApplyChanges(IEnumerable<IPropertyBagChange> changes);

        /// <summary>
        /// Copies the values from this property bag to the target property bag.
        /// 
        /// NOTE: If the target property bag already has a key-value pair associated with a specified key, the value in the target will be overwritten.
        /// </summary>
        /// <param name="otherBag">Target Property Bag to copy data to</param>
        void CopyTo(IPropertyBag otherBag);

        /// <summary>
        /// Forces a refresh of data from the base storage immediately.
        /// This only has an effect if caching of the data is enabled.
        /// </summary>
        void Refresh();

        /// <summary>
        /// This is available for any code to use a property bag type of API, but
        /// is not recommended to get the properties because this code only sets using
        /// weak typing and the retrievals should only utilize the strong typing methods
        /// defined as TryGetValue
        /// </summary>
        void Set(string key, IPropertyBagValue value);

        /// <summary>
        /// Fetches an array value without the caller naming the element type; returns false when
        /// the key is absent.
        /// </summary>
        bool TryGetPropertyValueAsArray(string propertyName, out Array array);

        /// <summary>
        /// Typed setters for each IConvertible primitive and for arrays of them. The overload
        /// chosen fixes the stored type, and with it which TryGetValue overload can read the value
        /// back.
        /// </summary>
        void Set(string key, bool value);

        void Set(string key, byte value);

        void Set(string key, char value);

        void Set(string key, DateTime value);

        void Set(string key, decimal value);

        void Set(string key, double value);

        void Set(string key, short value);

        void Set(string key, int value);

        void Set(string key, long value);

        /// <summary>
        /// Unsigned and sbyte overloads are marked non-CLS, so languages without those types cannot
        /// call them.
        /// </summary>
        [CLSCompliant(false)]
        void Set(string key, sbyte value);

        void Set(string key, float value);

        void Set(string key, string value);

        [CLSCompliant(false)]
        void Set(string key, ushort value);

        [CLSCompliant(false)]
        void Set(string key, uint value);

        [CLSCompliant(false)]
        void Set(string key, ulong value);

        /// <summary>
        /// Array setters; the stored value keeps its IsArray flag so that array getters can match
        /// it.
        /// </summary>
        void Set(string key, bool[] value);

        void Set(string key, byte[] value);

        void Set(string key, char[] value);

        void Set(string key, DateTime[] value);

        void Set(string key, decimal[] value);

        void Set(string key, double[] value);

        void Set(string key, short[] value);

        void Set(string key, int[] value);

        void Set(string key, long[] value);

        [CLSCompliant(false)]
        void Set(string key, sbyte[] value);

        void Set(string key, float[] value);

        void Set(string key, string[] value);

        [CLSCompliant(false)]
        void Set(string key, ushort[] value);

        [CLSCompliant(false)]
        void Set(string key, uint[] value);

        [CLSCompliant(false)]
        void Set(string key, ulong[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out bool value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out byte value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out char value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out DateTime value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out decimal value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out double value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out short value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out int value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out long value);

        /// <summary>
        /// This attribute applies to the sbyte getter below it; the doc comment in between does not
        /// change its target.
        /// </summary>
        [CLSCompliant(false)]

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out sbyte value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out float value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out string value);

        /// <summary>
        /// Applies to the ushort getter below it.
        /// </summary>
        [CLSCompliant(false)]

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out ushort value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out uint value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out ulong value);

        #region this area for the array types

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out bool[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out byte[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out char[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out DateTime[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out decimal[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out double[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out short[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out int[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out long[] value);

        /// <summary>
        /// Applies to the sbyte[] getter below it.
        /// </summary>
        [CLSCompliant(false)]

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out sbyte[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out float[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out string[] value);

        /// <summary>
        /// Applies to the ushort[] getter below it.
        /// </summary>
        [CLSCompliant(false)]

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out ushort[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out uint[] value);

        /// <summary>
        /// Attempts to query the property bag to find a key that matches the specified name and returns
        /// the result
        /// </summary>
        bool TryGetValue(string key, out ulong[] value);

        #endregion
    }
}
