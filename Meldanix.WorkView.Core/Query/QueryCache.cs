using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Query
{
    /// <summary>
    /// Application-level instance caching for IQueryItem objects. This class is guaranteed to be thread-safe.
    /// </summary>
    internal class QueryCache : IQueryCache
    {        
        #region Fields and private class definition.       

        private readonly Dictionary<long, IQueryItem> _queries;

        private const string FilterCache = "__WV_Filter_Queries";
        private const string ObjectCache = "__WV_Object_Queries";

        private readonly object _syncLock = new object();

        #endregion

        #region Constructors.

        internal QueryCache()
        {
            _queries = new Dictionary<long, IQueryItem>();
        }

        #endregion

        #region Public methods for obtaining cached IQueryItem instances.

        /// <summary>
        /// The object used to synchronize access to the cache.
        /// </summary>
        public object SyncRoot
        {
            get { return _syncLock; }
        }

        /// <summary>
        /// Returns the cached item for the key, or null if there is none.
        /// </summary>
        public IQueryItem GetItem(long key)
        {
            IQueryItem retval;
            TryGetItem(key, out retval);
            return retval;
        }

        /// <summary>
        /// Tries to get the cached item for the key.
        /// </summary>
        public bool TryGetItem(long key, out IQueryItem value)
        {
            lock (SyncRoot)
                return _queries.TryGetValue(key, out value);
        }

        /// <summary>
        /// Adds an item to the cache.
        /// </summary>
        public void AddItem(long key, IQueryItem value)
        {
            // Dictionary.Add throws if the key already exists, and so does the indexer setter;
            // callers must remove the item first or check for it.
            lock (SyncRoot)
                _queries.Add(key, value);
        }

        /// <summary>
        /// Does nothing if the key is absent.
        /// </summary>
        public void RemoveItem(long key)
        {
            lock (SyncRoot)
            {
                if (_queries.ContainsKey(key))
                {
                    _queries.Remove(key);
                }
            }
        }

        public IQueryItem this[long key]
        {
            get
            {
                return GetItem(key);
            }
            set
            {
                AddItem(key, value);
            }
        }

        public void Clear()
        {
            lock (_syncLock)
            {
                _queries.Clear();
            }
        }

        #endregion
    }
}
