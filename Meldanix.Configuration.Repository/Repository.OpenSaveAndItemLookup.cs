using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core;

namespace Meldanix.Configuration.Repository
{
    using ILockable = Items.Interfaces.ILockable;

    /// <summary>Implementation of the Repository class that uses the OnBase server via the various Studio Web API's for retrieve and save.</summary>
    public abstract partial class Repository : IRepository, IRepositoryTest
    {
        #region AlmostCore

        // Steps to open
        // - Close/open server connection. Clear cached factory and server methods.
        // - Determine supported items based on if studio instance can manage.
        // - Get all repository items as instances of RepositoryItem.
        // - Get all relationship data.
        public async Task OpenAsync(RepositoryItemTypeGroup serializerGroups, bool retrieveAllConfiguration, PreInitialConnectData preInitialConnectData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // This flag is set only after the whole open, including the optional full retrieval,
            // succeeds; any earlier exit makes the finally block discard partially loaded items.
            var wasOpened = false;
            _retrieveAllConfigurationOnOpen = retrieveAllConfiguration;
            try
            {
                // This is a transition from Closed to Opening, so the repository must be Closed
                // before it can be opened.
                SetState(RepositoryState.Closed, RepositoryState.Opening);
                // The token is checked once before any server work; later cancellation is handled
                // by the calls that receive the token.
                cancellation.ThrowIfCancellationRequested();

                if (progress != null)
                    progress.Report(new RepositoryProgressInfo(RepositoryProgressInfo.Status.Start));

                ConfigurationLog.Write("Opening repository '{0}'...", DisplayName);
                var sw = System.Diagnostics.Stopwatch.StartNew();

                // Open the repository
                if (await OpenImplAsync(serializerGroups, preInitialConnectData, cancellation, progress).ConfigureAwait(false))
                {
                    // When full retrieval is requested, items are loaded before relationships,
                    // because relationship data refers to items that must already be present.
                    if (retrieveAllConfiguration)
                    {
                        await _repositoryDataHandler.EnsureAllRepositoryItemsRetrievedAsync(cancellation, progress).ConfigureAwait(false);
                        await _relationshipManager.EnsureAllRelationshipsRetrievedAsync(cancellation, progress).ConfigureAwait(false);
                    }

                    ConfigurationLog.Write("Repository opened ({0} ms)", sw.ElapsedMilliseconds);
                    // A false result from OpenImplAsync is not an exception: the state still moves
                    // to Open below, but the items are removed in the finally block.
                    wasOpened = true;
                }
            }
            catch (OperationCanceledException)
            {
                ConfigurationLog.Write("Opening repository '{0}' was cancelled", DisplayName);
                // Cancellation, service failures and other errors all leave the repository in
                // FaultedOpening and rethrow, so callers always see the original exception.
                SetState(RepositoryState.Opening, RepositoryState.FaultedOpening);
                throw;
            }
            catch (Public.ServiceException e)
            {
                // Service exceptions log only their message, while other exceptions log the full
                // exception text including the stack trace.
                ConfigurationLog.Write("Failed to open repository '{0}', error is:\n{1}", DisplayName, e.Message);
                SetState(RepositoryState.Opening, RepositoryState.FaultedOpening);
                throw;
            }
            catch (Exception e)
            {
                ConfigurationLog.Write("Failed to open repository '{0}', error is:\n{1}", DisplayName, e);
                SetState(RepositoryState.Opening, RepositoryState.FaultedOpening);
                throw;
            }
            finally
            {
                // This runs before any catch rethrow reaches the caller, so a failed or cancelled
                // open never leaves partially retrieved items behind.
                if (!wasOpened)
                    RemoveAllRepositoryItems();
            }

            // This is reached only when no exception was thrown.
            SetState(RepositoryState.Opening, RepositoryState.Open);
        }

        // Causes the repository data to be discarded from the client.
        //
        //   NOTE: If logout is specified as false, not sure how to detect a need to reload repository items
        //         from the server if the repository is not open anymore.   Let's deal with that when needed.
        public bool Close(bool logout = true)
        {
            return HandleClose(logout);
        }

