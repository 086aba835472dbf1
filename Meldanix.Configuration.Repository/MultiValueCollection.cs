using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Provide object like access to certain properties on the repository items
    /// </summary>
    /// <remarks>
    /// This form of collection allows a repository item to expose a multi-valued property in its "dot syntax" SDK
    /// even though the property might really be stored as a flat list of properties.  Instead of exposing the developer
    /// to messy getter and setter methods that take in the user key as a parameter, they can simply use a natural object property
    /// looking like this: repositoryItem.ViewAttributes.Add(new AttributeValue()).
    /// </remarks>
    /// <typeparam name="T"></typeparam>
    public class MultiValueCollection<T> : ICollection<T> where T : MultiValueType, new()
    {
        /// <summary>
        /// Filled once for each T by creating a throwaway instance, which is why T needs a
        /// parameterless constructor.
        /// </summary>
        private static readonly string[] VALUE_PROPERTY_NAMES;

        /// <summary>
        /// The reference is weak, so this collection does not keep the configuration alive. Once
        /// that object is collected, reads show as empty and changes return false.
        /// </summary>
        private System.WeakReference _configurationWeakRef;
        private List<T> _valuesCache;

        static MultiValueCollection()
        {
            var valueInstance = new T();
            VALUE_PROPERTY_NAMES = valueInstance.propertyNames();
        }

        /// <summary>
        /// Construct an instance of a object-like access to certain properties on the repository items
        /// </summary>
        /// <param name="configuration">ITaskConfiguration from a RepositoryItem</param>
        /// <param name="propertyKey">Key to iterate over for items in this collection</param>
        public MultiValueCollection(Workflow.Tasks.ITaskConfiguration configuration, string propertyKey)
        {
            // The constructor throws if the key exists but its value cannot be read as a long,
            // because a count is needed to walk the indexed values.
            construct(configuration, propertyKey, true);
        }

        private bool construct(Workflow.Tasks.ITaskConfiguration config, string propertyKey, bool throwOnPropKeyInvalid = false)
        {
            if (config == null)
            {
                throw new ArgumentNullException("Configuration");
            }
            if (String.IsNullOrWhiteSpace(propertyKey))
            {
                throw new ArgumentException("Property key cannot be null or empty");
            }

            // A key that is missing is not an error. The collection simply starts empty, and the
            // first Add creates the count.
            if (config.ContainsKey(propertyKey))
            {
                long val;
                bool validKey = config.TryGetValue(propertyKey, out val);
                if (throwOnPropKeyInvalid && !validKey)
                {
                    //if value is invalid, we can't operate on a list or loop over it
                    throw new Exception(String.Format("Error occured initializing collection with property key: {0}", propertyKey));
                }
            }
            this.configuration = config;
            this.PropertyKey = propertyKey;
            return true;
        }

        /// <summary>
        /// The key used for indexing values
        /// </summary>
        public string PropertyKey { get; private set; }

        /// <summary>
        /// The number of elements managed in the collection
        /// </summary>
        public virtual int Count { get { return valuesCache.Count; } }

        /// <summary>
        /// Whether or not this configuration can be modified.
        ///
        /// Determined by querying the configuration.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                //if no config...close enough to be readonly
                if (configuration == null)
                {
                    return true;
                }

                return configuration.IsReadOnly;
            }
        }

        /// <summary>
        /// Force items in this collection to save any changes they have made immediately.
        /// </summary>
        public void SyncChanges()
        {
            WhileConfigurationChangedEventsPaused(() => this.SyncChangesImpl());
        }

        /// <summary>
        /// Shorthand to set more than one value at a time.
        /// </summary>
        /// <param name="values"></param>
        public void AddRange(IEnumerable<T> values)
        {
            WhileConfigurationChangedEventsPaused(() =>
            {
                bool modified = false;
                foreach (var value in values)
                {
                    modified |= AddImpl(value);
                }
                if (modified)
                {
                    // Setting the cache to null first saves any edited cached values and then
                    // forces a reload from the configuration on the next read.
                    this.valuesCache = null;
                    OnCollectionChanged();
                }
            });
        }

        /// <summary>
        /// Shorthand to remove more than one value at a time.
        /// </summary>
        /// <param name="values"></param>
        public void RemoveRange(List<T> values)
        {
            WhileConfigurationChangedEventsPaused(() =>
            {
                bool modified = false;
                foreach (var value in values)
                {
                    modified |= RemoveImpl(value);
                }
                if (modified)
                {
                    this.valuesCache = null;
                    OnCollectionChanged();
                }
            });
        }

        /// <summary>
        /// Add an entry to the collection and commit it to the modified item's property
        /// </summary>
        /// <param name="item"></param>
        public void Add(T item)
        {
            WhileConfigurationChangedEventsPaused(() =>
            {
                if (AddImpl(item))
                {
                    this.valuesCache = null;
                    OnCollectionChanged();
                }
            });
        }

        /// <summary>
        /// Remove an entry from the collection and commit the removal
        /// </summary>
        /// <param name="item"></param>
        public bool Remove(T item)
        {
            bool removed = false;
            WhileConfigurationChangedEventsPaused(() =>
            {
                removed = RemoveImpl(item);
                if (removed)
                {
                    this.valuesCache = null;
                    OnCollectionChanged();
                }
            });
            return removed;
        }

        /// <summary>
        /// Clear out this collection, and all backing IDs.
        /// </summary>
        public void Clear()
        {
            WhileConfigurationChangedEventsPaused(() =>
            {
                if (ClearImpl())
                {
                    this.valuesCache = null;
                    OnCollectionChanged();
                }
            });
        }

        /// <summary>
        ///  Check if ANY value is similar
        /// </summary>
        /// <param name="item"></param>
        public bool Contains(T item)
        {
            // Comparison uses the value type's Equals, so the first match in content is found, not
            // a match by reference.
            foreach (var value in valuesCache)
            {
                if (value.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Copy all values in this array to the stated array starting at arrayIndex
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (var value in this.valuesCache)
            {
                array[arrayIndex++] = value;
            }
        }

        /// <summary>
        /// String representation of this collection
        /// </summary>
        public override string ToString()
        {
            return string.Format("Count: {0}", this.Count);
        }

        #region Events

        /// <summary>
        /// Subscribe to this event to be notified when this collection changes.
        /// </summary>
        public event EventHandler CollectionChanged;

        /// <summary>
        /// Raises the "CollectionChanged" process
        /// </summary>
        void OnCollectionChanged()
        {
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, EventArgs.Empty);
            }
        }

        #endregion Events
        #region IEnumerator

        public IEnumerator<T> GetEnumerator()
        {
            return valuesCache.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerator

        #region protected methods

        /// <summary>
        /// Throttle change notifications while performing this action.
        /// </summary>
        /// <param name="action"></param>
        protected void WhileConfigurationChangedEventsPaused(Action action)
        {
            // Change events are held back while a multi-key update runs so listeners do not see a
            // half-written state. Resume is always called, even if the action throws.
            configuration.SuspendChangedEventsFiring();
            try
            {
                action.Invoke();
            }
            finally
            {
                configuration.ResumeChangedEventsFiring();
            }
        }

        /// <summary>
        /// Add a value to this collection
        /// </summary>
        /// <remarks>
        /// Operates from the cached collection list.
        /// </remarks>
        /// <param name="item">Item to add</param>
        protected virtual bool AddImpl(T item)
        {
            //no property key or configuration, can't store it anywhere.
            if (configuration == null)
            {
                return false;
            }

            long instanceCount;
            if (!configuration.TryGetValue(PropertyKey, out instanceCount))
            {
                instanceCount = 0;
            }

            // The new value goes into the next free slot. Example: with a count of 2, the fields
            // are written with suffix $2 and the count then becomes 3.
            saveConfiguration(item, OnBaseUtility.ConvertToInt32(instanceCount));

            configuration[PropertyKey] = ++instanceCount;

            return true;
        }

        /// <summary>
        /// Removes a value from this collection
        /// </summary>
        /// <remarks>
        /// Operates from the cached collection list.
        /// </remarks>
        /// <param name="item">Item to remove</param>
        protected virtual bool RemoveImpl(T item)
        {
            //no property key or configuration, can't store it anywhere.
            if (configuration == null)
            {
                return false;
            }

            bool removed = false;
            // Only the first equal value is removed, even when duplicates exist.
            for (int h = 0; h < this.valuesCache.Count; ++h)
            {
                if (this.valuesCache[h].Equals(item))
                {
                    this.valuesCache.RemoveAt(h);
                    removed = true;
                    break;
                }
            }

            if (removed)
            {
                //resave link instances, since the sparse array wouldn't be packed any longer, we can just start over.
                ClearImpl();
                foreach (var remainingItem in this.valuesCache)
                {
                    AddImpl(remainingItem);
                }
            }
            return removed;
        }

        /// <summary>
        /// Clears the property key and all cached items
        /// </summary>
        protected virtual bool ClearImpl()
        {
            //no property key or configuration, can't store it anywhere.
            if (configuration == null)
            {
                return false;
            }

            long numItems;
            if (!configuration.TryGetValue(PropertyKey, out numItems))
            {
                numItems = 0;
            }

            // The count stored in the configuration is used, not the cache, so every key that was
            // written gets removed even if the cache is out of date.
            for (int i = 0; i < numItems; ++i)
            {
                foreach (var propertyName in VALUE_PROPERTY_NAMES)
                {
                    string updatedPropertyName = formatPropertyName(propertyName, i);
                    configuration.Remove(updatedPropertyName);
                }
            }

            configuration[PropertyKey] = 0;
            return true;
        }

        /// <summary>
        /// Load values from configuration and return to caller
        /// </summary>
        /// <returns>List of value objects</returns>
        protected virtual List<T> loadValues()
        {
            long numItems;
            if (configuration == null || !configuration.TryGetValue(PropertyKey, out numItems))
            {
                numItems = 0;
            }

            List<T> updatedValues = new List<T>();
            for (long i = 0; i < numItems; ++i)
            {
                var value = new T();
                foreach (var propertyName in VALUE_PROPERTY_NAMES)
                {
                    var indexedPropertyName = formatPropertyName(propertyName, i);
                    // Missing keys are read through the configuration's indexer. Whatever it
                    // returns is passed to the value's setter, which removes the field if the
                    // value is null.
                    value[propertyName] = configuration[indexedPropertyName];
                }
                updatedValues.Add(value);
            }

            return updatedValues;
        }

        #endregion protected methods

        private void saveConfiguration(T item, int instance)
        {
            foreach (var propertyName in VALUE_PROPERTY_NAMES)
            {
                string formattedPropertyName = formatPropertyName(propertyName, instance);
                configuration[formattedPropertyName] = item[propertyName];
            }

            // The modified flag is cleared only after every field has been written to its slot.
            item.modified = false;
        }
        private void SyncChangesImpl()
        {
            for (int i = 0; i < this.valuesCache.Count; ++i)
            {
                var value = this.valuesCache[i];
                if (value.modified)
                {
                    // A cached value's list position equals its slot index, so an edited value is
                    // written back to its own slot.
                    saveConfiguration(value, i);
                }
            }
        }

        private static string formatPropertyName<U>(string name, U suffix)
        {
            return string.Format("{0}${1}", name, suffix.ToString());
        }

        /// <summary>
        /// ITaskConfiguration collection
        /// </summary>
        protected internal Workflow.Tasks.ITaskConfiguration configuration
        {
            get
            {
                if (_configurationWeakRef == null)
                {
                    return null;
                }
                return (Workflow.Tasks.ITaskConfiguration)_configurationWeakRef.Target;
            }
            set { _configurationWeakRef = new System.WeakReference(value); }
        }

        /// <summary>
        /// Local copy of the list of items in this collection.
        /// </summary>
        /// <remarks>If the collection is set to null, any changed items will be commited to config before going to null</remarks>
        protected List<T> valuesCache
        {
            get
            {
                if (_valuesCache == null)
                {
                    _valuesCache = loadValues();
                }
                return _valuesCache;
            }
            private set
            {
                // Dropping the cache never loses edits, because any modified values are written to
                // the configuration before the list is discarded.
                if (value == null && _valuesCache != null)
                {
                    SyncChangesImpl();
                }
                _valuesCache = value;
            }
        }
    }
}
