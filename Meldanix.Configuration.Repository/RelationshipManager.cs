/*
 * Keeps relationship lists in memory and loads them lazily from the server. Methods that read or
 * change one parent's list first call EnsureLoadedAsync. It asks RetrieveAsync for the (parent
 * type, key) pair unless that pair was already read or the parent is unsaved. RetrieveAsync sends
 * one grouped request, and Merge turns the returned elements into ChildEntry lists in _children.
 * The three collections are guarded by _sync, which is held only for short synchronous steps.
 * _retrieveLock lets one server read run at a time across awaits. Readers copy a list under the
 * lock, then resolve each entry's ID to an item through the repository outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The in-memory store of a repository's relationships: for each parent item and relationship
    /// key, the ordered list of its children, each with the element the relationship keeps for it
    /// (the child's database ID under "ID", its item type under "TYPE" where the key does not name
    /// one, and any data of the relationship). A (parent type, key) pair is read from the server
    /// the first time a parent of that type is asked about it. Changing a relationship changes only
    /// this store: the item that changes it queues the command that saves the change.
    /// </summary>
    internal class RelationshipManager
    {
        /// <summary>
        /// Property of a relationship element that holds the child's database ID; From refuses
        /// elements without it.
        /// </summary>
        private const string ElementName_ID = "ID";

        private readonly Repository _repository;
        /// <summary>
        /// Guards _children, _retrieved and _keysByParentType; every helper named Unlocked expects
        /// the caller to hold it.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// An async semaphore rather than a lock, because it stays held across the awaited server
        /// call; with a count of one, server reads run one at a time.
        /// </summary>
        private readonly SemaphoreSlim _retrieveLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Children by parent and key. A parent and key with no entry have no children that are
        /// known; the retrieved set tells whether that means none.
        /// </summary>
        private readonly Dictionary<ParentAndKey, List<ChildEntry>> _children = new Dictionary<ParentAndKey, List<ChildEntry>>();

        /// <summary>
        /// The (parent type, key) pairs read from the server since the last refresh.
        /// </summary>
        private readonly HashSet<TypeAndKey> _retrieved = new HashSet<TypeAndKey>();

        /// <summary>
        /// The keys known for each parent type: those that callers have used and those that
        /// RelationshipKeys declares under a parent named like the type.
        /// </summary>
        private readonly Dictionary<RepositoryItemType, HashSet<RepositoryRelationshipKey>> _keysByParentType = new Dictionary<RepositoryItemType, HashSet<RepositoryRelationshipKey>>();

        /// <summary>
        /// The declared keys are registered here, so GetAllChildrenAsync, GetAllParentsAsync and
        /// EnsureAllRelationshipsRetrievedAsync see them before any caller has used a key. Throws
        /// ArgumentNullException for a null repository.
        /// </summary>
        internal RelationshipManager(Repository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            RegisterDeclaredKeys();
        }

        #region Reading

        /// <summary>
        /// Children come back in list order. Entries whose ID the repository cannot turn into an
        /// item, or whose item is not a TRepositoryItem, are skipped, so the count can be lower
        /// than HasAnyChildrenAsync suggests.
        /// </summary>
        public async Task<IEnumerable<TRepositoryItem>> GetChildrenAsync<TRepositoryItem>(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem
        {
            var result = new List<TRepositoryItem>();
            // GetEntriesAsync hands back a copy, so the store may change during the awaits below
            // without disturbing this loop.
            foreach (ChildEntry entry in await GetEntriesAsync(parent, childItemKey, cancellation).ConfigureAwait(false))
            {
                IRepositoryItem item = await ResolveAsync(entry, cancellation).ConfigureAwait(false);
                if (item is TRepositoryItem typed)
                {
                    result.Add(typed);
                }
            }

            return result;
        }

        /// <summary>
        /// Goes through every key registered for the parent's type, loading each in turn. A child
        /// linked under two keys appears twice, because the results are appended without removing
        /// duplicates.
        /// </summary>
        public async Task<IEnumerable<TRepositoryItem>> GetAllChildrenAsync<TRepositoryItem>(IRepositoryItem parent, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem
        {
            var result = new List<TRepositoryItem>();
            // KeysOf returns a copy, so keys registered while this loop awaits are not visited.
            foreach (RepositoryRelationshipKey key in KeysOf(parent.RepositoryItemType))
            {
                result.AddRange(await GetChildrenAsync<TRepositoryItem>(parent, key, cancellation).ConfigureAwait(false));
            }

            return result;
        }

        /// <summary>
        /// FindParentIDsAsync may read every key of parentType from the server first. Parents that
        /// the repository cannot fetch, or that are not TRepositoryItem, are left out.
        /// </summary>
        public async Task<IEnumerable<TRepositoryItem>> GetParentsAsync<TRepositoryItem>(IRepositoryItem child, RepositoryItemType parentType, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem
        {
            var result = new List<TRepositoryItem>();
            foreach (ItemID parentID in await FindParentIDsAsync(child, parentType, cancellation).ConfigureAwait(false))
            {
                RepositoryItem parent = await _repository.TryGetRepositoryItemAsync<RepositoryItem>(parentID, cancellation).ConfigureAwait(false);
                if (parent is TRepositoryItem typed)
                {
                    result.Add(typed);
                }
            }

            return result;
        }

        /// <summary>
        /// Asks each parent type known so far; a type with no registered key is never searched.
        /// </summary>
        public async Task<IEnumerable<TRepositoryItem>> GetAllParentsAsync<TRepositoryItem>(IRepositoryItem child, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem
        {
            var result = new List<TRepositoryItem>();
            List<RepositoryItemType> parentTypes;
            // The types are copied under the lock because GetParentsAsync awaits, and Merge or
            // EnsureLoadedAsync may add types to the dictionary meanwhile.
            lock (_sync)
            {
                parentTypes = _keysByParentType.Keys.ToList();
            }

            foreach (RepositoryItemType parentType in parentTypes)
            {
                result.AddRange(await GetParentsAsync<TRepositoryItem>(child, parentType, cancellation).ConfigureAwait(false));
            }

            return result;
        }

        /// <summary>
        /// Counts the raw entries without resolving them, so an entry whose item cannot be fetched
        /// still counts.
        /// </summary>
        public async Task<bool> HasAnyChildrenAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            return (await GetEntriesAsync(parent, childItemKey, cancellation).ConfigureAwait(false)).Count > 0;
        }

        public async Task<bool> HasAnyParentAsync(IRepositoryItem child, RepositoryItemType parentType, CancellationToken cancellation)
        {
            return (await FindParentIDsAsync(child, parentType, cancellation).ConfigureAwait(false)).Any();
        }

        /// <summary>
        /// Returns -1 when the child is null or not in the list, and for a parent with no known
        /// list.
        /// </summary>
        public async Task<int> IndexOfAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken))
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                return IndexOfUnlocked(GetListUnlocked(parent, childItemKey, false), child, childItemKey);
            }
        }

        /// <summary>
        /// Null when the child is not linked. The returned object wraps the stored entry itself, so
        /// setting its Data changes the store.
        /// </summary>
        public async Task<IRelationshipChildItemData> GetChildValueAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken))
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            ChildEntry entry;
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, false);
                int index = IndexOfUnlocked(list, child, childItemKey);
                entry = index < 0 ? null : list[index];
            }

            return entry == null ? null : new RelationshipChildItemData(child, entry);
        }

        /// <summary>
        /// Like GetChildrenAsync without a type filter; an entry is left out only when its item
        /// cannot be fetched.
        /// </summary>
        public async Task<IEnumerable<IRelationshipChildItemData>> GetChildrenValuesAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            var result = new List<IRelationshipChildItemData>();
            foreach (ChildEntry entry in await GetEntriesAsync(parent, childItemKey, cancellation).ConfigureAwait(false))
            {
                IRepositoryItem item = await ResolveAsync(entry, cancellation).ConfigureAwait(false);
                if (item != null)
                {
                    result.Add(new RelationshipChildItemData(item, entry));
                }
            }

            return result;
        }

        #endregion

        #region Changing

        /// <summary>
        /// Refuses a child already in the list, as told by ChildEntry.Matches. The stored entry's
        /// Data is a new element carrying the child's ID and type name.
        /// </summary>
        public async Task<bool> TryAddChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                // create is true so that a list made here is kept in _children; a later Merge with
                // keepLocalChanges then leaves this parent's list alone.
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, true);
                if (IndexOfUnlocked(list, child, childItemKey) >= 0)
                {
                    return false;
                }

                list.Add(ChildEntry.For(child));
                return true;
            }
        }

        /// <summary>
        /// Adds the child with the data its link carries (a name, an element, a privilege), which
        /// GetChildrenValuesAsync hands back. Refused when the child, or a link with equal data, is
        /// already there.
        /// </summary>
        public async Task<bool> TryAddChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, object data, CancellationToken cancellation = default)
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, true);
                // Data is compared with Equals, so equality is whatever the data's type defines;
                // null data skips that check.
                if (IndexOfUnlocked(list, child, childItemKey) >= 0 || (data != null && list.Any(o => Equals(o.Data, data))))
                {
                    return false;
                }

                ChildEntry entry = ChildEntry.For(child);
                // The element that For built is replaced by the caller's data, so this entry's
                // Data holds only what was passed.
                entry.Data = data;
                list.Add(entry);
                return true;
            }
        }

        /// <summary>
        /// Same as TryAddChildAsync, with the refused or accepted result dropped.
        /// </summary>
        public Task AddChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            return TryAddChildAsync(parent, child, childItemKey, cancellation);
        }

        /// <summary>
        /// Elements without an ID, or without a type from the element or the key, are skipped. An
        /// ID already present is skipped too, and that includes IDs added earlier in the same call.
        /// </summary>
        public async Task AddChildrenAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, IEnumerable<Element> children, CancellationToken cancellation)
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, true);
                foreach (Element element in children ?? Enumerable.Empty<Element>())
                {
                    ChildEntry entry = ChildEntry.From(element, childItemKey.ItemType);
                    if (entry != null && !list.Any(o => o.ID == entry.ID))
                    {
                        list.Add(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a child that is not linked; only the first matching entry is removed.
        /// </summary>
        public async Task<bool> RemoveChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, false);
                int index = IndexOfUnlocked(list, child, childItemKey);
                if (index < 0)
                {
                    return false;
                }

                list.RemoveAt(index);
                return true;
            }
        }

        /// <summary>
        /// Returns how many entries were dropped; 0 for a parent with no stored list, whose list is
        /// a detached empty one.
        /// </summary>
        public async Task<int> RemoveAllChildrenAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken))
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, false);
                int count = list.Count;
                list.Clear();
                return count;
            }
        }

        /// <summary>
        /// index is the child's final position after it is taken out. With [A,B,C] and A moved to
        /// 2, removal gives [B,C] and the insert gives [B,C,A]. index must be below the count
        /// before removal, and a move to the current position returns false.
        /// </summary>
        public async Task<bool> MoveToIndexAsync(IRepositoryItem parent, IRepositoryItem child, int index, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, false);
                int current = IndexOfUnlocked(list, child, childItemKey);
                if (current < 0 || index < 0 || index >= list.Count || current == index)
                {
                    return false;
                }

                ChildEntry entry = list[current];
                list.RemoveAt(current);
                list.Insert(index, entry);
                return true;
            }
        }

        /// <summary>
        /// Children missing from the new sequence keep their relative order after it; items of the
        /// sequence that are not children are ignored.
        /// </summary>
        public async Task<bool> ReSequenceChildItemsAsync(IRepositoryItem parent, IEnumerable<IRepositoryItem> newChildSequence, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken))
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                List<ChildEntry> list = GetListUnlocked(parent, childItemKey, false);
                var reordered = new List<ChildEntry>(list.Count);
                foreach (IRepositoryItem item in newChildSequence ?? Enumerable.Empty<IRepositoryItem>())
                {
                    int index = IndexOfUnlocked(list, item, childItemKey);
                    // Contains compares ChildEntry references, since the class does not override
                    // Equals; an item named twice in the sequence is placed only at its first
                    // position.
                    if (index >= 0 && !reordered.Contains(list[index]))
                    {
                        reordered.Add(list[index]);
                    }
                }

                reordered.AddRange(list.Where(o => !reordered.Contains(o)));
                if (reordered.SequenceEqual(list))
                {
                    return false;
                }

                list.Clear();
                list.AddRange(reordered);
                return true;
            }
        }

        /// <summary>
        /// Forgets the item both as a parent, by dropping its lists, and as a child in every other
        /// list. _retrieved is left as it is, and nothing is sent to the server.
        /// </summary>
        public Task DropItemAsync(IRepositoryItem item, CancellationToken cancellation)
        {
            lock (_sync)
            {
                // The keys are copied with ToList because the dictionary cannot be changed while
                // it is enumerated.
                foreach (ParentAndKey key in _children.Keys.Where(o => o.ParentID == item.ID).ToList())
                {
                    _children.Remove(key);
                }

                foreach (KeyValuePair<ParentAndKey, List<ChildEntry>> pair in _children)
                {
                    pair.Value.RemoveAll(o => o.Matches(item.ID, pair.Key.Key.ItemType));
                }
            }

            return Task.CompletedTask;
        }

        #endregion

        #region Loading

        /// <summary>
        /// Nothing is read here. The pairs of the given types are marked unread and their lists,
        /// including local changes, are dropped, so the next access reads them again. A null
        /// sequence changes nothing.
        /// </summary>
        public Task RefreshAsync(IEnumerable<RepositoryItemType> parentItemTypes, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var types = new HashSet<RepositoryItemType>(parentItemTypes ?? Enumerable.Empty<RepositoryItemType>());
            lock (_sync)
            {
                _retrieved.RemoveWhere(o => types.Contains(o.ParentType));
                foreach (ParentAndKey key in _children.Keys.Where(o => types.Contains(o.ParentID.Type)).ToList())
                {
                    _children.Remove(key);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Registered keys survive, so a later EnsureAllRelationshipsRetrievedAsync still knows
        /// every pair to read.
        /// </summary>
        public void Clear()
        {
            lock (_sync)
            {
                _retrieved.Clear();
                _children.Clear();
            }
        }

        public Task EnsureParentToChildRelationshipRetrievedAsync(RepositoryItemType parentType, RepositoryRelationshipKey relationshipKey, CancellationToken cancellation)
        {
            return RetrieveAsync(new[] { new TypeAndKey(parentType, relationshipKey) }, cancellation, null);
        }

        /// <summary>
        /// Builds every known (type, key) pair; RetrieveAsync filters out those already read, so
        /// only the rest go to the server in one request.
        /// </summary>
        public Task EnsureAllRelationshipsRetrievedAsync(CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            List<TypeAndKey> all;
            lock (_sync)
            {
                all = _keysByParentType.SelectMany(pair => pair.Value.Select(key => new TypeAndKey(pair.Key, key))).ToList();
            }

            return RetrieveAsync(all, cancellation, progress);
        }

        /// <summary>
        /// Adds the relationships that came with items read on demand. Relationships already known
        /// for a parent and key are replaced by what the server sent.
        /// </summary>
        internal Task AddRelatedOnDemandItemsRelationshipsAsync(IEnumerable<RepositoryRelationshipItemDataList> relationshipLists, CancellationToken cancellation)
        {
            Merge(relationshipLists, false);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The unread pairs are computed only after the semaphore is taken. A caller that waited
        /// while another read the same pair finds nothing missing and returns without a second
        /// request.
        /// </summary>
        private async Task RetrieveAsync(IEnumerable<TypeAndKey> pairs, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            await _retrieveLock.WaitAsync(cancellation).ConfigureAwait(false);
            try
            {
                List<TypeAndKey> missing;
                lock (_sync)
                {
                    missing = pairs.Where(o => !_retrieved.Contains(o)).Distinct().ToList();
                }

                if (missing.Count == 0)
                {
                    return;
                }

                // One request entry per parent type, each carrying all the keys of that type that
                // are still missing.
                var request = missing
                    .GroupBy(o => o.ParentType)
                    .Select(group => new RepositoryItemType2RelationshipKeyPair(group.Key, group.Select(o => o.Key)))
                    .ToList();
                IEnumerable<RepositoryRelationshipItemDataList> lists =
                    await _repository.ServerMethods.GetRelationshipsAsync(request, cancellation, progress).ConfigureAwait(false);

                // Merge runs before the pairs are marked read. If the server call throws, no pair
                // is marked, the finally releases the semaphore, and the next access tries again.
                Merge(lists, true);
                lock (_sync)
                {
                    _retrieved.UnionWith(missing);
                }
            }
            finally
            {
                _retrieveLock.Release();
            }
        }

        /// <summary>
        /// keepLocalChanges true is used for full reads, and false for on-demand data that must
        /// replace what is stored. A parent absent from the server's answer gets no entry, and
        /// readers treat that as no children.
        /// </summary>
        private void Merge(IEnumerable<RepositoryRelationshipItemDataList> relationshipLists, bool keepLocalChanges)
        {
            if (relationshipLists == null)
            {
                return;
            }

            lock (_sync)
            {
                foreach (RepositoryRelationshipItemDataList relationshipList in relationshipLists)
                {
                    // Registering here lets keys that arrive only from the server take part in the
                    // Get-all and parent searches.
                    RegisterKeyUnlocked(relationshipList.ParentType, relationshipList.RelationshipKey);
                    foreach (RepositoryRelationshipItemData itemData in relationshipList.Items)
                    {
                        var key = new ParentAndKey(new ItemID(relationshipList.ParentType, itemData.ParentID), relationshipList.RelationshipKey);
                        if (keepLocalChanges && _children.ContainsKey(key))
                        {
                            // The parent's list was changed here before it was read; the local
                            // list is what the queued commands will save.
                            continue;
                        }

                        var list = new List<ChildEntry>();
                        // Only elements inside an ITEMS element list of each wrapper become
                        // children; wrappers without one add nothing.
                        foreach (Element wrapper in itemData.GetRelationshipElementList())
                        {
                            if (wrapper.ContainsProperty("ITEMS") && wrapper["ITEMS"] is ElementList items)
                            {
                                foreach (Element element in items)
                                {
                                    ChildEntry entry = ChildEntry.From(element, relationshipList.RelationshipKey.ItemType);
                                    if (entry != null)
                                    {
                                        list.Add(entry);
                                    }
                                }
                            }
                        }

                        _children[key] = list;
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null parent or key. The key is registered even when
        /// nothing is read. A pair counts as read for the whole type, so one read serves every
        /// parent of that type.
        /// </summary>
        private async Task EnsureLoadedAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (childItemKey == null)
            {
                throw new ArgumentNullException(nameof(childItemKey));
            }

            var pair = new TypeAndKey(parent.RepositoryItemType, childItemKey);
            bool retrieved;
            lock (_sync)
            {
                RegisterKeyUnlocked(parent.RepositoryItemType, childItemKey);
                retrieved = _retrieved.Contains(pair);
            }

            // A parent that is not saved yet has nothing on the server to read.
            if (!retrieved && parent.ID != null && parent.ID.DatabaseID > 0)
            {
                await RetrieveAsync(new[] { pair }, cancellation, null).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns a copy so that callers can await per entry while other calls change the stored
        /// list.
        /// </summary>
        private async Task<List<ChildEntry>> GetEntriesAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
        {
            await EnsureLoadedAsync(parent, childItemKey, cancellation).ConfigureAwait(false);
            lock (_sync)
            {
                return GetListUnlocked(parent, childItemKey, false).ToList();
            }
        }

        /// <summary>
        /// Loads every key of the parent type, one request per key that is not yet read, then scans
        /// all stored lists of that type for the child. A parent linking the child under several
        /// keys is listed once.
        /// </summary>
        private async Task<List<ItemID>> FindParentIDsAsync(IRepositoryItem child, RepositoryItemType parentType, CancellationToken cancellation)
        {
            List<RepositoryRelationshipKey> keys = KeysOf(parentType);
            foreach (RepositoryRelationshipKey key in keys)
            {
                await RetrieveAsync(new[] { new TypeAndKey(parentType, key) }, cancellation, null).ConfigureAwait(false);
            }

            lock (_sync)
            {
                return _children
                    .Where(pair => pair.Key.ParentID.Type == parentType && pair.Value.Any(o => o.Matches(child.ID, pair.Key.Key.ItemType)))
                    .Select(pair => pair.Key.ParentID)
                    .Distinct()
                    .ToList();
            }
        }

        private async Task<IRepositoryItem> ResolveAsync(ChildEntry entry, CancellationToken cancellation)
        {
            return await _repository.TryGetRepositoryItemAsync<RepositoryItem>(entry.ID, cancellation).ConfigureAwait(false);
        }

        #endregion

        #region Store helpers

        /// <summary>
        /// When the parent has no stored list, create false yields a detached empty list. Reads and
        /// removals then leave _children unchanged, and only adding calls create an entry that
        /// Merge will keep.
        /// </summary>
        private List<ChildEntry> GetListUnlocked(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, bool create)
        {
            var key = new ParentAndKey(parent.ID, childItemKey);
            if (!_children.TryGetValue(key, out List<ChildEntry> list))
            {
                list = new List<ChildEntry>();
                if (create)
                {
                    _children.Add(key, list);
                }
            }

            return list;
        }

        /// <summary>
        /// Expects the caller to hold _sync; a null child gives -1 instead of a match against a
        /// null ID.
        /// </summary>
        private static int IndexOfUnlocked(List<ChildEntry> list, IRepositoryItem child, RepositoryRelationshipKey childItemKey)
        {
            if (child == null)
            {
                return -1;
            }

            return list.FindIndex(o => o.Matches(child.ID, childItemKey.ItemType));
        }

        /// <summary>
        /// Returns a copy, empty for an unknown type, so callers can iterate it outside the lock.
        /// </summary>
        private List<RepositoryRelationshipKey> KeysOf(RepositoryItemType parentType)
        {
            lock (_sync)
            {
                return _keysByParentType.TryGetValue(parentType, out HashSet<RepositoryRelationshipKey> keys)
                    ? keys.ToList()
                    : new List<RepositoryRelationshipKey>();
            }
        }

        /// <summary>
        /// Caller holds _sync, except from the constructor, where no other thread can reach the
        /// object yet. The set ignores a key that is already registered.
        /// </summary>
        private void RegisterKeyUnlocked(RepositoryItemType parentType, RepositoryRelationshipKey key)
        {
            if (!_keysByParentType.TryGetValue(parentType, out HashSet<RepositoryRelationshipKey> keys))
            {
                keys = new HashSet<RepositoryRelationshipKey>();
                _keysByParentType.Add(parentType, keys);
            }

            keys.Add(key);
        }

        /// <summary>
        /// RelationshipKeys groups its keys by area and then by parent (RelationshipKeys.Workflow.Queue.*
        /// are the keys of a queue). A parent whose name, or its name with the area's WF or WV prefix,
        /// is an item type has its keys registered under that type.
        /// </summary>
        private void RegisterDeclaredKeys()
        {
            // Fields whose value is not a RepositoryRelationshipKey are ignored, as are nested
            // classes whose name matches no item type.
            foreach (Type area in typeof(RelationshipKeys).GetNestedTypes(BindingFlags.Public))
            {
                foreach (Type parent in area.GetNestedTypes(BindingFlags.Public))
                {
                    if (!TryGetItemType(parent.Name, out RepositoryItemType parentType))
                    {
                        continue;
                    }

                    foreach (FieldInfo field in parent.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.GetValue(null) is RepositoryRelationshipKey key)
                        {
                            RegisterKeyUnlocked(parentType, key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries the name as is, then with the prefixes WF, WV and EIS, in that order; the first
        /// defined match wins. For a nested class named Queue, the candidates are Queue, WFQueue,
        /// WVQueue and EISQueue. Matching is case-sensitive, and IsDefined rejects values that
        /// parse but name no member.
        /// </summary>
        private static bool TryGetItemType(string name, out RepositoryItemType itemType)
        {
            foreach (string candidate in new[] { name, "WF" + name, "WV" + name, "EIS" + name })
            {
                if (Enum.TryParse(candidate, false, out itemType) && Enum.IsDefined(typeof(RepositoryItemType), itemType))
                {
                    return true;
                }
            }

            itemType = RepositoryItemType.None;
            return false;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Key of _children: one parent item and one relationship key. Equality relies on the ==
        /// operators of ItemID and RepositoryRelationshipKey, and the hash tolerates nulls.
        /// </summary>
        private struct ParentAndKey : IEquatable<ParentAndKey>
        {
            public ParentAndKey(ItemID parentID, RepositoryRelationshipKey key)
            {
                ParentID = parentID;
                Key = key;
            }

            public ItemID ParentID { get; }

            public RepositoryRelationshipKey Key { get; }

            public bool Equals(ParentAndKey other) => ParentID == other.ParentID && Key == other.Key;

            public override bool Equals(object obj) => obj is ParentAndKey other && Equals(other);

            public override int GetHashCode() => ((ParentID?.GetHashCode() ?? 0) * 397) ^ (Key?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// Key of _retrieved: relationships are read per parent type and key, not per parent.
        /// </summary>
        private struct TypeAndKey : IEquatable<TypeAndKey>
        {
            public TypeAndKey(RepositoryItemType parentType, RepositoryRelationshipKey key)
            {
                ParentType = parentType;
                Key = key;
            }

            public RepositoryItemType ParentType { get; }

            public RepositoryRelationshipKey Key { get; }

            public bool Equals(TypeAndKey other) => ParentType == other.ParentType && Key == other.Key;

            public override bool Equals(object obj) => obj is TypeAndKey other && Equals(other);

            public override int GetHashCode() => ((int)ParentType * 397) ^ (Key?.GetHashCode() ?? 0);
        }

        /// <summary>
        /// One child of a relationship: its ID and the data the relationship keeps for it.
        /// </summary>
        private sealed class ChildEntry
        {
            private ChildEntry(ItemID id, bool typeFromKey, object data)
            {
                ID = id;
                TypeFromKey = typeFromKey;
                Data = data;
            }

            public ItemID ID { get; }

            /// <summary>
            /// True when the relationship element named no type and the key's type was taken.
            /// </summary>
            public bool TypeFromKey { get; }

            public object Data { get; set; }

            /// <summary>
            /// A child matches an ID with its database number and type; when its type was only
            /// taken from the key, the database number alone decides.
            /// </summary>
            public bool Matches(ItemID id, RepositoryItemType keyItemType)
            {
                // A null id never matches. For example, an entry read without a type for database
                // ID 12 matches any ID with database ID 12, whatever its type.
                return id != null && ID.DatabaseID == id.DatabaseID && (TypeFromKey || ID.Type == id.Type);
            }

            /// <summary>
            /// The element carries the child's database ID under ID and its item type as text under
            /// TYPE, the same shape From reads back.
            /// </summary>
            public static ChildEntry For(IRepositoryItem child)
            {
                var element = new Element();
                element.SetProperty(ElementName_ID, child.ID.DatabaseID);
                element.SetProperty(RepositoryRelationshipItemData.ElementName_TYPE, Convert.ToString(child.RepositoryItemType));
                return new ChildEntry(child.ID, false, element);
            }

            /// <summary>
            /// Reads a child from its relationship element; null when the element names no ID or
            /// no item type can be told.
            /// </summary>
            public static ChildEntry From(Element element, RepositoryItemType keyItemType)
            {
                if (element == null || !element.ContainsProperty(ElementName_ID))
                {
                    return null;
                }

                RepositoryItemType type = keyItemType;
                bool typeFromKey = true;
                // A TYPE that is present but does not parse falls back to the key's type, and the
                // entry then counts as typed from the key.
                if (element.ContainsProperty(RepositoryRelationshipItemData.ElementName_TYPE) &&
                    Enum.TryParse(Convert.ToString(element[RepositoryRelationshipItemData.ElementName_TYPE]), false, out RepositoryItemType elementType))
                {
                    type = elementType;
                    typeFromKey = false;
                }

                if (type == RepositoryItemType.None)
                {
                    return null;
                }

                // Convert.ToInt64 throws when the ID value cannot be converted to a number. The
                // element itself becomes the entry's Data.
                return new ChildEntry(new ItemID(type, Convert.ToInt64(element[ElementName_ID])), typeFromKey, element);
            }
        }

        /// <summary>
        /// Pairs a resolved item with its stored entry. Data reads and writes the entry itself, so
        /// changes through it show in later reads and in what is saved from the store.
        /// </summary>
        private sealed class RelationshipChildItemData : IRelationshipChildItemData
        {
            private readonly ChildEntry _entry;

            public RelationshipChildItemData(IRepositoryItem item, ChildEntry entry)
            {
                Item = item;
                _entry = entry;
            }

            public IRepositoryItem Item { get; }

            public object Data
            {
                get { return _entry.Data; }
                set { _entry.Data = value; }
            }
        }

        #endregion
    }
}
