using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Interfaces;

namespace Meldanix.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Copy context that is used when performing recursive copy operations. This supports caching of newly added items, as well as
    /// lazy handling of type specific copy operations to allow for type specific 'fixup' operations to occur at the end of processing.
    /// Additional functionality is provided for allowing CARS items to have their full copy done by the CARS SDK framework calling into
    /// the plugin.
    /// </summary>
    public class WVCopyContext
    {

        /// <summary>
        /// Built only in FinshCopyAsync; until then these lookup fields are null and every reader
        /// throws first.
        /// </summary>
        private Dictionary<ItemID, IUpdateAfterCopy> _itemsToUpdate;
        private ConcurrentDictionary<ItemID, RepositoryItem> _oldIDToOldItem;
        /// <summary>
        /// Lazy wraps each copy task so that, even when two callers race in GetOrAdd, the getTask
        /// lambda runs at most once per old item ID.
        /// </summary>
        private ConcurrentDictionary<ItemID, Lazy<Task<RepositoryItem>>> _oldIDToTask;
        private Dictionary<ItemID, RepositoryItem> _idToItem;
        private Dictionary<ItemID, ItemID> _oldIDToNewID;
        private Dictionary<ItemID, ItemID> _newIDToOldID;
        private HashSet<string> _ruleIdsToUpdateInCARS;
        private IDictionary<long, long> _oldIdToNewIdForCARSTargets;

        private bool _copyFinished;

        /// <summary>
        /// Gets the items which implement the interface for types requiring specialized updates after the copy has been completed.
        /// </summary>
        /// <value>The items to update.</value>
        public IEnumerable<IUpdateAfterCopy> ItemsToUpdate
        {
            get
            {
                if (!_copyFinished)
                {
                    throw new Exception("Cannot access the items to update until copy has been finished.");
                }
                return _itemsToUpdate.Values;
            }
        }

        /// <summary>
        /// Gets a dictionary of the old ids to the new ids that are present for targets of the rules that needs to be updated
        /// via the CARS SDK.
        /// </summary>
        public IDictionary<long, long> OldIdToNewIdForCARSTargets
        {
            get
            {
                if (!_copyFinished)
                {
                    throw new Exception("Cannot access the items to update until copy has been finished.");
                }
                return _oldIdToNewIdForCARSTargets;
            }
        }

        /// <summary>
        /// Gets the set of CARS rule ids that were involved in this copy.  Used to call into CARS for a 'copy' of the rules since
        /// the script has some cross row references.
        /// </summary>
        public HashSet<string> RuleIdsToUpdateInCARS
        {
            get
            {
                if (!_copyFinished)
                {
                    throw new Exception("Cannot access the items to update until copy has been finished.");
                }
                return _ruleIdsToUpdateInCARS;
            }
        }

        /// <summary>
        /// Gets or sets a dictionary of zero or more of the following entries. All values are in string format.
        /// All entries are about CARS
        /// Key                   Value                       Description
        /// max-days-in-past      e.g. "10" or "0"            The maximum number of days back to copy records, e.g. "10" (first day
        ///                                                   until the 10th day in the past), from 12:00 of the day it's copied (inclusive).
        ///                                                   This is "the past maximum". To copy a range in the recent past, use
        ///                                                   "max-days-in-past" and "min-days-in-past". If value is "0", no YEC will be
        ///                                                   propagated.
        /// max-days-in-future    e.g. "10" or "0"            The number of days into the future to propagate CARS YECs,
        ///                                                   e.g. "10" is the 10th day in the future from 12:00 of the day it's copied
        ///                                                   (inclusive).
        /// min-days-in-past      e.g. "10" or "0"            The minimum number of days back to copy records, e.g. "10" (the 10th day
        ///                                                   in the past from 12:00 of the day it's copied), to copy a range from the
        ///                                                   recent past instead of just the future. This is "the past minimum" -
        ///                                                   all YECs for records created after "the past minimum" will be copied
        ///                                                   ("the past maximum" will be today's date by default - to specify a
        ///                                                   maximum, use "max-days-in-past").
        /// max-count             e.g. "100" or "0"           The maximum number of results that can be returned per YEC.
        /// min-count             e.g. "1" or "0"             The minimum number of results required before triggering occurs.
        /// ignore-year           "True" or "False"           True to ignore year when doing date comparisons. False otherwise.
        /// must-contain          e.g. "abc"                  IF the result of the trigger query is a single text field,
        ///                                                   only trigger if that field contains this value.
        /// must-not-contain      e.g. "xyz"                  IF the result of the trigger query is a single text field,
        ///                                                   only trigger if that field doesn't contain this value.
        /// max-seconds           "86400"                     Controls the max amount of time YECs for a rule can execute for.
        ///                                                   See propagation-behaviour, where this is NOT used (value: default). 
        ///                                                   Ignored if propagation-behaviour: asap.
        /// propagation-behaviour "default" or "asap"         Controls when YECs are created when propagating new rules. "default"
        ///                                                   propagates YECs in batches based on the scheduling configuration; see
        ///                                                   "max-seconds". "asap" bypasses these batches and does a sweep through
        ///                                                   the database on the spot (all YECs are created at once). Don't create
        ///                                                   rules that create large amounts of YECs using "asap" or it could bog
        ///                                                   down the server.
        /// minimum-schedule-rate "seconds" (e.g. 900)        Determines how often YECs will be created and executed. YECs are created
        ///                                                   in batches and executed in a round robin order to prevent starvation.
        ///                                                   MSR is in seconds.
        /// </summary>
        public IDictionary<string, object> CARSConfig { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="WVCopyContext"/> class.
        /// </summary>
        public WVCopyContext()
        {
            _oldIDToTask = new ConcurrentDictionary<ItemID, Lazy<Task<RepositoryItem>>>();
            _oldIDToOldItem = new ConcurrentDictionary<ItemID, RepositoryItem>();
            _ruleIdsToUpdateInCARS = new HashSet<string>();
        }

        /// <summary>
        /// Gets the existing task that is copying the passed in item, or creates a new task that will copy the passed in item if one does not already exist.
        /// The task provided by the lambda will be run if it does not already exist.  This enables ensuring that an item is only ever copied once, and cached when it's copied.
        /// </summary>
        /// <typeparam name="T">The type the task will returen.</typeparam>
        /// <param name="oldItemID">The repository item the copy will be returning a task for.</param>
        /// <param name="getTask">The lambda which returns a task that can copy the item.  This task will be run if the item is not already being copied by another task.  Otherwise this lambda will not be called.</param>
        /// <returns>A task that can copy the given item.</returns>
        public Task<RepositoryItem> GetOrAdd<T>(RepositoryItem oldItemID, Func<Task<T>> getTask) where T : RepositoryItem
        {
            // Adapts a typed task to Task<RepositoryItem> so both overloads share one cache keyed
            // by the old item's ID.
            Func<Task<RepositoryItem>> genericTask = async () => await getTask();
            return GetOrAdd(oldItemID, genericTask);
        }

        /// <summary>
        /// Gets the existing task that is copying the passed in item, or creates a new task that will copy the passed in item if one does not already exist.
        /// The task provided by the lambda will be run if it does not already exist.  This enables ensuring that an item  only ever copied once, and cached when it's copied.
        /// </summary>
        /// <param name="oldItem">The repository item the copy will be returning a task for.</param>
        /// /// <param name="getTask">The lambda which returns a taks that can copy the item.  This task will be run if the item is not already being copied by another task.  Otherwise this lambda will not be called.</param>
        /// <returns>A task that can copy the given item.</returns>
        public Task<RepositoryItem> GetOrAdd(RepositoryItem oldItem, Func<Task<RepositoryItem>> getTask)
        {
            // Adding after FinshCopyAsync would leave the new task out of the old-to-new mappings,
            // so it is refused.
            if (_copyFinished)
            {
                throw new Exception("Cannot add new items after copying has finished.");
            }

            // Every traversed item is recorded, even ones whose copy task returns them unchanged,
            // so lookups can still reach out-of-scope related items.
            _oldIDToOldItem.GetOrAdd(oldItem.ID, oldItem);

            return _oldIDToTask.GetOrAdd(oldItem.ID, (toAdd) =>
                {
                    // ConcurrentDictionary may call this factory more than once under contention,
                    // but only the Lazy that wins is stored and its Value starts the task, so the
                    // copy itself starts once.
                    return new Lazy<Task<RepositoryItem>>(getTask);
                }).Value;
        }

        /// <summary>
        /// Adds the given CARS rule Id to the set of rule Ids that need to be updated by CARS at the end of the copy process.
        /// </summary>
        public void AddRuleIdForUpdate(string ruleId)
        {
            if (_copyFinished)
            {
                throw new Exception("Cannot add new items after copying has finished.");
            }

            // HashSet makes repeated rule IDs harmless; the set is not thread-safe, unlike the
            // task cache.
            _ruleIdsToUpdateInCARS.Add(ruleId);
        }

        /// <summary>
        /// Finishes the copy async, computes the mappings of old item to new item, and invokes full copy on items that require it.
        /// </summary>
        public async Task FinshCopyAsync()
        {
            // Set first so any GetOrAdd started while the tasks below are awaited fails instead of
            // adding an entry the loop could miss.
            _copyFinished = true;

            // Initialize lookup objects
            _idToItem = new Dictionary<ItemID, RepositoryItem>();
            _newIDToOldID = new Dictionary<ItemID, ItemID>();
            _oldIDToNewID = new Dictionary<ItemID, ItemID>();
            _itemsToUpdate = new Dictionary<ItemID, IUpdateAfterCopy>();
            _oldIdToNewIdForCARSTargets = new Dictionary<long, long>();

            // Complete all the async copying
            foreach (var kvp in _oldIDToTask)
            {
                // Awaits each task in enumeration order; a failed copy throws here and leaves the
                // mappings partly filled.
                var result = await kvp.Value.Value;

                var oldID = kvp.Key;
                // Add throws on a duplicate key, so two old items whose tasks return the same new
                // item make the finish fail.
                _oldIDToNewID.Add(oldID, result.ID);
                _newIDToOldID.Add(result.ID, oldID);
                _idToItem.Add(result.ID, result);

                if (result is IUpdateAfterCopy)
                {
                    var copyingItem = result as IUpdateAfterCopy;
                    _itemsToUpdate.Add(result.ID, copyingItem);

                    // Target ID pairs are kept only when at least one CARS rule was registered,
                    // and only for items needing a post-copy update.
                    if (RuleIdsToUpdateInCARS.Count > 0)
                    {
                        _oldIdToNewIdForCARSTargets.Add(oldID.DatabaseID, result.DatabaseID);
                    }
                }
            }

            // Add the items that did not get copied so we can reference their related newly copied items
            foreach (var kvp in _oldIDToOldItem)
            {
                // If a copy task returns the old item itself, its ID is already present and is
                // kept as is.
                if (!_idToItem.ContainsKey(kvp.Key))
                {
                    _idToItem.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Gets the new item for the given old item if the new item exists.  This should only be used after the copy operation is complete.
        /// The out value of the item will only be set if this returns true.
        /// </summary>
        /// <typeparam name="T">The type of the repository item that we're trying to retrieve</typeparam>
        /// <param name="oldItem">The original item that was copied the id of which we're trying to lookup.</param>
        /// <param name="newItem">The newly copied item.</param>
        /// <returns>If the new item was retrieved.</returns>
        public bool TryGetNewItem<T>(RepositoryItem oldItem, out T newItem) where T : RepositoryItem
        {
            return TryGetItemAs<T>(oldItem.ID, _oldIDToNewID, out newItem);
        }

        /// <summary>
        /// Gets the new item for the given old item if the new item exists.  This should only be used after the copy operation is complete.
        /// The out value of the item will only be set if this returns true.
        /// </summary>
        /// <typeparam name="T">The type of the repository item that we're trying to retrieve</typeparam>
        /// <param name="oldItemID">The ID of original item to lookup.</param>
        /// <param name="newItem">The newly copied item.</param>
        /// <returns>If the new item was retrieved.</returns>
        public bool TryGetNewItem<T>(ItemID oldItemID, out T newItem) where T : RepositoryItem
        {
            return TryGetItemAs<T>(oldItemID, _oldIDToNewID, out newItem);
        }

        /// <summary>
        /// Gets the old item for the given id if it exists.  This is used for the set of items that are out of copy scope, but could have been 
        /// traversed during copy due to a relationship from an item in copy scope.
        /// </summary>
        public bool TryGetOldItem<T>(ItemID newItemID, out T oldItem) where T : RepositoryItem
        {
            return TryGetItemAs<T>(newItemID, _newIDToOldID, out oldItem);
        }

        /// <summary>
        /// Gets the old item for the given item if it exists.  This is used for the set of items that are out of copy scope, but could have been 
        /// traversed during copy due to a relationship from an item in copy scope.
        /// </summary>
        public bool TryGetOldItem<T>(RepositoryItem newItem, out T oldItem) where T : RepositoryItem
        {
            return TryGetItemAs<T>(newItem.ID, _newIDToOldID, out oldItem);
        }

        /// <summary>
        /// Two-step lookup: map the ID through the given table, then load the item from the
        /// combined ID-to-item table; a result of the wrong type counts as not found.
        /// </summary>
        private bool TryGetItemAs<T>(ItemID itemID, Dictionary<ItemID, ItemID> idMappings, out T item) where T : RepositoryItem
        {
            if (!_copyFinished)
            {
                throw new Exception("Cannot get the new item until copy has finished.  GetOrAdd must be used.");
            }

            item = default(T);
            ItemID newItemId;

            // Get the newly added item
            if (!idMappings.TryGetValue(itemID, out newItemId))
            {
                return false;
            }

            // Get the item from the copy context
            RepositoryItem loadedItem;
            if (!_idToItem.TryGetValue(newItemId, out loadedItem))
            {
                return false;
            }

            // Make sure we're the right type
            if (loadedItem is T)
            {
                item = loadedItem as T;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the child sequence that the parent has on the source of copy to the given childItemKey relationship on the destination parentToUpdate.
        /// </summary>
        /// <param name="childItemKey">The relationship type to update child sequences on.</param>
        /// <param name="parentToUpdate">The parent item to update the child sequence for.</param>
        /// <returns>True if the sequence was changed due to the copy.  False otherwise.</returns>
        public async Task<bool> CopyChildSequenceAsync(RepositoryRelationshipKey childItemKey, RepositoryItem parentToUpdate)
        {
            // The parent must have been produced by this copy, otherwise no source sequence exists
            // to copy from.
            RepositoryItem sourceParentItem = null;
            if (!TryGetOldItem(parentToUpdate.ID, out sourceParentItem))
            {
                throw new Exception(String.Format("Could not find old item for {0}", parentToUpdate));
            }

            bool sequenceChanged = false;

            // Get the existing child sequence on the old parent
            List<RepositoryItem> oldParentSequence = (await sourceParentItem.Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(sourceParentItem, childItemKey, CancellationToken.None)).ToList();
            List<RepositoryItem> newParentSequence = (await parentToUpdate.Repository.RelationshipManager.GetChildrenAsync<RepositoryItem>(parentToUpdate, childItemKey, CancellationToken.None)).ToList();

            // Map these into the newly copied items
            List<RepositoryItem> newChildSequence = new List<RepositoryItem>();
            for (int i = 0; i < oldParentSequence.Count; i++)
            {
                RepositoryItem oldChildSequenceItem = oldParentSequence[i];
                RepositoryItem newChildSequenceItem = null;
                if (TryGetNewItem(oldChildSequenceItem.ID, out newChildSequenceItem))
                {
                    newChildSequence.Add(newChildSequenceItem);

                    // Assumes the new parent has at least as many children as the old one; fewer
                    // would throw an index error here.
                    if (newParentSequence[i].ID != newChildSequenceItem.ID)
                    {
                        sequenceChanged = true;
                    }
                }
                else
                {
                    // Every child of the source parent must have been copied in this context, or
                    // the sequence cannot be rebuilt.
                    throw new Exception(String.Format("Could not find a matching item for {0}", oldChildSequenceItem)); 
                }
            }

            // Re sequence the children
            if (sequenceChanged)
            {
               await parentToUpdate.Repository.RelationshipManager.ReSequenceChildItemsAsync(parentToUpdate, newChildSequence, childItemKey);
            }

            return sequenceChanged;
        }
    }
}