        // Steps to Save Repository
        // - Get all new repository items that have been spawned.
        // - Sync the IDs of any spawned repository items with the server to avoid id collisions.
        // - Get dirty repository items that support persisting.
        // - Apply the changes.
        //
        // New Items
        //   Expects that the item is inserted and retrieved once for each table it participates in. This avoids id collisions that would
        //   otherwise result. If lock fails and too many ids requested for current space, locks again for more. Persists locked ids
        //   so that client session can later use same id space. (Design change in Studio vNext to not happen).   We have to expect changes to any dirty item
        //   because they could be mutated or children could have become dirty due to lifecycle state change or folder/file content changes.
        public Task<SaveResults> SaveAsync(CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // An empty exclusion list means no command is skipped for being locked.
            return SaveAsync(new ItemID[0], cancellation, progress);
        }

        ///<summary>Attempts to save the current dirty state of the repository.</summary>
        public async Task<SaveResults> SaveAsync(ItemID[] excludeChangedToLockedIDList, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // Saving a closed repository is not an error; it reports failure with no validation
            // results and does not change state.
            if (State == RepositoryState.Closed)
                return new SaveResults(false, null);

            try
            {
                SetState(RepositoryState.Open, RepositoryState.Saving);

                // remove redundant save commands before resolving lock ids
                await RemoveRedundantCommandsAsync(cancellation).ConfigureAwait(false);

                var commandList = new List<ICommand>();
                foreach (var command in _commands)
                {
                    var lockID = await command.GetItemLockIDAsync();
                    // A command is skipped only when its lock ID is a real ID (not null and not
                    // ItemID.None) that the caller listed; commands with no lock ID are always
                    // kept, so an empty exclusion list keeps every command.
                    if (lockID != null && lockID != ItemID.None && excludeChangedToLockedIDList.Contains(lockID))
                        continue;

                    commandList.Add(command);
                }

                ConfigurationLog.Write("Saving repository ({0} commands)...", commandList.Count);
                var saveResults = await SaveCoreAsync(commandList, cancellation, progress).ConfigureAwait(false);

                if (saveResults.Result)
                {
                    // Only the commands that were sent are cleared; commands skipped for locked
                    // items stay in the pending list for a later save.
                    await ClearExecutedCommandsAsync(commandList, true, cancellation).ConfigureAwait(false);

                    // Deleted-item tracking is dropped only when no commands remain; if any were
                    // skipped for locked items, the deletions are kept because those commands may
                    // still refer to them.
                    if (_commands.Count == 0)
                        _deletedItems.Clear();

                    // The order of these post-save steps matters: scoped items are notified, then
                    // dirty flags are recomputed from the remaining state, and only then is the
                    // Saved event raised with the new items.
                    await InvokeOnRepositorySavedOnScopedItemsAsync(commandList, saveResults.PostSaveContext, cancellation).ConfigureAwait(false);

                    await UpdateIsDirtyAsync(cancellation).ConfigureAwait(false);
                    await OnPostSaveAsync();

                    OnSaved(saveResults.PostSaveContext.NewItemList);
                    ConfigurationLog.Write("Repository saved");
                }
                else
                {
                    // A failed save keeps every command pending and reports the validation results
                    // and whether the user cancelled; the finally block still returns the state to
                    // Open.
                    return new SaveResults(false, saveResults.ValidationResults) { UserCancelled = saveResults.UserCancelled };
                }

                return new SaveResults(true, saveResults.ValidationResults);
            }
            finally
            {
                // This runs on success, failure and exceptions alike, so a save never leaves the
                // repository stuck in the Saving state.
                SetState(RepositoryState.Saving, RepositoryState.Open);
            }
        }

        protected virtual Task OnPostSaveAsync()
        {
            return Task.CompletedTask;
        }


        public ILockable GetLockableScope(RepositoryItem item)
        {
            // First see if the object is lockable itself.
            var result = item as ILockable;

            if (result == null && item != null && item is ILifeCycleScope scope)
            {
                result = scope.LifeCycle as ILockable;
            }

            return result;
        }

