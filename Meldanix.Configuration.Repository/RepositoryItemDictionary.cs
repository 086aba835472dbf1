using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;

using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents a collection of <see cref="RepositoryItem" /> objects and contains functionality for
    /// inserting and retrieving these items by <see cref="ItemID" /> and by name.
    /// </summary>
    public class RepositoryItemDictionary : IEnumerable<RepositoryItem>, IDisposable
    {
        #region Private Variables

        /// <summary>
        /// Remembers old to new database IDs after UpdateItemDatabaseID, so callers holding a stale
        /// ID can still find the item; entries are never removed, not even by Clear.
        /// </summary>
        private readonly ConcurrentDictionary<long, long> _old2NewID = new ConcurrentDictionary<long, long>();
        private readonly ConcurrentDictionary<long, RepositoryItem> _dbid2RepositoryItem = new ConcurrentDictionary<long, RepositoryItem>();
        private readonly RepositoryItemType _itemType;
        /// <summary>
        /// Built lazily on the first lookup by name and null until then; while it is null, adds and
        /// removes skip the name map entirely.
        /// </summary>
        private Dictionary<string, RepositoryItemSortedList> _name2RepositoryItem = null;
        /// <summary>
        /// Guards reads and writes of the name map; NoRecursion means a thread already holding the
        /// lock must not take it again.
        /// </summary>
        ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Lets only one caller build the name map at a time, so two lookups racing on first use do
        /// not both build it.
        /// </summary>
        SemaphoreSlim _nameMapLock = new SemaphoreSlim(1);
        bool _isDisposed;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="RepositoryItemDictionary"/> instance.
        /// </summary>
        /// <param name="itemType">The type of items this dictionary will contain.</param>
        public RepositoryItemDictionary(RepositoryItemType itemType)
        {
            _itemType = itemType;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the number of items in this collection.
        /// </summary>
        /// <value>The number of items in this collection.</value>
        public int Count
        {
            get { return _dbid2RepositoryItem.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether this collection has any items.
        /// </summary>
        /// <value><c>true</c> if this collection has items; otherwise, <c>false</c> if this collection is empty.</value>
        public bool HasItems
        {
            get { return _dbid2RepositoryItem.HasItems(); }
        }

        public RepositoryItemType ItemType
        {
            get { return _itemType; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Add new item to the dictionary
        /// </summary>
        /// <returns>A Task object</returns>
        public async Task AddAsync(RepositoryItem item)
        {
            // Items without an ID are neither stored nor indexed by name, so they can never be
            // found through this dictionary.
            if (item.ID == null)
            {
                // Currently, not all items support having a RID assigned to them (Query Definitions and Overlays, for example)
                ConfigurationLog.Write("Skip Add to ID Dictionary: Type {0} (Null ID)", item.RepositoryItemType);
                return;
            }

            // On a duplicate database ID the first item stays in the ID map, yet the new item is
            // still added to the name map below, so the two maps can disagree.
            if (!_dbid2RepositoryItem.TryAdd(item.ID.DatabaseID, item))
            {
                ConfigurationLog.Write("Add to ID Dictionary Failed: " +
                    "Type {0} ID {1} Name '{2}' (possible duplicate)", item.RepositoryItemType, item.ID.DatabaseID, await item.GetNameAsync());
            }

            // Pass true so the write lock is taken, because this call holds no lock of its own.
            await AddToNameDictionaryAsync(item, true);
        }

        /// <summary>
        /// Updates items DatabaseID
        /// </summary>
        /// <param name="oldDatabaseID"></param>
        /// <param name="newDatabaseID"></param>
        public void UpdateItemDatabaseID(long oldDatabaseID, long newDatabaseID)
        {
            RepositoryItem repositoryItem;
            // Does nothing if the old ID is absent. The remove and re-add are two separate steps,
            // so TryGet on either ID can miss the item for a moment in between.
            if (_dbid2RepositoryItem.TryRemove(oldDatabaseID, out repositoryItem))
            {
                _dbid2RepositoryItem.TryAdd(newDatabaseID, repositoryItem);
                // TryAdd keeps the first mapping for an old ID, so renumbering the same old ID a
                // second time does not overwrite it.
                _old2NewID.TryAdd(oldDatabaseID, newDatabaseID);
            }
        }

        /// <summary>
        /// Tries to get an updated item that has the specified old ID
        /// </summary>
        /// <param name="oldID">old item id</param>
        /// <param name="newID">updated item id</param>
        /// <returns>True if an updated item is found, False if not</returns>
        public bool TryGetUpdatedDatabaseID(long oldID, out long newID)
        {
            return _old2NewID.TryGetValue(oldID, out newID);
        }

        /// <summary>
        /// Removes a <see cref="RepositoryItem"/> from this collection.
        /// </summary>
        /// <param name="repositoryItem">The <see cref="RepositoryItem"/> to remove from this collection.</param>
        /// <returns><c>true</c> if the item was successfully removed from this collection; otherwise, <c>false</c> if the
        /// item was not found.</returns>
        public bool Remove(RepositoryItem repositoryItem)
        {
            return Remove(repositoryItem.ID);
        }

        /// <returns>TRUE if the key is found and removed, otherwise FALSE.</returns>
        public bool Remove(ItemID id)
        {
            RepositoryItem o = null;
            bool removed = _dbid2RepositoryItem.TryRemove(id.DatabaseID, out o);

            // The name map is cleaned only when an item was actually removed from the ID map.
            if (o != null)
            {
                RemoveFromNameDictionary(o);
            }

            return removed;
        }

        /// <summary>
        /// Removes all <see cref="RepositoryItem"/> objects from this collection.
        /// </summary>
        public void Clear()
        {
            _dbid2RepositoryItem.Clear();

            // Reads the field once into a local, so a map built concurrently is either cleared as
            // a whole or skipped, never half seen.
            var name2Items = _name2RepositoryItem;
            if (name2Items != null)
            {
                try
                {
                    _rwLock.EnterWriteLock();
                    name2Items.Clear();
                }
                finally
                {
                    _rwLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Tries to get the requested <paramref name="repositoryItem" /> from this collection.
        /// </summary>
        /// <param name="id">The database ID of the absolute Repository ID of the item.</param>
        /// <param name="repositoryItem">When this method returns, contains the <see cref="RepositoryItem" />
        /// object at the <paramref name="id" /> in this collection, if it exists; otherwise, <c>null</c>.</param>
        /// <returns><c>true</c> if the item was found; otherwise, <c>false</c> if the item with the specified
        /// <paramref name="id" /> was not found.</returns>
        public bool TryGet(long id, out RepositoryItem repositoryItem)
        {
            return _dbid2RepositoryItem.TryGetValue(id, out repositoryItem);
        }

        /// <summary>
        /// Tries to get the requested <paramref name="repositoryItem" /> from this collection.
        /// </summary>
        /// <param name="id">The absolute Repository ID of the item.</param>
        /// <param name="repositoryItem">When this method returns, contains the <see cref="RepositoryItem" />
        /// object at the <paramref name="id" /> in this collection, if it exists; otherwise, <c>null</c>.</param>
        /// <returns><c>true</c> if the item was found; otherwise, <c>false</c> if the item with the specified
        /// <paramref name="id" /> was not found.</returns>
        public bool TryGet(ItemID id, out RepositoryItem repositoryItem)
        {
            // IDs of another item type never match, even when their database ID is present here.
            if (id.Type != _itemType)
            {
                repositoryItem = null;
                return false;
            }
            return TryGet(id.DatabaseID, out repositoryItem);
        }

        /// <summary>
        /// Finds the item in this collection with the highest Database ID.
        /// </summary>
        /// <returns>The <see cref="RepositoryItem" /> with the highest Database ID in this collection, if it exists;
        /// otherwise, <c>null</c> if the collection is empty.</returns>
        public RepositoryItem GetItemWithHighestDatabaseID()
        {
            // The check and the lookup are separate steps, so a concurrent Remove between them can
            // make the indexer throw KeyNotFoundException.
            if (_dbid2RepositoryItem.Keys.HasItems())
            {
                long maxID = _dbid2RepositoryItem.Keys.Max();
                return _dbid2RepositoryItem[maxID];
            }

            return null;
        }

        /// <summary>
        /// Gets all of the items from the collection with the requested name.
        /// If the requested item is not found, an empty array is returned.
        /// </summary>
        /// <param name="name">The name of the items being requested; this parameter is not case sensitive.</param>
        /// <returns>An array of items of the specified type that match the given name, which will be empty if no match is
        /// found.</returns>
        public async Task<T[]> TryGetItemsAsync<T>(string name) where T : RepositoryItem
        {
            // Must run before the read lock is taken, because building the map awaits and the
            // reader-writer lock has thread affinity.
            await EnsureNameDictionaryBuiltAsync();

            try
            {
                _rwLock.EnterReadLock();

                RepositoryItemSortedList repoItemMatches;
                // Lookups ignore case under the current culture, as set by the comparer in
                // EnsureNameDictionaryBuiltAsync.
                if (_name2RepositoryItem.TryGetValue(name, out repoItemMatches))
                {
                    // Matches that are not of type T are dropped, so a name shared by items of
                    // several types returns only the T items.
                    return repoItemMatches.OfType<T>().ToArray();
                }

                return Enumerable.Empty<T>().ToArray();
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the first item in the collection with the requested name.
        /// </summary>
        /// <param name="name">The name of the item being requested; this parameter is not case sensitive.</param>
        /// <returns>The first item of the specified type that matches the given name, which will be <c>null</c> if no match is
        /// found.</returns>
        public async Task<T> TryGetFirstItemAsync<T>(string name) where T : RepositoryItem
        {
            await EnsureNameDictionaryBuiltAsync();

            try
            {
                _rwLock.EnterReadLock();

                RepositoryItemSortedList repoItemMatches;
                if (_name2RepositoryItem.TryGetValue(name, out repoItemMatches))
                {
                    return repoItemMatches.OfType<T>().FirstOrDefault();
                }

                return default(T);
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns a System.String that represents this instance.
        /// </summary>
        /// <returns>A System.String that represents this instance.</returns>
        public override string ToString()
        {
            return String.Format("{0} : {1} items", _itemType, _dbid2RepositoryItem.Count);
        }
        #endregion

        #region Private Methods

        /// <returns>A Task object</returns>
        private async Task AddToNameDictionaryAsync(RepositoryItem repositoryItem, bool applyLock)
        {
            if (_name2RepositoryItem == null)
            {
                // Until the map is built, skipping here costs nothing, because the first build
                // reads every item from the ID map anyway.
                return; // don't bother adding an item parsed off the disk, if the name dictionary isn't built.
            }
            await AddToNameDictionaryAsync(_name2RepositoryItem, repositoryItem, applyLock);
        }

        /// <returns>A Task object</returns>
        private async Task AddToNameDictionaryAsync(Dictionary<string, RepositoryItemSortedList> map, RepositoryItem repositoryItem, bool applyLock)
        {
            // Items that cannot be retrieved by name, or that have blank names, are never put in
            // the map, so lookups by name never return them.
            if (!repositoryItem.AllowRetrievalByName)
            {
                return;
            }

            // The name is awaited before the lock is taken; awaiting while holding the write lock
            // could resume on another thread and break the exit call.
            string itemName = await repositoryItem.GetNameAsync();

            if (String.IsNullOrWhiteSpace(itemName))
            {
                return;
            }

            try
            {
                // Pass false when the caller already holds the write lock or owns a private map;
                // taking the lock again would throw, because recursion is not allowed.
                if (applyLock)
                {
                    _rwLock.EnterWriteLock();
                }

                RepositoryItemSortedList repoItemMatches;
                if (!map.TryGetValue(itemName, out repoItemMatches))
                {
                    repoItemMatches = new RepositoryItemSortedList();
                    // Lists left empty by removals are kept in the map rather than deleted.
                    map.Add(itemName, repoItemMatches);
                }

                repoItemMatches.Add(repositoryItem);
            }
            finally
            {
                if (applyLock)
                {
                    _rwLock.ExitWriteLock();
                }
            }
        }

        private void RemoveFromNameDictionary(RepositoryItem repositoryItem)
        {
            if (!repositoryItem.AllowRetrievalByName)
            {
                return;
            }

            var name2Items = _name2RepositoryItem;
            if (name2Items != null) // user it built
            {
                try
                {
                    _rwLock.EnterWriteLock();
                    RepositoryItemSortedList repoItemMatches;
                    // Looks up by the synchronous Name, while adds use GetNameAsync; if the two
                    // differ, the item stays in the map.
                    if (name2Items.TryGetValue(repositoryItem.Name, out repoItemMatches))
                    {
                        repoItemMatches.Remove(repositoryItem);
                    }
                }
                finally
                {
                    _rwLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Updates the Name Dictionary
        /// </summary>
        /// <param name="repositoryItem">Repository Item</param>
        /// <param name="oldName">Old Name</param>
        internal void UpdateNameDictionary(RepositoryItem repositoryItem, string oldName)
        {
            if (!repositoryItem.AllowRetrievalByName)
            {
                return;
            }

            var nameMap = _name2RepositoryItem;
            if (nameMap != null)
            {
                try
                {
                    _rwLock.EnterWriteLock();
                    RepositoryItemSortedList repoItemMatches;
                    // The old name is needed because the item is filed under the name it had when
                    // it was added, not its current one.
                    if (nameMap.TryGetValue(oldName, out repoItemMatches))
                    {
                        repoItemMatches.Remove(repositoryItem);
                    }

                    // Runs synchronously, because the write lock is already held and must be
                    // released on this same thread; false stops the lock being taken twice.
                    AsyncUtils.RunSynchronously(() => AddToNameDictionaryAsync(nameMap, repositoryItem, false));
                }
                finally
                {
                    _rwLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Ensures the name dictionary be built.
        /// </summary>
        private async Task EnsureNameDictionaryBuiltAsync()
        {
            // Double-checked: this unlocked test avoids the semaphore once the map exists, and the
            // test inside the lock stops a second build.
            if (_name2RepositoryItem == null)
            {
                try
                {
                    await _nameMapLock.WaitAsync();
                    if (_name2RepositoryItem == null)
                    {
                        // Filled in a local map and published only once complete, so readers never
                        // see a half-built map and no rwLock is needed during the build.
                        var map = new Dictionary<string, RepositoryItemSortedList>(StringComparer.CurrentCultureIgnoreCase);
                        foreach (var kvp in _dbid2RepositoryItem)
                        {
                            await AddToNameDictionaryAsync(map, kvp.Value, false);
                        }
                        _name2RepositoryItem = map;
                    }
                }
                finally
                {
                    _nameMapLock.Release();
                }
            }
        }
        #endregion

        #region IEnumerable<RepositoryItem> Implementation

        /// <summary>
        /// Returns an enumerator that iterates through this Repository Item Dictionary
        /// </summary>
        /// <returns>An enumerator of this Repository Item Dictionary</returns>
        public IEnumerator<RepositoryItem> GetEnumerator()
        {
            // Enumerates a moment-in-time view of the concurrent dictionary, so changes made
            // during enumeration do not throw.
            return _dbid2RepositoryItem.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through this Repository Item Dictionary
        /// </summary>
        /// <returns>An enumerator of this Repository Item Dictionary</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Dispose of managed/unmanaged resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of managed resources
        /// </summary>
        /// <param name="disposing">Indicates if disposing or finalizing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                // Only the reader-writer lock is released; after that, any method that uses it
                // will fail.
                if (disposing && _rwLock != null)
                {
                    _rwLock.Dispose();
                    _rwLock = null;
                }
            }
        }
        #endregion
    }
}
