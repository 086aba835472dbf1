/*
 * Exposes an application's scan queues as a list backed by the application cache. ScanQueueList
 * only stores the Application given to its second constructor, and ScanQueueListImplementation
 * reads that field in every member. Count, the indexer, enumeration, Contains and CopyTo go
 * through getScanQueues, which returns the cached scan queue list or fetches it from the scan
 * queue service and stores it. Find by ID or name checks the item cache first and otherwise asks
 * the service for that one queue, passing null for the criterion it does not use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    ///  Represents a list of <see cref="Meldanix.Unity.ScanQueue" />.
    /// </summary>
    public class ScanQueueList : SearchableIndexedList<ScanQueue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScanQueueList"/> class.
        /// This constructor is intended for use by <see cref="Unity"/> framework code only.
        /// </summary>
        internal ScanQueueList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanQueueList"/> class.
        /// This constructor is intended for use by <see cref="Unity"/> framework code only.
        /// </summary>
        internal ScanQueueList(Application application) => Application = application;

        /// <summary>
        /// The parameterless constructor leaves this null; the implementation class always uses the
        /// application constructor.
        /// </summary>
        internal Application Application;
    }

    internal class ScanQueueListImplementation : ScanQueueList, IEnumerable
    {
        public override int Count => getScanQueues().Count;

        public override ScanQueue this[int index] => getScanQueues()[index];

        public ScanQueueListImplementation(Application application) : base(application)
        {
        }

        public override bool Contains(ScanQueue item)
        {
            if (item == null) { return false; }
            // A cached queue with the same ID settles the result by default equality with that
            // instance; only on a cache miss is the whole list searched.
            if (Application.TryGetUserItem(item.ID, out ScanQueue cachedItem))
            {
                return System.Collections.Generic.EqualityComparer<ScanQueue>.Default.Equals(item, cachedItem);
            }
            else
            {
                return getScanQueues().Contains(item);
            }
        }

        public override void CopyTo(ScanQueue[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new System.ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new System.ArgumentOutOfRangeException("arrayIndex");
            }
            // Only indexes past the end are rejected here; an index equal to the array length,
            // such as 3 on a length-3 array, reaches the list's CopyTo.
            if (arrayIndex > array.Length)
            {
                throw new System.ArgumentException("arrayIndex");
            }
            getScanQueues().CopyTo(array, arrayIndex);
        }

        public override ScanQueue Find(long id)
        {
            if (id <= 0) { return null; }
            if (!Application.TryGetUserItem(id, out ScanQueue scanQueue))
            {
                // The ID goes in as a one-element list with null for names; if the service returns
                // null the queue stays null, and the result, null or not, is handed to the item
                // cache.
                scanQueue = Application.CoreContext.ScanQueueServiceAccess.GetScanQueuesByIdsOrNames(new System.Collections.Generic.List<long> { id }, null)?.Find(id);
                Application.AddItemToCache(scanQueue);
            }
            return scanQueue;
        }

        public override ScanQueue Find(string name)
        {
            if (string.IsNullOrEmpty(name)) { return null; }
            if (!Application.TryGetUserItem(name, out ScanQueue scanQueue))
            {
                // Mirrors the ID lookup with the name as a one-element list and null for IDs;
                // empty or null names have already returned null.
                scanQueue = Application.CoreContext.ScanQueueServiceAccess.GetScanQueuesByIdsOrNames(null, new System.Collections.Generic.List<string> { name })?.Find(name);
                Application.AddItemToCache(scanQueue);
            }
            return scanQueue;
        }

        public override IEnumerator<ScanQueue> GetEnumerator()
        {
            return getScanQueues().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<ScanQueue> getScanQueues()
        {
            IList<ScanQueue> scanQueueList = null;
            if (!Application.TryGetUserList(out scanQueueList))
            {
                scanQueueList = Application.CoreContext.ScanQueueServiceAccess.GetScanQueues();
                Application.AddUserListToCache(scanQueueList);
            }
            return scanQueueList;
        }
    }
}