        #endregion

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <param name="cancellation">Enables cancellation control over the asynchronous operation.</param>
        /// <returns>Any object whos name matches the name provided.</returns>
        public async Task<T[]> TryGetItemsAsync<T>(string name, RepositoryItemType type, CancellationToken cancellation = default(CancellationToken)) where T : RepositoryItem
        {
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(type, cancellation);
            return await dictionary.TryGetItemsAsync<T>(name);
        }

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <returns>The matched item or null if no item is found.</returns>
        public Task<T> TryGetFirstItemAsync<T>(string name, RepositoryItemType type) where T : RepositoryItem
        {
            return TryGetFirstItemAsync<T>(name, type, CancellationToken.None);
        }

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <param name="cancellation">Enables cancellation control over the asynchronous operation.</param>
        /// <returns>The matched item or null if no item is found.</returns>
        public async Task<T> TryGetFirstItemAsync<T>(string name, RepositoryItemType type, CancellationToken cancellation) where T : RepositoryItem
        {
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(type, cancellation);
            return await dictionary.TryGetFirstItemAsync<T>(name);
        }

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <param name="matchedItem">Receives the matched item.</param>
        /// <returns>true if item found</returns>
        public bool TryGetFirstItem<T>(string name, RepositoryItemType type, out T matchedItem) where T : RepositoryItem
        {
            // This blocks the calling thread until the lookup completes.
            matchedItem = AsyncUtils.RunSynchronously(() => TryGetFirstItemAsync<T>(name, type));
            return matchedItem != null;
        }

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <param name="scopeToItem">The item to scope the results to.   If ItemID is null, all items are returned.</param>
        /// <param name="cancellation">Enables cancellation control over the asynchronous operation.</param>
        /// <returns>The matched item or null if no item is found.</returns>
        public async Task<T> TryGetFirstItemAsync<T>(string name, RepositoryItemType type, ItemID scopeToItem, CancellationToken cancellation) where T : RepositoryItem
        {
            var items = await TryGetItemsAsync<T>(name, type, scopeToItem, cancellation);
            // The first item after scope filtering is returned, or null when filtering removes all
            // matches.
            return items.Length > 0 ? items[0] : null;
        }

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <param name="scopeToItem">The item to scope the results to.   If ItemID is null, all items are returned.</param>
        /// <param name="cancellation">Enables cancellation control over the asynchronous operation.</param>
        /// <returns>Any object whos name matches the name provided.</returns>
        public async Task<T[]> TryGetItemsAsync<T>(string name, RepositoryItemType type, ItemID scopeToItem, CancellationToken cancellation = default(CancellationToken)) where T : RepositoryItem
        {
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(type, cancellation);
            var matchedItems = await dictionary.TryGetItemsAsync<T>(name);

            // When the dictionary finds nothing, the empty array is returned as is.
            if (matchedItems.Length != 0)
            {
                var resultList = new List<T>();

                // Filter non-matching scoped items out of the resultset
                foreach (var matchItem in matchedItems.OfType<IScope>())
                {
                    bool isMatch = false;

                    // If scoping to item is null or the repository, then all items are returned.
                    if (scopeToItem == null || scopeToItem == ItemID.None)
                    {
                        isMatch = true;
                    }
                    else
                    {
                        var scopedToList = await matchItem.GetScopedToAsync(cancellation);

                        // If not scoped to anything, then all items are returned.
                        if (scopedToList.Count == 0)
                        {
                            isMatch = true;
                        }
                        else
                        {
                            // Otherwise, when not empty, we scope the reults to the provided scope item.
                            if (scopeToItem != null && scopedToList.Contains(scopeToItem))
                                isMatch = true;
                        }
                    }

                    // Move any matched items into the subset of the result list. If
                    if (isMatch)
                    {
                        // Since this T test always comes true, resharper underlines it as a compiler warning. It is a required cast, just a syntax quirk.
                        resultList.Add((T)matchItem);
                    }
                }

                matchedItems = resultList.ToArray();
            }

            return matchedItems;
        }

