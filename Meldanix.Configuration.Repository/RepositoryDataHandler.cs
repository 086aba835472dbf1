/*
 * Caches repository items per item type and keeps them in step with the server. Each type's
 * dictionary is stored as a task in _itemType2Dictionary, so the first request starts one fetch
 * that later callers share; a cancelled or faulted task is dropped and fetched again on the next
 * request. Fetched data goes through CreateRepositoryItemDictionaryFromServerItemsAsync, which
 * builds items with the factory, reports progress, feeds the scope cache and runs
 * PostInitializeAsync. The refresh methods merge server data into the cached item objects in
 * place: dirty items keep their local edits, and scope cache entries, relationships and
 * OnRepositoryItemRefreshedAsync follow. A second map records items whose related on-demand items
 * were fetched, and RefreshAsync fetches those again.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository
{
    public class RepositoryDataHandler
    {
        /// <summary>
        /// The repository that supplies the retrieval hook, server methods, relationship manager,
        /// progress sink and the fallback item lists.
        /// </summary>
        private readonly Repository _repository;
        /// <summary>
        /// Built in the constructor from the same repository and this handler, so each handler has
        /// its own scope cache.
        /// </summary>
        private readonly RepositoryScopeCache _scopeCache;

        /// <summary>
        /// Taken when either map is changed; the lookup methods first check a map without it and
        /// check again inside it before adding.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Holds the load task rather than the finished dictionary, so concurrent requests for one
        /// type await the same fetch. Tasks that ended Canceled or Faulted are removed by
        /// GetItemDictionaryAsync and RefreshAsync, so a failed load is retried.
        /// </summary>
        private readonly Dictionary<RepositoryItemType, Task<RepositoryItemDictionary>> _itemType2Dictionary =
            new Dictionary<RepositoryItemType, Task<RepositoryItemDictionary>>();

        /// <summary>
        /// Keyed by (item type, database id). Tuple compares its parts by value, so ids from
        /// different ItemID instances share one entry. RefreshAsync replaces every value with a
        /// completed task after it fetches the related items again.
        /// </summary>
        private readonly Dictionary<Tuple<RepositoryItemType, long>, Task> _relatedOnDemandItemsRetrieved =
            new Dictionary<Tuple<RepositoryItemType, long>, Task>();

        public RepositoryDataHandler(Repository repository)
        {
            _repository = repository;
            _scopeCache = new RepositoryScopeCache(repository, this);
        }

        public Repository Repository { get { return _repository; } }

        public RepositoryScopeCache ScopeCache { get { return _scopeCache; } }

        /// <summary>
        /// Finds the RepositoryItemType mapped to T and throws instead of returning null when T has
        /// no mapping; the lookup itself is done by the ItemID overload.
        /// </summary>
        public Task<T> TryGetRepositoryItemAsync<T>(long id, CancellationToken cancellation)
            where T : RepositoryItem
        {
            RepositoryItemType itemType;
            if (!RepositoryReflectionUtils.TryGetRepositoryItemTypeForType(typeof(T), out itemType))
            {
                throw new Exception("Unable to determine the type of repository item for: " + typeof(T));
            }

            return TryGetRepositoryItemAsync<T>(new ItemID(itemType, id), cancellation);
        }

        public Task<T> TryGetRepositoryItemAsync<T>(ItemID id, CancellationToken cancellation)
            where T : class, IRepositoryItem
        {
            // A null id completes at once with null and never touches the server.
            if (id == null)
            {
                return Task.FromResult<T>(null);
            }

            return TryGetRepositoryItemAsync<T>(id.Type, id.DatabaseID, cancellation);
        }

        /// <summary>
        /// Zero ids and None return null without a fetch. Otherwise the whole dictionary for the
        /// type is awaited, which loads every item of that type from the server on first use. Ids
        /// not found there are searched in lists held on the repository. The result is cast with
        /// as, so an item of another class also comes back as null.
        /// </summary>
        public async Task<T> TryGetRepositoryItemAsync<T>(RepositoryItemType itemType, long databaseId, CancellationToken cancellation)
            where T : class, IRepositoryItem
        {
            // Don't bother retrieving the server repository if this repository item didn't exist for this type (0)
            if (databaseId == 0 && itemType != RepositoryItemType.CustomFormType)
            {
                return null;
            }

            if (itemType == RepositoryItemType.None)
            {
                return null; // None does not exist as a database item.
            }

            RepositoryItem repositoryItem;
            // The progress argument is null, so a fetch started here reports only through the
            // repository's on-demand progress.
            RepositoryItemDictionary itemMap = await GetItemDictionaryAsync(itemType, cancellation, null).ConfigureAwait(false);
            if (itemMap.TryGet(databaseId, out repositoryItem))
            {
                return repositoryItem as T;
            }

            // The three Outlook-related types are searched only in their own repository list when
            // the dictionary has no match.
            if (itemType == RepositoryItemType.WVOutlookIntegrationContactKeywordTypes)
            {
                repositoryItem = _repository.WVOutlookIntegrationContactKeywordTypeList
                    .Where(o => o.ID.DatabaseID == databaseId)
                    .FirstOrDefault();
            }
            else if (itemType == RepositoryItemType.WVOutlookIntegrationEmailKeywordTypes)
            {
                repositoryItem = _repository.WVOutlookIntegrationEmailKeywordTypeList
                    .Where(o => o.ID.DatabaseID == databaseId)
                    .FirstOrDefault();
            }
            else if (itemType == RepositoryItemType.OutlookIntegrationDocumentTypes)
            {
                repositoryItem = _repository.OutlookIntegrationDocumentTypes
                    .Where(o => o.ID.DatabaseID == databaseId)
                    .FirstOrDefault();
            }
            else
            {
                // KeywordTypes is searched in two lists. For KeywordTypes id 5, SystemKeywordTypes
                // is checked first; if no item has that id, WorkItemProperties is checked.
                // SystemKeywordTypes only uses the first list, and WorkItemProperties only the
                // second.
                if (itemType == RepositoryItemType.KeywordTypes || itemType == RepositoryItemType.SystemKeywordTypes)
                {
                    repositoryItem = _repository.SystemKeywordTypes.Where(o => o.ID.DatabaseID == databaseId)
                                                .FirstOrDefault();
                }

                if (repositoryItem == null)
                {
                    // Any other type reaches this point with repositoryItem still null, so it
                    // returns null.
                    if (itemType == RepositoryItemType.KeywordTypes || itemType == RepositoryItemType.WorkItemProperties)
                    {
                        repositoryItem = _repository.WorkItemProperties.Where(o => o.ID.DatabaseID == databaseId)
                                                    .FirstOrDefault();
                    }
                }
            }

            return repositoryItem as T;
        }

        /// <summary>
        /// Adds the item to its type dictionary first (loading that type if it is not cached yet),
        /// then to the scope cache. PostInitializeAsync runs last, as in the load path, where it
        /// runs only after the whole dictionary is built.
        /// </summary>
        internal async Task AddRepositoryItemAsync(RepositoryItem repositoryItem)
        {
            var itemMap = await GetItemDictionaryAsync(repositoryItem.RepositoryItemType, CancellationToken.None, null).ConfigureAwait(false);
            await itemMap.AddAsync(repositoryItem);
            // The as cast passes null for items that are not IScope.
            await _scopeCache.AddImmediateAsync(repositoryItem as Items.Interfaces.IScope);
            await repositoryItem.PostInitializeAsync(CancellationToken.None);
        }

        /// <summary>
        /// Drops the item from the scope cache and the relationship manager before taking it out of
        /// its type dictionary. The return value is whatever the dictionary's Remove reports.
        /// </summary>
        internal async Task<bool> RemoveRepositoryItemAsync(RepositoryItem repositoryItem)
        {
            var itemDictionary = await GetItemDictionaryAsync(repositoryItem.RepositoryItemType, CancellationToken.None, null).ConfigureAwait(false);
            await _scopeCache.RemoveItemFromScopeCacheAsync(repositoryItem, CancellationToken.None).ConfigureAwait(false);
            await _repository.RelationshipManager.DropItemAsync(repositoryItem, CancellationToken.None).ConfigureAwait(false);
            return itemDictionary.Remove(repositoryItem);
        }

        /// <summary>
        /// Loads every item type in one request and must run before any type has been requested, or
        /// it throws. Types absent from the result get empty dictionaries, so later lookups do not
        /// fetch them again. If post-initialization is cancelled, the loaded types are removed from
        /// the map so they are fetched again later, and the cancellation is not rethrown.
        /// </summary>
        public async Task EnsureAllRepositoryItemsRetrievedAsync(CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            if (RepositoryUtils.IsRepositoryClosingOrClosed(_repository))
            {
                return;
            }

            // Counts every requested type, including types whose load is still running or has
            // failed.
            if (_itemType2Dictionary.Count > 0)
            {
                throw new Exception("EnsureAllRepositoryItemsRetrievedAsync can only be called on a repository that has not had any items retrieved yet");
            }

            var itemTypeList = new HashSet<RepositoryItemType>();
            // Every enum value except None is requested.
            foreach (RepositoryItemType itemType in Enum.GetValues(typeof(RepositoryItemType)))
            {
                if (itemType != RepositoryItemType.None)
                {
                    itemTypeList.Add(itemType);
                }
            }

            // A non-null result from the repository hook is used in place of a server call.
            var results = _repository.GetRepositoryItemsHook(itemTypeList);
            if (results == null)
            {
                results = await _repository.ServerMethods.GetRepositoryItemsAsync(itemTypeList, cancellation, progress);
            }

            // The map is still empty at this point, so the ExecutePostInitializeAsync call inside
            // this builder does nothing. Post-initialization runs in the loop below, after the
            // dictionaries are registered.
            var type2Dictionary = await CreateRepositoryItemDictionaryFromServerItemsAsync(results.RepositoryItemDatas, true, cancellation, progress);
            foreach (KeyValuePair<RepositoryItemType, RepositoryItemDictionary> pair in type2Dictionary)
            {
                _itemType2Dictionary.Add(pair.Key, Task.FromResult(pair.Value));
            }

            // Placeholders for types the result did not contain. They are not removed on
            // cancellation, so those types stay empty until refreshed.
            foreach (var itemType in itemTypeList)
            {
                if (!_itemType2Dictionary.ContainsKey(itemType))
                {
                    _itemType2Dictionary.Add(itemType, Task.FromResult(new RepositoryItemDictionary(itemType)));
                }
            }

            try
            {
                foreach (RepositoryItemDictionary itemMap in type2Dictionary.Values)
                {
                    // Runs post-initialization only now, when every type is keyed in the map and
                    // ExecutePostInitializeAsync therefore processes it.
                    await ExecutePostInitializeAsync(itemMap, cancellation).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                foreach (KeyValuePair<RepositoryItemType, RepositoryItemDictionary> pair in type2Dictionary)
                {
                    // Removes every loaded type, including ones whose items were already
                    // post-initialized before the cancellation.
                    _itemType2Dictionary.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Runs PostInitializeAsync on each item in turn, but only when the dictionary's type is
        /// already keyed in _itemType2Dictionary; otherwise it returns without touching any item.
        /// </summary>
        private async Task ExecutePostInitializeAsync(RepositoryItemDictionary itemMap, CancellationToken cancellation)
        {
            if (_itemType2Dictionary.ContainsKey(itemMap.ItemType))
            {
                foreach (RepositoryItem repItem in itemMap)
                {
                    await repItem.PostInitializeAsync(cancellation);
                }
            }
        }

        /// <summary>
        /// Returns the shared load task for a type and starts a server fetch when none is stored. A
        /// Canceled or Faulted task is removed first so the fetch runs again. The check is repeated
        /// inside the lock so that two callers cannot both add a task. The stored task runs with
        /// the first caller's token and progress; later callers await that same task whatever token
        /// they pass.
        /// </summary>
        public Task<RepositoryItemDictionary> GetItemDictionaryAsync(RepositoryItemType itemType, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress = null)
        {
            Task<RepositoryItemDictionary> getItemDictionaryTask;
            if (_itemType2Dictionary.TryGetValue(itemType, out getItemDictionaryTask) &&
                (getItemDictionaryTask.Status == TaskStatus.Canceled || getItemDictionaryTask.Status == TaskStatus.Faulted))
            {
                // Cancelled or Faulted task, remove from dictionary and let it fetch again
                lock (_lock)
                {
                    _itemType2Dictionary.Remove(itemType);
                }
            }

            if (!_itemType2Dictionary.TryGetValue(itemType, out getItemDictionaryTask))
            {
                lock (_lock)
                {
                    if (!_itemType2Dictionary.TryGetValue(itemType, out getItemDictionaryTask))
                    {
                        // The fetch begins inside the lock and runs synchronously up to its first
                        // incomplete await before the task is stored.
                        getItemDictionaryTask = GetItemDictionaryFromServerAsync(itemType, true, cancellation, progress);
                        _itemType2Dictionary.Add(itemType, getItemDictionaryTask);
                    }
                }
            }

            return getItemDictionaryTask;
        }

        /// <summary>
        /// Ensure the items related to the specified item are retrieved.
        /// </summary>
        /// <remarks>
        /// This method will retrieve any related item types that are considered "eagerly retrieved on-demand".
        /// </remarks>
        /// <param name="id">The <see cref="ItemID"/> of the item to retrieve related items from.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress reporter.</param>
        /// <returns>The task object which completes when the item has been retrieved.</returns>
        public Task EnsureRelatedOnDemandRepositoryItemRetrievedAsync(ItemID id, CancellationToken cancellation = default(CancellationToken), IProgress<RepositoryProgressInfo> progress = null)
        {
            // Unsaved items have no database rows, so nothing is recorded for them in the map.
            if (!id.IsSaved)
            {
                // Nothing to retrieve for an item not in the db
                return Task.CompletedTask;
            }

            Task retrieveTask;
            var idTuple = Tuple.Create(id.Type, id.DatabaseID);
            if (_relatedOnDemandItemsRetrieved.TryGetValue(idTuple, out retrieveTask) &&
                (retrieveTask.Status == TaskStatus.Canceled || retrieveTask.Status == TaskStatus.Faulted))
            {
                // Cancelled or Faulted task, remove from dictionary and let it fetch again
                lock (_lock)
                {
                    _relatedOnDemandItemsRetrieved.Remove(idTuple);
                }
            }

            if (!_relatedOnDemandItemsRetrieved.TryGetValue(idTuple, out retrieveTask))
            {
                lock (_lock)
                {
                    if (!_relatedOnDemandItemsRetrieved.TryGetValue(idTuple, out retrieveTask))
                    {
                        // The task's HashSet result is not used by callers of this method;
                        // RefreshAsync calls the list overload directly to get that set.
                        retrieveTask = GetRelatedOnDemandItemsAsync(id, cancellation, progress);
                        _relatedOnDemandItemsRetrieved.Add(idTuple, retrieveTask);
                    }
                }
            }

            return retrieveTask;
        }

        private Task<HashSet<Tuple<RepositoryItemType, long>>> GetRelatedOnDemandItemsAsync(ItemID id, CancellationToken cancellation = default(CancellationToken), IProgress<RepositoryProgressInfo> progress = null)
        {
            return GetRelatedOnDemandItemsAsync(id.AsEnumerable(), cancellation, progress);
        }

        /// <summary>
        /// Fetches the related on-demand items for the ids and merges them into the cached
        /// dictionaries. Each type's cached dictionary is awaited first, which may load the whole
        /// type. Matching clean items are refreshed in place, dirty ones keep their data, and
        /// unmatched items are added. Relationships are recorded next, refresh events are raised
        /// last, and the (type, id) set of every returned item is returned. When the repository is
        /// closing, it returns an empty set without a server call.
        /// </summary>
        private async Task<HashSet<Tuple<RepositoryItemType,long>>> GetRelatedOnDemandItemsAsync(IEnumerable<ItemID> idList, CancellationToken cancellation = default(CancellationToken), IProgress<RepositoryProgressInfo> progress = null)
        {
            if (RepositoryUtils.IsRepositoryClosingOrClosed(_repository))
            {
                return new HashSet<Tuple<RepositoryItemType, long>>();
            }

            var results = await _repository.ServerMethods.GetRelatedOnDemandItemsAsync(idList, cancellation, progress);
            // Scope parents are updated for the new items here because true is passed.
            var itemTypeToNewList = await CreateRepositoryItemDictionaryFromServerItemsAsync(results.RepositoryItemDatas, true, cancellation, progress);

            var allRelatedItems = new List<RepositoryItem>();
            var allItemsUpdated = new List<RepositoryItem>();
            foreach (RepositoryItemDictionary newItemList in itemTypeToNewList.Values)
            {
                RepositoryItemType itemType = newItemList.ItemType;

                // Captured before matched items are removed from newItemList below, so the
                // returned set includes items that were already cached.
                allRelatedItems.AddRange(newItemList);

                // Awaiting this can fetch the entire type from the server before the merge starts.
                RepositoryItemDictionary orgItemList = await GetItemDictionaryAsync(itemType, cancellation, progress);

                if (progress != null)
                {
                    progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Merging, 0, 999));
                }

                var itemsUpdated = new List<RepositoryItem>();
                //Update the current copy of the repository item with the new item data from the server and remove the item from our new list of items
                foreach (RepositoryItem orgItem in orgItemList)
                {
                    RepositoryItem newItem;
                    // Dirty items keep their local edits and are not overwritten. Their server
                    // copy is dropped from newItemList, so the loop below does not add it again.
                    if (newItemList.TryGet(orgItem.ID, out newItem))
                    {
                        if (!orgItem.IsDirty)
                        {
                            await orgItem.RefreshDataObjectAsync(newItem.RepositoryItemData);
                            itemsUpdated.Add(orgItem);
                        }
                        // Both clean and dirty matches are removed, leaving only items new to the
                        // cache.
                        newItemList.Remove(orgItem.ID);
                    }
                }

                // add all newly retrieved items to the original item list
                foreach (RepositoryItem newItem in newItemList)
                {
                    await orgItemList.AddAsync(newItem);
                }

                foreach (var item in itemsUpdated)
                {
                    // Only refreshed items are re-registered in the scope cache; newly added items
                    // were handled when the items were built.
                    if (item is Items.Interfaces.IScope scope)
                    {
                        await _scopeCache.RemoveItemFromScopeCacheAsync(item, cancellation);
                        _scopeCache.Add(scope);
                    }
                }

                allItemsUpdated.AddRange(itemsUpdated);
            }

            // Requires the repository's relationship manager to be the concrete
            // RelationshipManager; the cast throws otherwise.
            await ((RelationshipManager)_repository.RelationshipManager).AddRelatedOnDemandItemsRelationshipsAsync(results.RelationshipsItemDatas, cancellation);

            // Raised only after all types are merged and the relationships are added.
            foreach (RepositoryItem item in allItemsUpdated)
            {
                await item.OnRepositoryItemRefreshedAsync();
            }

            // RefreshAsync checks this set to find items it would otherwise delete.
            return new HashSet<Tuple<RepositoryItemType, long>>(allRelatedItems.Select(o => Tuple.Create(o.ID.Type, o.ID.DatabaseID)));
        }

        /// <summary>
        /// Refreshes all repository data that is currently loaded
        /// </summary>
        /// <param name="cancellation">Means of cancelling the refresh</param>
        /// <param name="progress">Object used to provide progress callback</param>
        public async Task<RefreshModificationResult> RefreshAsync(CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            HashSet<RepositoryItemType> itemTypeList;
            // This locks on _lock, the same lock GetItemDictionaryAsync uses. The keys are
            // copied so the refresh works on a snapshot.
            lock (_lock)
            {
                // The snapshot also holds types whose load is still running or has failed; the
                // overload below skips those.
                itemTypeList = new HashSet<RepositoryItemType>(_itemType2Dictionary.Keys);
            }

            return await RefreshAsync(itemTypeList, cancellation, progress);
        }

        /// <summary>
        /// Refreshes the specified repository items
        /// </summary>
        /// <param name="itemTypeListIn">The item types that need to be refreshed</param>
        /// <param name="cancellation">Means of cancelling the refresh</param>
        /// <param name="progress">Object used to provide progress callback</param>
        public async Task<RefreshModificationResult> RefreshAsync(HashSet<RepositoryItemType> itemTypeListIn, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var type2OrgItemList = new Dictionary<RepositoryItemType, RepositoryItemDictionary>();
            lock (_lock)
            {
                foreach (RepositoryItemType itemType in itemTypeListIn)
                {
                    Task<RepositoryItemDictionary> getItemDictionaryTask;
                    if (_itemType2Dictionary.TryGetValue(itemType, out getItemDictionaryTask))
                    {
                        if (getItemDictionaryTask.Status == TaskStatus.RanToCompletion)
                        {
                            type2OrgItemList.Add(itemType, getItemDictionaryTask.Result);
                        }
                        else if (getItemDictionaryTask.Status == TaskStatus.Canceled || getItemDictionaryTask.Status == TaskStatus.Faulted)
                        {
                            // Task was faulted or cancelled, remove it from the map so it will fetch it again if needed
                            _itemType2Dictionary.Remove(itemType);
                        }
                    }
                }
            }

            // The result is null, not an empty RefreshModificationResult, when no requested type
            // has a completed dictionary.
            if (type2OrgItemList.Count == 0)
            {
                return null;
            }

            var itemTypeHashSet = new HashSet<RepositoryItemType>(type2OrgItemList.Keys);
            // Passes false for updateScopeCache because the scope entries of added and updated
            // items are re-registered in the merge loop below.
            var repositoryItemDictionraies = await GetItemDictionaryFromServerAsync(itemTypeHashSet, false, cancellation, progress).ConfigureAwait(false);

            var refreshModificationResult = new RefreshModificationResult();
            var allItemsUpdated = new List<RepositoryItem>();
            //Update the diff list of repository items
            foreach (RepositoryItemDictionary newItemList in repositoryItemDictionraies)
            {
                RepositoryItemType itemType = newItemList.ItemType;
                RepositoryItemDictionary orgItemList;
                // A returned type outside the snapshot gets a new dictionary that is not stored in
                // _itemType2Dictionary, so its items appear in AddedItems without entering the
                // cache.
                if (!type2OrgItemList.TryGetValue(itemType, out orgItemList))
                {
                    orgItemList = new RepositoryItemDictionary(itemType);
                }

                if (progress != null)
                {
                    progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Merging, 0, 999));
                }

                var itemsUpdated = new List<RepositoryItem>();
                var itemsDeleted = new List<RepositoryItem>();
                //Update the current copy of the repository item with the new item data from the server and remove the item from our new list of items
                foreach (RepositoryItem orgItem in orgItemList)
                {
                    if (orgItem.IsDirty)
                    {
                        // don't update dirty repository items
                        if (newItemList.TryGet(orgItem.ID, out _))
                        {
                            newItemList.Remove(orgItem.ID);
                        }
                        continue;
                    }

                    RepositoryItem newItem;
                    // A clean item found on the server is refreshed in place, so existing
                    // references to it see the new data.
                    if (newItemList.TryGet(orgItem.ID, out newItem))
                    {
                        await orgItem.RefreshDataObjectAsync(newItem.RepositoryItemData);
                        itemsUpdated.Add(orgItem);
                        newItemList.Remove(orgItem.ID);
                    }
                    else if (!orgItem.IsNew)
                    {
                        // only remote items
                        itemsDeleted.Add(orgItem);
                    }
                }

                // add all newly refreshed items to the original item list
                foreach (RepositoryItem newItem in newItemList)
                {
                    await orgItemList.AddAsync(newItem);
                }

                // addd all new or updated items to the scope cache
                foreach (var item in newItemList.OfType<RepositoryItem>().Concat(itemsUpdated))
                {
                    if (item is Items.Interfaces.IScope scope)
                    {
                        await _scopeCache.RemoveItemFromScopeCacheAsync(item, cancellation);
                        _scopeCache.Add(scope);
                    }
                }

                refreshModificationResult.AddedItems.AddRange(newItemList);
                refreshModificationResult.UpdatedItems.AddRange(itemsUpdated);
                refreshModificationResult.DeletedItems.AddRange(itemsDeleted);

                allItemsUpdated.AddRange(itemsUpdated);
            }

            // Relationships are refreshed for the full input set, including types skipped because
            // their dictionary was not loaded.
            await _repository.RelationshipManager.RefreshAsync(itemTypeListIn, cancellation, progress);

            foreach (RepositoryItem item in allItemsUpdated)
            {
                await item.OnRepositoryItemRefreshedAsync();
            }

            // Covers every id ever passed to EnsureRelatedOnDemandRepositoryItemRetrievedAsync,
            // including ids whose earlier task failed or is still running.
            var eagerRetrievedOnDemandItems = _relatedOnDemandItemsRetrieved.Select(o => new ItemID(o.Key.Item1, o.Key.Item2)).ToArray();
            var relatedOnDemandItemList = await GetRelatedOnDemandItemsAsync(eagerRetrievedOnDemandItems, cancellation, progress);
            foreach(var itemId in _relatedOnDemandItemsRetrieved.Keys.ToArray())
            {
                // Marks each entry as done, so later calls do not fetch that item's related items
                // again.
                _relatedOnDemandItemsRetrieved[itemId] = Task.CompletedTask;
            }

            // Iterates a copy because matching items are moved out of DeletedItems inside the
            // loop.
            foreach (RepositoryItem item in refreshModificationResult.DeletedItems.ToArray())
            {
                if (relatedOnDemandItemList.Contains(Tuple.Create(item.RepositoryItemType, item.DatabaseID)))
                {
                    // repo item that was deleted with refresh is actually handled by on demand retrival, move from deleted to updated
                    refreshModificationResult.DeletedItems.Remove(item);
                    refreshModificationResult.UpdatedItems.Add(item);
                }
                else
                {
                    // A real deletion also drops the item from the scope cache and the
                    // relationship manager.
                    await RemoveRepositoryItemAsync(item).ConfigureAwait(false);
                }
            }

            return refreshModificationResult;
        }

        /// <summary>
        /// Update the RepositoryItemData object in existing RepositoryItems of the repository. The <see cref="RepositoryItemData.Id"/> is used to match the RepositoryItemData objects to the repository items.
        /// This method is used in the case that changes to repository items occur within the API that require an update of the repository items without refreshing all repository items.
        /// </summary>
        internal async Task<RefreshModificationResult> RefreshDataObjectsAsync(IDictionary<RepositoryItemType, RepositoryItemDataList> repositoryItemDatas, CancellationToken cancellation)
        {
            //Update the diff list of repository items
            List<RepositoryItem> itemsUpdated = new List<RepositoryItem>();
            foreach (var entry in repositoryItemDatas)
            {
                lock (this)
                {
                    if (!_itemType2Dictionary.TryGetValue(entry.Key, out Task<RepositoryItemDictionary> getItemDictionaryTask)
                        || getItemDictionaryTask.Status != TaskStatus.RanToCompletion)
                    {
                        continue;
                    }
                }
                // The task has already completed, so this returns the cached dictionary without a
                // server call.
                RepositoryItemDictionary dictionary = await GetItemDictionaryAsync(entry.Key, cancellation, null);

                foreach (var dataItem in entry.Value.Items)
                {
                    // The temporary item is used only for its ID and data and is not added to the
                    // dictionary.
                    RepositoryItem itemToRefresh = await RepositoryItemFactory.CreateAsync(_repository, entry.Key, dataItem, cancellation);
                    if (dictionary.TryGet(itemToRefresh.ID, out RepositoryItem exisitingItem))
                    {
                        await exisitingItem.RefreshDataObjectAsync(itemToRefresh.RepositoryItemData);
                        itemsUpdated.Add(exisitingItem);
                    }
                }
                foreach (RepositoryItem item in itemsUpdated)
                {
                    if (item is Items.Interfaces.IScope scope)
                    {
                        await _scopeCache.RemoveItemFromScopeCacheAsync(item, cancellation);
                        _scopeCache.Add(scope);
                    }
                }
            }

            // All keys are passed, including types skipped above.
            await _repository.RelationshipManager.RefreshAsync(repositoryItemDatas.Keys, cancellation, null);
            foreach (RepositoryItem item in itemsUpdated)
            {
                await item.OnRepositoryItemRefreshedAsync();
            }

            RefreshModificationResult result = new RefreshModificationResult();
            result.UpdatedItems.AddRange(itemsUpdated);
            return result;
        }

        /// <summary>
        /// Fetches one type and sends progress both to the caller and to the repository's on-demand
        /// progress sink. Progress&lt;T&gt; may run its callback after the fetch ends, so the
        /// finished flag makes late reports do nothing. The finally block logs the count and
        /// elapsed time even on failure, when the count stays 0, and then reports Finished.
        /// </summary>
        private async Task<RepositoryItemDictionary> GetItemDictionaryFromServerAsync(RepositoryItemType itemType, bool updateScopeCache, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var stopWatch = Stopwatch.StartNew();
            long totalItemsCount = 0;
            bool finished = false;
            var baseProgress = new Progress<RepositoryProgressInfo>((RepositoryProgressInfo p) => {
                if (finished)
                {
                    return;
                }

                if (progress != null)
                {
                    progress.Report(p);
                }

                var onDemandProgress = new RepositoryOnDemandProgressInfo(_repository, itemType, p);
                ((IProgress<RepositoryOnDemandProgressInfo>)_repository.RepositoryProgress).Report(onDemandProgress);
            });

            try
            {
                var itemTypes = new HashSet<RepositoryItemType>();
                itemTypes.Add(itemType);

                // The set overload returns an entry for every requested type, so First() has a
                // dictionary to take here.
                var newItemList = (await GetItemDictionaryFromServerAsync(itemTypes, updateScopeCache, cancellation, baseProgress)).First();
                totalItemsCount = newItemList.Count;
                return newItemList;
            }
            finally
            {
                Configuration.ConfigurationLog.Write("Retrieved {0} {1} in {2} ms", totalItemsCount, itemType.ToLocalizedString(), stopWatch.ElapsedMilliseconds);
                finished = true;
                ((IProgress<RepositoryOnDemandProgressInfo>)_repository.RepositoryProgress).Report(new RepositoryOnDemandProgressInfo(_repository, itemType, RepositoryOnDemandProgressInfo.Status.Finished));
            }
        }

        /// <summary>
        /// Returns one dictionary per requested type, empty for types with no items. When the
        /// repository is closing, it returns only empty dictionaries and makes no server call.
        /// </summary>
        private async Task<IEnumerable<RepositoryItemDictionary>> GetItemDictionaryFromServerAsync(HashSet<RepositoryItemType> itemTypeList, bool updateScopeCache, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            if (RepositoryUtils.IsRepositoryClosingOrClosed(_repository))
            {
                return new List<RepositoryItemDictionary>(itemTypeList.Select(o => new RepositoryItemDictionary(o)));
            }

            // Same hook-then-server order as EnsureAllRepositoryItemsRetrievedAsync.
            var results = _repository.GetRepositoryItemsHook(itemTypeList);
            if (results == null)
            {
                results = await _repository.ServerMethods.GetRepositoryItemsAsync(itemTypeList, cancellation, progress);
            }

            var itemTypeToItemList = await CreateRepositoryItemDictionaryFromServerItemsAsync(results.RepositoryItemDatas, updateScopeCache, cancellation, progress);

            //These item types have no repository items
            foreach (var itemType in itemTypeList)
            {
                if (!itemTypeToItemList.ContainsKey(itemType))
                {
                    itemTypeToItemList.Add(itemType, new RepositoryItemDictionary(itemType));
                }
            }

            return itemTypeToItemList.Values;
        }

        /// <summary>
        /// Builds one dictionary per type in the server data, creating each item with the factory
        /// and reporting progress. It throws if cancelled before or after a type is built. When
        /// updateScopeCache is set, each type's scoped items are given to the scope cache. When all
        /// types are built, PostInitializeAsync runs for the types already keyed in
        /// _itemType2Dictionary.
        /// </summary>
        private async Task<Dictionary<RepositoryItemType, RepositoryItemDictionary>> CreateRepositoryItemDictionaryFromServerItemsAsync(IDictionary<RepositoryItemType, RepositoryItemDataList> itemTypeToItemDataList, bool updateScopeCache, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            long totalItemsCount = 0;
            foreach (var pair in itemTypeToItemDataList)
            {
                if (pair.Value != null)
                {
                    totalItemsCount += pair.Value.Items.Count();
                }
            }

            var itemTypeToItemList = new Dictionary<RepositoryItemType, RepositoryItemDictionary>();
            foreach (KeyValuePair<RepositoryItemType, RepositoryItemDataList> pair in itemTypeToItemDataList)
            {
                RepositoryItemType itemType = pair.Key;
                RepositoryItemDataList newItemDataList = pair.Value;
                // A null data list gives an empty dictionary for that type instead of an error.
                if (newItemDataList == null)
                {
                    itemTypeToItemList.Add(itemType, new RepositoryItemDictionary(itemType));
                    continue;
                }

                if (progress != null)
                {
                    progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Serializing));
                }

                totalItemsCount = newItemDataList.Items.Count();
                if (progress != null)
                {
                    progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Serializing, 0, totalItemsCount));
                }
                int count = 0;
                cancellation.ThrowIfCancellationRequested();

                var itemList = new RepositoryItemDictionary(itemType);

                //Create updateCount so that we only call the progress event once per percentage of items converted.  This will save performance, especially for items like DocumentIndexFields which typically have MANY instances.
                int updateCount;
                // Limits progress reports to roughly one per percent. For 1000 items the quotient
                // is 10.0, so reports go out at counts 10, 20 and so on up to 1000; up to 100
                // items report after each item.
                if (totalItemsCount <= 100)
                {
                    updateCount = 1; //more than 1% of the entire repository, just report progress after each item is loaded
                }
                else
                {
                    updateCount = Meldanix.Common.OnBaseUtility.ConvertToInt32(totalItemsCount / 100.0);
                }

                var scopedItemList = new List<Items.Interfaces.IScope>();

                foreach (RepositoryItemData newItemData in newItemDataList.Items)
                {
                    RepositoryItem item = await RepositoryItemFactory.CreateAsync(_repository, itemType, newItemData, cancellation);

                    // Items the factory cannot create are logged and skipped, and they do not
                    // advance the progress count.
                    if (item == null)
                    {
                        Configuration.ConfigurationLog.Write("Unable to create repository item of type: {0}", itemType);
                        continue;
                    }

                    // An ArgumentException from AddAsync, as on a duplicate ID, is logged and
                    // rethrown, failing the load for every type in this call.
                    try
                    {
                        await itemList.AddAsync(item);
                        if (item is Items.Interfaces.IScope scopeItem)
                        {
                            scopedItemList.Add(scopeItem);
                        }
                    }
                    catch (ArgumentException)
                    {
                        // to debug, it's useful to know what duplicate repository item we had attempted to insert
                        if (itemList.TryGet(item.ID, out RepositoryItem existingItem))
                        {
                            ConfigurationLog.Write("*** ArgumentException: attempt to insert duplicate repository item for {1} {{{2}}}, with {3} {{{4}}}.{0}This usually indicates an error serializing the repository contents from the server",
                                Environment.NewLine, item.Name, item.ID, existingItem.Name, item.ID);
                        }
                        // Rethrowing faults the load task, so GetItemDictionaryAsync drops it and
                        // fetches the type again on the next request.
                        throw;
                    }

                    count++;
                    if ((count % updateCount == 0) && (progress != null))
                    {
                        progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Serializing, (long)count, totalItemsCount));
                    }
                }

                cancellation.ThrowIfCancellationRequested();

                // The scope cache receives each type's scoped items in one call after the whole
                // type is built.
                if (updateScopeCache)
                {
                    _scopeCache.AddParentsContainingScopedItems(scopedItemList);
                }

                itemTypeToItemList.Add(itemType, itemList);
            }

            foreach (KeyValuePair<RepositoryItemType, RepositoryItemDictionary> pair in itemTypeToItemList)
            {
                // CancellationToken.None is passed, so post-initialization is not cancelled once
                // the items are built.
                await ExecutePostInitializeAsync(pair.Value, CancellationToken.None);
            }

            return itemTypeToItemList;
        }
    }
}
