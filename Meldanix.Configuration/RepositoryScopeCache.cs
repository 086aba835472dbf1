namespace Meldanix.Configuration
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Repository;
    using Repository.Items;
    using Repository.Items.Interfaces;

    /// <summary>
    /// This class provides efficient retrieval and caching of items and
    /// their corresponding scope relationship.
    /// </summary>
    public class RepositoryScopeCache
    {
        private readonly Repository.Repository _repository;
        private readonly RepositoryDataHandler _dataHandler;
        /// <summary>
        /// Guards only the pending lazy-add list; the scope cache itself is guarded by the
        /// semaphore.
        /// </summary>
        private readonly object _lock = new object();
        private readonly List<IScope> _itemsToLazyAdd = new List<IScope>();
        /// <summary>
        /// Keyed by the parent item; the sorted dictionary relies on RepositoryItem ordering to
        /// find keys.
        /// </summary>
        private readonly SortedDictionary<RepositoryItem, List<IScope>> _scopeCache = new SortedDictionary<RepositoryItem, List<IScope>>();
        /// <summary>
        /// A semaphore rather than a lock because cache updates await repository calls, which a
        /// lock statement does not allow.
        /// </summary>
        private readonly SemaphoreSlim _scopeCacheSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryScopeCache"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="dataHandler">The data handler.</param>
        public RepositoryScopeCache(Repository.Repository repository, RepositoryDataHandler dataHandler)
        {
            _repository = repository;
            _dataHandler = dataHandler;
        }

        /// <summary>
        /// Asynchronously retrieves all items scoped to the given item.
        /// </summary>
        /// <typeparam name="T">The type of item to get that is scoped to the given item.</typeparam>
        /// <param name="item">The item to get items scoped to.</param>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel execution of this method.</param>
        /// <returns>An array of items scoped to the given item.</returns>
        public Task<T[]> GetItemsScopedToAsync<T>(
            RepositoryItem item,
            CancellationToken cancellation = default)
        {
            return this.GetItemsScopedToAsync<T>(item, o => true, cancellation);
        }

        /// <summary>
        /// Asynchronously retrieves all items scoped to the given item.
        /// </summary>
        /// <typeparam name="T">The type of item to get that is scoped to the given item.</typeparam>
        /// <param name="item">The item to get items scoped to.</param>
        /// <param name="filter">A predicate that returns if a given item should be included in the returned array.</param>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel execution of this method.</param>
        /// <returns>An array of items scoped to the given item.</returns>
        public async Task<T[]> GetItemsScopedToAsync<T>(
            RepositoryItem item,
            System.Predicate<T> filter,
            CancellationToken cancellation = default)
        {
            // Loads every type that can be scoped to this item before reading, so a cache miss
            // here means there really are no scoped items.
            await this.EnsureCacheHasScopedItemsForType(item.RepositoryItemType, cancellation).ConfigureAwait(false);

            await _scopeCacheSemaphore.WaitAsync(cancellation).ConfigureAwait(false);
            try
            {
                // Items that are not of type T or fail the filter are dropped; an item with
                // nothing cached yields an empty array.
                return _scopeCache.TryGetValue(item, out List<IScope> results)
                    ? results.OfType<T>().Where(o => filter(o)).Cast<T>().ToArray()
                    : new T[0];
            }
            finally
            {
                _scopeCacheSemaphore.Release();
            }
        }

        /// <summary>
        /// Asynchronously retrieves if there exists any items scoped to the given item.
        /// </summary>
        /// <typeparam name="T">The type of item to get determine exist if scoped to the given item.</typeparam>
        /// <param name="item">The item to check if items are scoped to.</param>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel execution of this method.</param>
        /// <returns><b>true</b> if there are items scoped to the given item; otherwise, <b>false</b>.</returns>
        public Task<bool> HasItemsScopedToAsync<T>(
            RepositoryItem item,
            CancellationToken cancellation)
            where T : RepositoryItem
        {
            return this.HasItemsScopedToAsync<T>(item, o => true, cancellation);
        }

        /// <summary>
        /// Asynchronously retrieves if there exists any items scoped to the given item.
        /// </summary>
        /// <typeparam name="T">The type of item to get determine exist if scoped to the given item.</typeparam>
        /// <param name="item">The item to check if items are scoped to.</param>
        /// <param name="filter">A predicate that returns if a given item should be included in the expected results.</param>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel execution of this method.</param>
        /// <returns><b>true</b> if there are items scoped to the given item; otherwise, <b>false</b>.</returns>
        public async Task<bool> HasItemsScopedToAsync<T>(
            RepositoryItem item,
            System.Predicate<T> filter,
            CancellationToken cancellation)
            where T : RepositoryItem
        {
            // Same preload as the array lookup, so the answer reflects every type that can be
            // scoped to this item.
            await this.EnsureCacheHasScopedItemsForType(item.RepositoryItemType, cancellation).ConfigureAwait(false);

            await _scopeCacheSemaphore.WaitAsync(cancellation).ConfigureAwait(false);
            try
            {
                // Returns false both when nothing is cached for the item and when no cached entry
                // passes the filter.
                return _scopeCache.TryGetValue(item, out List<IScope> results) &&
                       results.OfType<T>().Where(o => filter(o)).Any();
            }
            finally
            {
                _scopeCacheSemaphore.Release();
            }
        }

        /// <summary>
        /// Loads the scope cache with all items that could possibly be scoped to items of
        /// the given type.
        /// </summary>
        /// <param name="itemType">The type of parent items to scoped items to look for.</param>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel execution of this method.</param>
        private async Task EnsureCacheHasScopedItemsForType(
            RepositoryItemType itemType,
            CancellationToken cancellation)
        {
            // Loading each type through the data handler is what queues those items for caching,
            // so this loop fills the pending list.
            var scopedToTypes = RepositoryReflectionUtils.GetCanBeScopedToTypes(itemType);
            foreach (RepositoryItemType scopedType in scopedToTypes)
            {
                // These will be added to the cache when each item is added to the data handler
                await _dataHandler.GetItemDictionaryAsync(scopedType, cancellation).ConfigureAwait(false);
            }

            // Some items are lazy loaded, so we need to make sure those get added too.
            // e.g. palette false tasklists with outcomes will get loaded when the palette rules get asked for outcomes
            await this.InitializeCacheWithLazyItemsAsync(cancellation).ConfigureAwait(false);
        }

        /// <summary>
        /// Items are only queued here; they reach the cache the next time a lookup flushes the
        /// pending list.
        /// </summary>
        internal void AddParentsContainingScopedItems(IEnumerable<IScope> parentItemList)
        {
            if (!parentItemList.Any())
            {
                return;
            }

            // Do a lazy add so that we don't need to call the web repasitory without consumers
            lock (_lock)
            {
                _itemsToLazyAdd.AddRange(parentItemList);
            }
        }

        /// <summary>
        /// Null items are ignored so they are never queued.
        /// </summary>
        internal void Add(IScope item)
        {
            if (item == null)
            {
                return;
            }

            lock (_lock)
            {
                // Do a lazy add so that we don't need to call the web repository without consumers
                _itemsToLazyAdd.Add(item);
            }
        }

        /// <summary>
        ///  This method is to be used for the few scenarios that lazy load does not cover, such
        ///  as scope items that are not methadata.
        /// </summary>
        /// <param name="item">The item to immediately cache.</param>
        internal Task AddImmediateAsync(IScope item)
        {
            this.Add(item);
            return this.InitializeCacheWithLazyItemsAsync(CancellationToken.None);  // Because this is returned, an add likely had before, CancellationToken.None is ok
        }

        /// <summary>
        /// Initializes this cache if items have been added via <see cref="RepositoryScopeCache.AddParentsContainingScopedItems(IEnumerable{IScope})"/>.
        /// </summary>
        /// <param name="cancellation">A <see cref="CancellationToken"/> to cancel asynchronous execution.</param>
        /// <returns><b>A task that completes when lazy items have been added.</b></returns>
        private async Task InitializeCacheWithLazyItemsAsync(CancellationToken cancellation)
        {
            // Count is read without the lock as a quick exit; items queued just after this check
            // wait for the next flush.
            if (_itemsToLazyAdd.Count == 0)
            {
                return;
            }

            var itemsToAddList = new List<IScope>();
            // make sure graph calls are outside locks
            lock (_lock)
            {
                // The pending list is copied and cleared under the lock so that the awaited scope
                // lookups below run without holding it.
                itemsToAddList.AddRange(_itemsToLazyAdd);
                _itemsToLazyAdd.Clear();
            }

            try
            {
                await _scopeCacheSemaphore.WaitAsync(cancellation).ConfigureAwait(false);
            }
            catch
            {
                // Put the copied items back so a later flush picks them up.
                lock (_lock)
                {
                    _itemsToLazyAdd.AddRange(itemsToAddList);
                }

                throw;
            }

            int cachedCount = 0;
            try
            {
                foreach (IScope itemToCache in itemsToAddList)
                {
                    await this.UnsafeCacheItemInScopeCacheAsync(itemToCache, cancellation).ConfigureAwait(false);
                    cachedCount++;
                }
            }
            catch
            {
                // Put back the items that were not cached so a later flush picks them up.
                lock (_lock)
                {
                    _itemsToLazyAdd.AddRange(itemsToAddList.Skip(cachedCount));
                }

                throw;
            }
            finally
            {
                _scopeCacheSemaphore.Release();
            }
        }

        private async Task UnsafeCacheItemInScopeCacheAsync(IScope scopedItem, CancellationToken cancellation)
        {
            if (scopedItem == null)
            {
                return;
            }

            // Asks the item which items it is scoped to; an empty list means the item is unscoped.
            ScopedToIdList scopeItemIds =
                await scopedItem.GetScopedToAsync(cancellation).ConfigureAwait(false);

            if (scopeItemIds.Any())
            {
                foreach (ItemID scopeID in scopeItemIds)
                {
                    // A parent whose type cannot hold this item's type is logged and skipped
                    // rather than cached.
                    if (!RepositoryReflectionUtils.GetCanBeScopedToTypes(scopeID.Type).Contains(scopedItem.RepositoryItemType))
                    {
                        ConfigurationLog.Write(
                            "WARNING: Unable to add item {0} to scope cache as it returned the item {1} which is not a type of item that it can be scoped to",
                            scopedItem,
                            scopeID);

                        continue;
                    }

                    RepositoryItem parentItem =
                        await _dataHandler.TryGetRepositoryItemAsync<RepositoryItem>(scopeID, cancellation).ConfigureAwait(false);

                    // Parents the data handler cannot find are silently skipped.
                    if (parentItem != null)
                    {
                        if (!_scopeCache.TryGetValue(parentItem, out List<IScope> scopedItems))
                        {
                            scopedItems = new List<IScope>();
                            _scopeCache.Add(parentItem, scopedItems);
                        }

                        scopedItems.Add(scopedItem);
                    }
                }
            }
            else
            {
                // Unscoped items are filed under the repository's null item, so lookups on that
                // item return everything unscoped.
                if (!_scopeCache.TryGetValue(_repository.NullRepositoryItem, out List<IScope> scopedItems))
                {
                    scopedItems = new List<IScope>();
                    _scopeCache.Add(_repository.NullRepositoryItem, scopedItems);
                }

                scopedItems.Add(scopedItem);
            }
        }

        /// <summary>
        /// Removes the item both as a child of its parents and as a parent of its own scoped items.
        /// </summary>
        internal async Task RemoveItemFromScopeCacheAsync(RepositoryItem item, CancellationToken cancellation)
        {
            if (item == null)
            {
                return;
            }

            await _scopeCacheSemaphore.WaitAsync(cancellation).ConfigureAwait(false);
            try
            {
                await this.UnsafeRemoveItemInScopeCacheAsync(item, cancellation).ConfigureAwait(false);
            }
            finally
            {
                _scopeCacheSemaphore.Release();
            }

            // Make sure to remove it from the pending add list (while not in safe)
            if (item is IScope scopedItem && _itemsToLazyAdd.Count > 0)
            {
                lock (_lock)
                {
                    _itemsToLazyAdd.Remove(scopedItem);
                }
            }
        }

        /// <summary>
        /// Callers must already hold the scope cache semaphore.
        /// </summary>
        private async Task UnsafeRemoveItemInScopeCacheAsync(RepositoryItem item, CancellationToken cancellation)
        {
            if (item == null)
            {
                return;
            }

            if (item is IScope scopedItem)
            {
                // Don't 'cancel' prematurely because unsafe scope doesn't catch any exceptions so we
                // don't know exactly where we left off
                ScopedToIdList scopeItemIds =
                    await scopedItem.GetScopedToAsync(CancellationToken.None).ConfigureAwait(false);

                if (scopeItemIds.Any())
                {
                    foreach (ItemID scopeID in scopeItemIds)
                    {
                        // Non-adders can be in non-adders scopes, but the scope doesn't
                        // get added to the cache since we didn't load the non-adders
                        RepositoryItem parentItem =
                            await _repository._repositoryDataHandler.TryGetRepositoryItemAsync<RepositoryItem>(scopeID, CancellationToken.None).ConfigureAwait(false);

                        if (parentItem != null && _scopeCache.TryGetValue(parentItem, out List<IScope> scopedItems))
                        {
                            scopedItems.Remove(scopedItem);
                        }
                    }
                }
                else
                {
                    if (_scopeCache.TryGetValue(_repository.NullRepositoryItem, out List<IScope> scopedItems))
                    {
                        scopedItems.Remove(scopedItem);
                    }
                }
            }

            // Remove any mapping to children
            _scopeCache.Remove(item);
        }
    }
}