        /// <summary>Tries to find a RepositoryItem with the specified name or unique identifier string.</summary>
        /// <typeparam name="T">The repository item type to search for.</typeparam>
        /// <param name="name">The name or unique identifier string of the item to search for.</param>
        /// <param name="type">The type of item to search for.</param>
        /// <param name="scopeToItems">The item to scope the results to.   If ItemID is null, all items are returned.</param>
        /// <param name="cancellation">Enables cancellation control over the asynchronous operation.</param>
        /// <returns>Any object whose name matches the name provided.</returns>
        public async Task<T[]> TryGetItemsAsync<T>(string name, RepositoryItemType type, IEnumerable<ItemID> scopeToItems, CancellationToken cancellation = default(CancellationToken)) where T : RepositoryItem
        {
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(type, cancellation);
            var matchedItems = await dictionary.TryGetItemsAsync<T>(name);

            if (matchedItems.Length != 0)
            {
                // Filter non-matching scoped items out of the result set
                var newItems = new List<T>();
                foreach (var matchItem in matchedItems.OfType<IScope>())
                {
                    // Check to see if the item scope matches any of the scopes provided
                    var matchedScope = (await matchItem.GetScopedToAsync(cancellation)).Intersect(scopeToItems);

                    if (matchedScope.Any())
                        newItems.Add((T)matchItem);
                }

                matchedItems = newItems.ToArray();
            }
            else
            {
                // An empty lookup result gets a fresh empty array.
                matchedItems = new T[0];
            }

            return matchedItems;
        }

        public Task<Dictionary<string, string>> GetShareBaseLibrariesAsync(string url, string token, CancellationToken cancellation = default(CancellationToken))
        {
            // The cache key joins url and token with a dot, so each url and token pair gets its
            // own library listing.
            var libraryCacheKey = $"{url}.{token}";
            // The cache holds the task rather than its result, so concurrent callers for the same
            // key share one server request.
            Cache.TryAddItem(RepositoryCacheKey.ShareBaseLibraries, () =>
                                                                    {
                                                                        return new Dictionary<string, Task<Dictionary<string, string>>>();
                                                                    },
                out Dictionary<string, Task<Dictionary<string, string>>> librariesByUrlAndToken);

            // The first lookup is done without the lock for speed; the second lookup inside the
            // lock makes sure only one request is started per key.
            if (!librariesByUrlAndToken.TryGetValue(libraryCacheKey, out Task<Dictionary<string, string>> libraries))
            {
                lock (_lock)
                {
                    if (!librariesByUrlAndToken.TryGetValue(libraryCacheKey, out libraries))
                    {
                        // The token of the first caller is captured by the cached task; later
                        // callers with the same key get that task even if their own token differs,
                        // and a faulted or cancelled task stays cached.
                        libraries = ServerMethods.Workflow.GetShareBaseLibrariesAsync(url, token, cancellation);
                        librariesByUrlAndToken[libraryCacheKey] = libraries;
                    }
                }
            }

            return libraries;
        }

        // Get all folders in the ShareBase library
        // Maps them to their path in ShareBase library
        public Task<Dictionary<string, string>> GetShareBaseFoldersAsync(string url, string token, string libraryID, string parentFolderID, string parentFolderPath, CancellationToken cancellation)
        {
            // Folders are cached in three levels: url and token, then library ID, then parent
            // folder path. For example, two calls with the same url, token and library but
            // different parent paths share the first two levels and get separate tasks.
            var folderCacheKey = $"{url}.{token}";
            Cache.TryAddItem(RepositoryCacheKey.ShareBaseFolders, () =>
                {
                    return new Dictionary<string, Dictionary<string, Dictionary<string, Task<Dictionary<string, string>>>>>();
                },
                out Dictionary<string, Dictionary<string, Dictionary<string, Task<Dictionary<string, string>>>>> foldersByURLAndToken);

            if (!foldersByURLAndToken.TryGetValue(folderCacheKey, out Dictionary<string, Dictionary<string, Task<Dictionary<string, string>>>> foldersByLibraryID))
            {
                foldersByLibraryID = new Dictionary<string, Dictionary<string, Task<Dictionary<string, string>>>>();
                foldersByURLAndToken.Add(folderCacheKey, foldersByLibraryID);
            }

            if (!foldersByLibraryID.TryGetValue(libraryID, out Dictionary<string, Task<Dictionary<string, string>>> foldersByParentID))
            {
                foldersByParentID = new Dictionary<string, Task<Dictionary<string, string>>>();
                foldersByLibraryID.Add(libraryID, foldersByParentID);
            }

            // Only this innermost level is checked again inside the lock; the two outer levels are
            // created without it.
            if (!foldersByParentID.TryGetValue(parentFolderPath, out Task<Dictionary<string, string>> allFoldersTask))
            {
                lock (_lock)
                {
                    if (!foldersByParentID.TryGetValue(parentFolderPath, out allFoldersTask))
                    {
                        // The request is keyed and made by parent folder path; the parentFolderID
                        // argument is not used here.
                        allFoldersTask = ServerMethods.Workflow.GetShareBaseFoldersAsync(url, token, libraryID, parentFolderPath, cancellation);
                        foldersByParentID[parentFolderPath] = allFoldersTask;
                    }
                }
            }

            return allFoldersTask;
        }

