using System.Collections.Generic;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WorkItemQuery
{
    /// <summary>
    /// Settings for extended queue query information.
    /// </summary>
    public class ExtendedQueueQuerySettings
    {
        /// <summary>
        /// Creates a new ExtendedQueueQuerySettings for the specified IQueue object.
        /// </summary>
        /// <param name="queue">Queue to use as baseline settings for this instance.</param>
        /// <since>14.1</since>
        public ExtendedQueueQuerySettings(IQueue queue)
        {
            Guard.VerifyArgumentNotNull(queue, "queue");

            // QueueSortBy values not listed below leave SortType at None.
            SortType = WorkItemSortType.None;
            SortAscending = queue.SortAscending;

            switch (queue.SortBy)
            {
                case QueueSortBy.ItemDate:
                    // Item date maps to the content-specific sort slot, not to entry date.
                    SortType = WorkItemSortType.ContentSpecific1;
                    break;
                case QueueSortBy.ItemHandle:
                    SortType = WorkItemSortType.UniqueId;
                    break;
                case QueueSortBy.ItemName:
                    SortType = WorkItemSortType.Name;
                    break;
                case QueueSortBy.EntryDate:
                    SortType = WorkItemSortType.EntryDate;
                    break;
                case QueueSortBy.Priority:
                    SortType = WorkItemSortType.Priority;
                    break;
            }

            AutoFeed = queue.IsAutoFeed;
            QueueVariety = queue.QueueType;
        }

        /// <summary>
        /// Gets the type of the sort.
        /// </summary>
        /// <value>
        /// The type of the sort.
        /// </value>
        public WorkItemSortType SortType { get; private set; }

        /// <summary>
        /// Gets the sort ascending.
        /// </summary>
        /// <value>
        /// The sort ascending.
        /// </value>
        public bool SortAscending { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [auto feed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [auto feed]; otherwise, <c>false</c>.
        /// </value>
        /// <since>14.1</since>
        public bool AutoFeed { get; private set; }

        /// <summary>
        /// Gets or sets the type of the queue. Used primarily for
        /// validity checks during query retrieval.
        /// </summary>
        /// <value>
        /// The type of the queue.
        /// </value>
        /// <since>14.1</since>
        public QueueType QueueVariety { get; set; }
    }
}
