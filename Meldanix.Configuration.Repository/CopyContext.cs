/*
 * Records a one-to-one mapping from original repository items to their copies inside one
 * repository, so later steps can find the copy of an item from its old ID. AddAsync stores the
 * mapping in both directions and caches both item objects. When an item is mapped to itself and is
 * a rule or timer, the task lists it owns are also mapped to themselves, recursively.
 * TryGetNewItem resolves an old ID through oldID2NewID and then _id2Item.
 */
namespace Meldanix.Configuration.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Configuration.Repository.Items;


    public class CopyContext
    {
        private Repository _repository;
        private Dictionary<ItemID, ItemID> oldID2NewID = new Dictionary<ItemID, ItemID>();
        private Dictionary<ItemID, ItemID> newID2OldID = new Dictionary<ItemID, ItemID>();
        /// <summary>
        /// Holds both old and new items under their own IDs, so the new ID taken from oldID2NewID
        /// can be turned back into an object.
        /// </summary>
        private Dictionary<ItemID, RepositoryItem> _id2Item = new Dictionary<ItemID, RepositoryItem>();

        public CopyContext(Repository repository)
        {
            _repository = repository;
        }

        public Repository Repository
        {
            get
            {
                return _repository;
            }
        }

        public async Task AddAsync(RepositoryItem oldItem, RepositoryItem newItem, CancellationToken cancellation = default(CancellationToken))
        {
            Guard.VerifyArgumentNotNull(oldItem, "oldItem");
            Guard.VerifyArgumentNotNull(newItem, "newItem");
            // Both items must belong to the repository this context was built with, compared with
            // !=; otherwise a plain Exception is thrown before anything is recorded.
            if (oldItem.Repository != _repository || newItem.Repository != _repository)
            {
                throw new Exception("Items must be in the same repository");
            }

            ItemID cachedNewItemID;
            // Adding the same pair again does nothing, which lets the recursive task-list adds and
            // repeated calls pass; mapping an old item to a different new item throws.
            if (oldID2NewID.TryGetValue(oldItem.ID, out cachedNewItemID))
            {
                if (cachedNewItemID != newItem.ID)
                {
                    throw new Exception($"Failed to add mapping. Item {oldItem} is already mapped to {cachedNewItemID} (attempt to map to {newItem.ID})");
                }
            }
            else
            {
                this.oldID2NewID.Add(oldItem.ID, newItem.ID);
                this.newID2OldID.Add(newItem.ID, oldItem.ID);
                _id2Item[oldItem.ID] = oldItem;
                _id2Item[newItem.ID] = newItem;

                // Only an item mapped to itself pulls in its child task lists. For example, a rule
                // with both a true and a false list leaves three identity entries in each
                // dictionary.
                if (oldItem == newItem)
                {
                    if (oldItem is Items.WFRule ruleItem)
                    {
                        WFTaskList trueTaskList = await ruleItem.GetOnTrueTaskListAsync(cancellation);
                        if (trueTaskList != null)
                        {
                            await this.AddAsync(trueTaskList, trueTaskList, cancellation);
                        }
                        WFTaskList falseTaskList = await ruleItem.GetOnFalseTaskListAsync(cancellation);
                        if (falseTaskList != null)
                        {
                            await this.AddAsync(falseTaskList, falseTaskList, cancellation);
                        }
                    }
                    else if (oldItem is WFTimer timerItem)
                    {
                        // A timer has one task list, and it is mapped to itself in the same way
                        // when present.
                        var taskList = await timerItem.GetTaskListAsync(cancellation);
                        if (taskList != null)
                        {
                            await this.AddAsync(taskList, taskList, cancellation);
                        }
                    }
                }
            }
        }

        public bool TryGetNewItem<T>(RepositoryItem oldItem, out T newItem) where T : class
        {
            return this.TryGetNewItem(oldItem.ID, out newItem);
        }

        public bool TryGetNewItem<T>(ItemID oldItemID, out T newItem) where T : class
        {
            // Returns false when the old ID is unmapped, when the new ID has no cached item, or
            // when the cached item is not a T; for example, asking for a WFTimer where the copy is
            // a WFRule gives null and false.
            newItem = null;

            ItemID cachedNewID;
            if (!oldID2NewID.TryGetValue(oldItemID, out cachedNewID))
            {
                return false;
            }

            if (_id2Item.TryGetValue(cachedNewID, out RepositoryItem foundItem))
            {
                newItem = foundItem as T;
            }
            else
            {
                return false;
            }

            return newItem != null;
        }
    }
}