        /// <summary>
        /// The base implementation returns null; derived repositories override this to supply item
        /// contents.
        /// </summary>
        public virtual GetRepositoryContentsResults GetRepositoryItemsHook(HashSet<RepositoryItemType> itemTypeList)
        {
            return null;
        }

        /// <summary>
        /// The base implementation returns null; derived repositories override this to supply
        /// relationship data.
        /// </summary>
        public virtual IEnumerable<RepositoryRelationshipItemDataList> GetRelationshipsHook(IEnumerable<RepositoryItemType2RelationshipKeyPair> parent2RelKeyList)
        {
            return null;
        }

        /// <summary>Gets all of the items of a specific type from the repository.</summary>
        /// <typeparam name="T">The type to return as a list. This type must match itemType.</typeparam>
        /// <param name="itemType">The type of item the user wants in the list.</param>
        /// <returns>
        ///   <para>A list of all the items of type specified.</para>
        ///   <para>If nothing is found an empty list will be returned.</para>
        /// </returns>
        public Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType itemType) where T : RepositoryItem
        {
            return GetAllItemsAsync<T>(itemType, CancellationToken.None);
        }

        /// <summary>Gets all of the items of a specific type from the repository.</summary>
        /// <typeparam name="T">The type to return as a list. This type must match itemType.</typeparam>
        /// <param name="itemType">The type of item the user wants in the list.</param>
        /// <param name="cancellation">The cancellation token for the operation</param>
        /// <returns>
        ///   <para>A list of all the items of type specified.</para>
        ///   <para>If nothing is found an empty list will be returned.</para>
        /// </returns>
        public async Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType itemType, CancellationToken cancellation = default(CancellationToken)) where T : RepositoryItem
        {
            return new RepositoryItemList<T>(await GetAllItemsAsync<T>(itemType, (Predicate<T>)null, cancellation));
        }

        /// <summary>Gets all of the items of a specific type from the repository.</summary>
        /// <typeparam name="T">The type to return as a list. This type must match itemType.</typeparam>
        /// <param name="itemType">The type of item the user wants in the list.</param>
        /// <param name="filter">If provided, this filter method will be invoked for each item in the collection, and determines if the item is included in the returned collection.</param>
        /// <returns>
        ///   <para>A list of all the items of type specified, and that pass on the filter predicate; Or an empty list will be returned.</para>
        /// </returns>
        public Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType itemType, Predicate<T> filter) where T : RepositoryItem
        {
            return GetAllItemsAsync<T>(itemType, filter, CancellationToken.None);
        }

        /// <summary>Gets all of the items of a specific type from the repository.</summary>
        /// <typeparam name="T">The type to return as a list. This type must match itemType.</typeparam>
        /// <param name="itemType">The type of item the user wants in the list.</param>
        /// <param name="filter">If provided, this filter method will be invoked for each item in the collection, and determines if the item is included in the returned collection.</param>
        /// <param name="cancellation">The cancellation token for the operation</param>
        /// <returns>
        ///   <para>A list of all the items of type specified, and that pass on the filter predicate; Or an empty list will be returned.</para>
        /// </returns>
        public async Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType itemType, Predicate<T> filter, CancellationToken cancellation) where T : RepositoryItem
        {
            // A closed repository returns an empty list instead of going to the server.
            if (State == RepositoryState.Closed)
            {
                return new RepositoryItemList<T>();
            }

            // I think this should get the item Dictionary even if it has "HasSupport = false".
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(itemType, cancellation).ConfigureAwait(false);

            // Cast throws when an item in the dictionary is not a T, so T must match itemType.
            return filter == null ? new RepositoryItemList<T>(dictionary.Cast<T>()) : new RepositoryItemList<T>(dictionary.Cast<T>().Where(o => filter(o)));
        }

        ///<summary>Gets all of the items of a specific type from the repository.</summary>
        public Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType itemType, Func<T, Task<bool>> filterAsync) where T : RepositoryItem
        {
            return GetAllItemsAsync<T>(itemType, filterAsync, CancellationToken.None);
        }

        ///<summary>Gets all of the items of a specific type from the repository.</summary>
        public async Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType itemType, Func<T, Task<bool>> filterAsync, CancellationToken cancellation) where T : RepositoryItem
        {
            if (State == RepositoryState.Closed)
            {
                return new RepositoryItemList<T>();
            }

            // I think this should get the item Dictionary even if it has "HasSupport = false".
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(itemType, cancellation).ConfigureAwait(false);

            if (filterAsync == null)
            {
                return new RepositoryItemList<T>(dictionary.Cast<T>());
            }
            else
            {
                var filteredList = new RepositoryItemList<T>();

                // The items are copied to an array first so the dictionary is not enumerated
                // across the awaits of the async filter.
                foreach (var item in dictionary.Cast<T>().ToArray())
                {
                    // Filters are awaited one at a time, so items are tested in order and never in
                    // parallel.
                    if (await filterAsync(item))
                    {
                        filteredList.Add(item);
                    }
                }

                return filteredList;
            }
        }

        /// <summary>Gets all of the items of the types specified from the repository.</summary>
        /// <typeparam name="T">The type to return as a list. This type must match every type in itemTypeList.</typeparam>
        /// <param name="itemTypeList">The types of item the user wants in the list.</param>
        /// <returns>
        ///   <para>A list of all the items in the specified types.</para>
        ///   <para>If nothing is found an empty list will be returned.</para>
        /// </returns>
        public Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType[] itemTypeList) where T : RepositoryItem
        {
            return GetAllItemsAsync<T>(itemTypeList, CancellationToken.None);
        }

        /// <summary>Gets all of the items of the types specified from the repository.</summary>
        /// <typeparam name="T">The type to return as a list. This type must match every type in itemTypeList.</typeparam>
        /// <param name="itemTypeList">The types of item the user wants in the list.</param>
        /// <param name="cancellation">The cancellation token for the operation</param>
        /// <returns>
        ///   <para>A list of all the items in the specified types.</para>
        ///   <para>If nothing is found an empty list will be returned.</para>
        /// </returns>
        public async Task<RepositoryItemList<T>> GetAllItemsAsync<T>(RepositoryItemType[] itemTypeList, CancellationToken cancellation) where T : RepositoryItem
        {
            var itemList = new RepositoryItemList<T>();

            // Types are retrieved one after another, and results are appended in the order of
            // itemTypeList.
            foreach (var itemType in itemTypeList)
                itemList.AddRange(await GetAllItemsAsync<T>(itemType, (Predicate<T>)null, cancellation));

            return itemList;
        }

        public async Task<bool> HasAnyItemsAsync<T>(RepositoryItemType itemType, Predicate<T> filter, CancellationToken cancellation)
        {
            if (State == RepositoryState.Closed)
            {
                return false;
            }

            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(itemType, cancellation).ConfigureAwait(false);

            // Without a filter any item counts; with a filter, items that are not T are ignored
            // instead of failing a cast.
            return filter == null ? dictionary.Any() : dictionary.OfType<T>().Any(o => filter(o));
        }

        /// <summary>
        /// Retrieving the dictionary is enough to make sure the items of that type have been loaded
        /// from the server.
        /// </summary>
        public Task EnsureItemsRetrievedFromServer(RepositoryItemType itemType, CancellationToken cancellation)
        {
            if (State == RepositoryState.Closed)
            {
                return Task.CompletedTask;
            }

            // I think this should get the item Dictionary even if it has "HasSupport = false".
            return _repositoryDataHandler.GetItemDictionaryAsync(itemType, cancellation);
        }

        // This should not recursively retrieve on-demand references of on-demand references.   This behavior is already performed
        // during creation of the MigrationData instance.
        // This method is primarily to ensure that on-demand references are loaded that would otherwise not have yet been loaded due to containment hierarchy loading.
        public Task EnsureRelatedOnDemandRepositoryItemRetrievedAsync(ItemID id, CancellationToken cancellation = default(CancellationToken), IProgress<RepositoryProgressInfo> progress = null)
        {
            if (State == RepositoryState.Closed)
            {
                return Task.CompletedTask;
            }

            return _repositoryDataHandler.EnsureRelatedOnDemandRepositoryItemRetrievedAsync(id, cancellation, progress);
        }

        public Task EnsureRelationshipRetrievedFromServerAsync(RepositoryItemType parentType, RepositoryRelationshipKey relationshipKey, CancellationToken cancellation)
        {
            if (State == RepositoryState.Closed)
            {
                return Task.CompletedTask;
            }

            return _relationshipManager.EnsureParentToChildRelationshipRetrievedAsync(parentType, relationshipKey, cancellation);
        }

        /// <summary>
        /// This blocks the caller until the dictionary for the type has been loaded, which may need
        /// a server call.
        /// </summary>
        public long GetItemCount(RepositoryItemType itemType)
        {
            if (State == RepositoryState.Closed)
            {
                return 0;
            }

            // I think this should get the item Dictionary even if it has "HasSupport = false".
            var dictionary = AsyncUtils.RunSynchronously(() => _repositoryDataHandler.GetItemDictionaryAsync(itemType, CancellationToken.None));
            return dictionary.Count;
        }

        public async Task<long> GetItemCountAsync(RepositoryItemType itemType, CancellationToken cancellation)
        {
            if (State == RepositoryState.Closed)
            {
                return 0;
            }

            // I think this should get the item Dictionary even if it has "HasSupport = false".
            var dictionary = await _repositoryDataHandler.GetItemDictionaryAsync(itemType, cancellation);
            return dictionary.Count;
        }

        public async Task<bool> HasAnyDirtyRepositoryItemAsync(RepositoryItemType itemType, CancellationToken cancellation)
        {
            if (State == RepositoryState.Closed)
            {
                return false;
            }

            // Every item of the type is loaded in order to check the dirty flags.
            return (await GetAllItemsAsync<RepositoryItem>(itemType, cancellation)).Any(o => o.IsDirty);
        }

        public bool HasRepositoryItem(ItemID id)
        {
            if (State == RepositoryState.Closed)
            {
                return false;
            }

            // A closed repository reports false here without a lookup.
            return TryGetRepositoryItem(id, out RepositoryItem _);
        }

        public async Task<bool> HasRepositoryItemAsync(ItemID id, CancellationToken cancellation = default(CancellationToken))
        {
            if (State == RepositoryState.Closed)
            {
                return false;
            }

            return await TryGetRepositoryItemAsync<RepositoryItem>(id, cancellation) != null;
        }

        /// <summary>
        ///   <para>Determines whether the repository has any items of the specified type.</para>
        /// </summary>
        /// <param name="itemType">The type to check for.</param>
        /// <returns>
        ///   <para>True if the repository has at least one item of the specified type; otherwise false.</para>
        /// </returns>
        public bool HasItems(RepositoryItemType itemType)
        {
            if (State == RepositoryState.Closed)
            {
                return false;
            }

            // I think this should get the item Dictionary even if it has "HasSupport = false".
            var dictionary = AsyncUtils.RunSynchronously(() => _repositoryDataHandler.GetItemDictionaryAsync(itemType, CancellationToken.None));
            // This blocks the caller until the dictionary for the type has been loaded.
            return dictionary.HasItems;
        }

        // This method will attempt to resolve an item by its ID string from the repository.
        public bool TryGetRepositoryItem<T>(ItemID id, out T item) where T : RepositoryItem
        {
            // Null, ItemID.None and a closed repository all report not found without a lookup.
            if (id == null || id == ItemID.None || State == RepositoryState.Closed)
            {
                item = null;
                return false;
            }

            item = AsyncUtils.RunSynchronously(() => TryGetRepositoryItemAsync<T>(id.Type, id.DatabaseID, CancellationToken.None));
            return item != null;
        }

        bool IRepository.TryGetRepositoryItem<T>(ItemID id, out T item)
        {
            // Unlike the public overload, ItemID.None is not rejected here, and the item is looked
            // up as a RepositoryItem and then cast to T, so an item of another type gives false.
            if (id == null || State == RepositoryState.Closed)
            {
                item = null;
                return false;
            }

            // The as-cast turns a type mismatch into a null result instead of an exception.
            item = AsyncUtils.RunSynchronously(() => TryGetRepositoryItemAsync<RepositoryItem>(id.Type, id.DatabaseID, CancellationToken.None)) as T;
            return item != null;
        }

        // This method will attempt to resolve an item by its ID string from the repository, but is OK with null and excpts if not exception at all.
        // This works great if the repository does start delayed loading items once you can cast the communication
        // Keep in mind that it loads the item from the server, but doesn't necessarily load what "OnDemand" means from web services.
        public Task<T> TryGetRepositoryItemAsync<T>(RepositoryItemType itemType, long databaseId) where T : class, IRepositoryItem
        {
            // A closed repository returns an already-completed null result instead of going to the
            // server.
            if (State == RepositoryState.Closed)
            {
                return Task.FromResult<T>(null);
            }

            return _repositoryDataHandler.TryGetRepositoryItemAsync<T>(itemType, databaseId, CancellationToken.None);
        }

        // This method will attempt to resolve an item by its ID string from the repository, but is OK with null and excpts if not exception at all.
        // This works great if the repository does start delayed loading items once you can cast the communication
        // Keep in mind that it loads the item from the server, but doesn't necessarily load what "OnDemand" means from web services.
        public Task<T> TryGetRepositoryItemAsync<T>(RepositoryItemType itemType, long databaseId, CancellationToken cancellation = default(CancellationToken)) where T : class, IRepositoryItem
        {
            if (State == RepositoryState.Closed)
            {
                return Task.FromResult<T>(null);
            }

            return _repositoryDataHandler.TryGetRepositoryItemAsync<T>(itemType, databaseId, cancellation);
        }

        // This method will attempt to resolve an item by its ID string from the repository, but is OK with null and excpts if not exception at all.
        // This works great if the repository does start delayed loading items once you can cast the communication
        // Keep in mind that it loads the item from the server, but doesn't necessarily load what "OnDemand" means from web services.
        public Task<T> TryGetRepositoryItemAsync<T>(ItemID id) where T : class, IRepositoryItem
        {
            if (State == RepositoryState.Closed)
            {
                return Task.FromResult<T>(null);
            }

            return _repositoryDataHandler.TryGetRepositoryItemAsync<T>(id, CancellationToken.None);
        }

        // This method will attempt to resolve an item by its ID string from the repository, but is OK with null and excpts if not exception at all.
        // This works great if the repository does start delayed loading items once you can cast the communication
        // Keep in mind that it loads the item from the server, but doesn't necessarily load what "OnDemand" means from web services.
        public Task<T> TryGetRepositoryItemAsync<T>(ItemID id, CancellationToken cancellation = default(CancellationToken)) where T : class, IRepositoryItem
        {
            if (State == RepositoryState.Closed)
            {
                return Task.FromResult<T>(null);
            }

            // A null continuation means the result is returned without further action.
            return TryGetRepositoryItemAsync<T>(id, null, cancellation);
        }

        // This method will attempt to resolve an item by its ID string from the repository, but is OK with null and excpts if not exception at all.
        // This works great if the repository does start delayed loading items once you can cast the communication
        // Keep in mind that it loads the item from the server, but doesn't necessarily load what "OnDemand" means from web services.
        public async Task<T> TryGetRepositoryItemAsync<T>(ItemID id, Action<T> continuation, CancellationToken cancellation = default(CancellationToken)) where T : class, IRepositoryItem
        {
            if (State == RepositoryState.Closed)
            {
                return null;
            }

            var result = await _repositoryDataHandler.TryGetRepositoryItemAsync<T>(id, cancellation);
            // The continuation is called even when no item is found, so it must accept null.
            continuation?.Invoke(result);
            return result;
        }
    }
}
