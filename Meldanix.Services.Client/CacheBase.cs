using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Meldanix.Services.Client {
    /// <summary>
    /// Base for caches that load the whole dictionary from storage on each read and write it all
    /// back on each change.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class CacheBase {
        #region Constructor
        public CacheBase() {
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Allows you access an item out of the cache by key or sets that items
        /// value.
        /// </summary>
        public string this[string index] {
            get {
                Dictionary<string, string> cache = Deserialize();
                if (!cache.ContainsKey(index))
                    return null;
                return cache[index];
            }
            // Read, change and write are not atomic; two writers working at once can lose an
            // update.
            set {
                Dictionary<string, string> cache = Deserialize();
                if (!cache.ContainsKey(index))
                    cache.Add(index, value);
                else
                    cache[index] = value;
                // A null value is stored as is; the getter returns null for a missing key too, so
                // the two look the same.
                Serialize(cache);
            }
        }

        /// <summary>
        /// Removes the specified string from the internal cache data.
        /// </summary>
        /// <param name="value">String to remove from the cache.</param>
        public void Remove(string value) {
            Dictionary<string, string> cache = Deserialize();
            // Removing a missing key does nothing but still rewrites the storage.
            cache.Remove(value);
            Serialize(cache);
        }

        /// <summary>
        /// Checks the internal cache value for the matching string passed in
        /// and returns true if found, false if not found.
        /// </summary>
        /// <param name="value">
        /// String to be used as a key in the cache.
        /// </param>
        /// <returns>True if found, false if not.</returns>
        public bool Contains(string value) {
            return Deserialize().ContainsKey(value);
        }
        #endregion

        #region Abstract Members
        /// <summary>
        /// Reads the cache contents from the underlying storage.
        /// </summary>
        /// <returns></returns>
        protected abstract Dictionary<string, string> Deserialize();

                /// <summary>
        /// Sets the storage item to the data you pass to it.
        /// </summary>
        /// <param name="h">Dictionary to write into the underlying storage.</param>
        protected abstract void Serialize(Dictionary<string, string> h);

        #endregion
    }
}
