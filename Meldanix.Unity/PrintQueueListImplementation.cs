using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Implementation of the PrintQueueList
    /// </summary>
    internal sealed class PrintQueueListImplementation : PrintQueueList, IEnumerable
    {
        #region Properties

        /// <summary>
        /// Gets the count of print queues in this Application
        /// </summary>
        public override int Count => GetPrintQueueList().Count;

        /// <summary>
        /// Returns the print queue at a given index
        /// </summary>
        /// <param name="index">The index of the print queue to return</param>
        public override PrintQueue this[int index] => GetPrintQueueList()[index];

        #endregion

        /// <summary>
        /// Holds no queues itself: every member reads the list from the application's user cache
        /// and fetches it from the print service on a miss.
        /// </summary>
        internal PrintQueueListImplementation(Application application)
            : base(application)
        { }

        /// <summary>
        /// Determines if a print queue object is contained within this list.
        /// </summary>
        /// <param name="item">The object to search for</param>
        public override bool Contains(PrintQueue item)
        {
            if (item == null)
            {
                return false;
            }
            PrintQueue cachedItem;
            // When the ID is cached, equality with the cached object decides, so another instance
            // with the same ID counts only if Equals says so. Otherwise the full queue list is
            // searched.
            return Application.TryGetUserItem(item.ID, out cachedItem) ? EqualityComparer<PrintQueue>.Default.Equals(item, cachedItem) : GetPrintQueueList().Contains(item);
        }

        /// <summary>
        /// Copies the list of PrintQueues as an array that may be used with other APIs
        /// </summary>
        /// <param name="array">The array to copy to</param>
        /// <param name="arrayIndex">The index in the collection to start copying from</param>
        /// <exception cref="ArgumentNullException">If the provided array is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">If the arrayIndex is less than 0</exception>
        /// <exception cref="ArgumentException">If the arrayIndex is greater than or equal to the array length</exception>
        public override void CopyTo(PrintQueue[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }
            // An empty target array always fails here, even when there are no queues to copy. The
            // check for enough room after arrayIndex is left to the list's CopyTo.
            if (arrayIndex >= array.Length)
            {
                throw new ArgumentException("arrayIndex");
            }
            GetPrintQueueList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns the print queue with the given ID or null if no queue is found. 
        /// </summary>
        /// <param name="id">The unique identifier of the PrintQueue to return</param>
        public override PrintQueue Find(long id)
        {
            // Zero and negative IDs return null without a service call.
            if (id <= 0)
            {
                return null;
            }
            PrintQueue item;
            if (!Application.TryGetUserItem(id, out item))
            {
                IPrintServiceAccess printServiceAccess = Application.CoreContext.PrintServiceAccess;
                // Asks the service for this one ID only. The result, null when nothing is found,
                // is passed to AddItemToCache as it is.
                item = printServiceAccess.GetPrintQueuesByIdsOrNames(new List<long> { id }, null)?.Find(id);
                Application.AddItemToCache(item);
            }
            return item;
        }

        /// <summary>
        /// Returns the print queue with the given Name or null if no queue is found
        /// </summary>
        /// <param name="name">The unique name of the queue</param>
        public override PrintQueue Find(string name)
        {
            // A null or empty name returns null without a service call. Otherwise the lookup works
            // as Find(long), by name.
            if (String.IsNullOrEmpty(name)) return null;
            PrintQueue item;
            if (!Application.TryGetUserItem(name, out item))
            {
                IPrintServiceAccess printServiceAccess = Application.CoreContext.PrintServiceAccess;
                item = printServiceAccess.GetPrintQueuesByIdsOrNames(null, new List<string> { name })?.Find(name);
                Application.AddItemToCache(item);
            }
            return item;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection
        /// </summary>
        /// <returns> An <see cref="T:System.Collections.IEnumerator"/>   that can be used to iterate through the collection. </returns>
        public override IEnumerator<PrintQueue> GetEnumerator()
        {
            return GetPrintQueueList().GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection
        /// </summary>
        /// <returns> An <see cref="T:IEnumerator"/>  object that can be used to iterate through the collection. </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The only place that loads the full list. Count, the indexer and enumeration all call it,
        /// so they see the same cached list; the service is called only when the cache has none.
        /// </summary>
        private IList<PrintQueue> GetPrintQueueList()
        {
            IList<PrintQueue> list;
            if (!Application.TryGetUserList(out list))
            {
                list = Application.CoreContext.PrintServiceAccess.GetPrintQueues();
                Application.AddUserListToCache(list);
            }
            return list;
        }
    }
}
