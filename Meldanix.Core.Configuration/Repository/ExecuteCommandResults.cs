namespace Meldanix.Core.Configuration.Repository
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core.Repository;

    /// <summary>
    /// Data structure with the results from the execute command
    /// </summary>
    public class ExecuteCommandResults
    {
        /// <summary>
        /// Refresh ids are kept in sets, so adding the same item type and id twice keeps one entry.
        /// </summary>
        private readonly Dictionary<RepositoryItemType, HashSet<long>> _itemType2ClientRefreshIdList = new Dictionary<RepositoryItemType, HashSet<long>>();
        /// <summary>
        /// Created and last-updated entries are lists, so repeated calls for the same id keep every
        /// tuple in order of arrival. Each tuple is (id, date/time, user id).
        /// </summary>
        private readonly Dictionary<RepositoryItemType, List<Tuple<long, DateTime, long>>> _itemType2CreatedInfo = new Dictionary<RepositoryItemType, List<Tuple<long, DateTime, long>>>();
        private readonly Dictionary<RepositoryItemType, List<Tuple<long, DateTime, long>>> _itemType2LastUpdatedInfo = new Dictionary<RepositoryItemType, List<Tuple<long, DateTime, long>>>();
        private readonly Dictionary<RepositoryAggregateSaveCallbackType, HashSet<long>> _aggregateCallbackIds = new Dictionary<RepositoryAggregateSaveCallbackType, HashSet<long>>();
        private readonly bool _isReadOnly;

        /// <summary>
        /// No-op results
        /// </summary>
        public static ExecuteCommandResults None = new ExecuteCommandResults(true);

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteCommandResults"/> class.
        /// </summary>
        public ExecuteCommandResults()
            : this(false)
        {
        }

        private ExecuteCommandResults(bool readOnly)
        {
            _isReadOnly = readOnly;
        }

        /// <summary>
        /// Merges/aggregates the results with these ones
        /// </summary>
        /// <param name="other">Other results to merge with these ones</param>
        public void Merge(ExecuteCommandResults other)
        {
            // Checked before any copying, so a read-only target is never partly filled. The other
            // results are only read, and may themselves be None.
            VerifyIsNotReadOnly();
            foreach (var kvp in other._itemType2ClientRefreshIdList)
            {
                foreach (var id in kvp.Value)
                {
                    RefreshClientItem(kvp.Key, id);
                }
            }

            // Merging the same results twice duplicates created and last-updated tuples, while
            // refresh and callback ids stay unique.
            foreach (var kvp in other._itemType2CreatedInfo)
            {
                foreach (var item in kvp.Value)
                {
                    SetCreatedItemInfo(kvp.Key, item.Item1, item.Item2, item.Item3);
                }
            }

            foreach (var kvp in other._itemType2LastUpdatedInfo)
            {
                foreach (var item in kvp.Value)
                {
                    SetLastUpdatedItemInfo(kvp.Key, item.Item1, item.Item2, item.Item3);
                }
            }

            foreach (var kvp in other._aggregateCallbackIds)
            {
                foreach (var id in kvp.Value)
                {
                    AddAggregateCallbackForId(kvp.Key, id);
                }
            }
        }

        /// <summary>
        /// Adds an id for repository to item aggregate save ensuring it gets saved properly by the repository consumer
        /// </summary>
        /// <param name="type">The type of callback needed (see RepositoryAggregateSaveCallbackType)</param>
        /// <param name="id">The id of the item that the repository sent onto you</param>
        public void AddAggregateCallbackForId(RepositoryAggregateSaveCallbackType type, long id)
        {
            VerifyIsNotReadOnly();
            HashSet<long> idList;
            if (!_aggregateCallbackIds.TryGetValue(type, out idList))
            {
                idList = new HashSet<long>();
                _aggregateCallbackIds.Add(type, idList);
            }

            idList.Add(id);
        }

        /// <summary>
        /// Gets the list of ids to perform repository to item aggregate save ensuring it gets saved properly by the repository consumer
        /// </summary>
        /// <returns>List of repository aggregate types to save and their instance of what guid slots need to be saved</returns>
        public IEnumerable<KeyValuePair<RepositoryAggregateSaveCallbackType, HashSet<long>>> GetAggregateCallbackList()
        {
            // The live dictionary is returned, so changes made after this call show up to anyone
            // still enumerating it.
            return _aggregateCallbackIds;
        }

        /// <summary>
        /// Adds the id of an item the client should explicitly refresh
        /// </summary>
        /// <param name="itemType">The item type of the item id</param>
        /// <param name="id">The item id to refresh</param>
        public void RefreshClientItem(RepositoryItemType itemType, long id)
        {
            VerifyIsNotReadOnly();
            HashSet<long> idList;
            if (!_itemType2ClientRefreshIdList.TryGetValue(itemType, out idList))
            {
                idList = new HashSet<long>();
                _itemType2ClientRefreshIdList.Add(itemType, idList);
            }

            idList.Add(id);
        }

        /// <summary>
        /// Gets the list of items to refresh (use the itemType/id lookup)
        /// </summary>
        /// <returns>enumerable of an itemType mapping to a hash set of ids to refresh</returns>
        public IEnumerable<KeyValuePair<RepositoryItemType, HashSet<long>>> GetRefreshClientItemList()
        {
            return _itemType2ClientRefreshIdList;
        }

        /// <summary>
        /// Sets the created date/time for an item
        /// </summary>
        /// <param name="itemType">The type of item</param>
        /// <param name="id">The id of the item</param>
        /// <param name="createdDateTime">dateTime when it was created</param>
        /// <param name="createdUserId">The OnBase UserID who created the item</param>
        public void SetCreatedItemInfo(RepositoryItemType itemType, long id, DateTime createdDateTime, long createdUserId)
        {
            VerifyIsNotReadOnly();
            List<Tuple<long, DateTime, long>> list;
            if (!_itemType2CreatedInfo.TryGetValue(itemType, out list))
            {
                list = new List<Tuple<long, DateTime, long>>();
                _itemType2CreatedInfo.Add(itemType, list);
            }

            // No check for an existing entry with the same id; callers reading the list may see
            // several tuples per item.
            list.Add(new Tuple<long, DateTime, long>(id, createdDateTime, createdUserId));
        }

        /// <summary>
        /// Gets the created dateTime and userIds for certain repository items
        /// </summary>
        /// <returns>enumeration of itemType, id, dateTime and userId</returns>
        public IEnumerable<KeyValuePair<RepositoryItemType, List<Tuple<long, DateTime, long>>>> GetCreatedItemInfo()
        {
            return _itemType2CreatedInfo;
        }

        /// <summary>
        ///  Sets the last updated date/time for an item
        /// </summary>
        /// <param name="itemType">The type of item</param>
        /// <param name="id">The id of the item</param>
        /// <param name="updatedDateTime">dateTime when it was last updated</param>
        /// <param name="updatedUserId">The OnBase UserID who last updated the item</param>
        public void SetLastUpdatedItemInfo(RepositoryItemType itemType, long id, DateTime updatedDateTime, long updatedUserId)
        {
            VerifyIsNotReadOnly();
            List<Tuple<long, DateTime, long>> list;
            if (!_itemType2LastUpdatedInfo.TryGetValue(itemType, out list))
            {
                list = new List<Tuple<long, DateTime, long>>();
                _itemType2LastUpdatedInfo.Add(itemType, list);
            }

            list.Add(new Tuple<long, DateTime, long>(id, updatedDateTime, updatedUserId));
        }

        /// <summary>
        /// Gets the last updated dateTime and userIds for certain repository items
        /// </summary>
        /// <returns>enumeration of itemType, id, dateTime and userId</returns>
        public IEnumerable<KeyValuePair<RepositoryItemType, List<Tuple<long, DateTime, long>>>> GetLastUpdatedItemInfo()
        {
            return _itemType2LastUpdatedInfo;
        }

        /// <summary>
        /// Guards every mutating method; only None is built read-only.
        /// </summary>
        private void VerifyIsNotReadOnly()
        {
            if (_isReadOnly)
            {
                throw new InvalidOperationException("Cannot modify ExecuteCommandResults as it is read-only");
            }
        }
    }
}
