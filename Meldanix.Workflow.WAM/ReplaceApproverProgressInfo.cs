using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Represents information about the progress of a ReplaceApprover operation.
    /// </summary>
    public class ReplaceApproverProgressInfo
    {
        private readonly long _itemsProcessed;
        private readonly long _totalItems;

        /// <summary>
        /// Creates a new instance containing the information about a progress update.
        /// </summary>
        /// <param name="itemsProcessed">The number of items that have been processed so far.</param>
        /// <param name="totalItems">The total number of items that need to be processed.</param>
        public ReplaceApproverProgressInfo(long itemsProcessed, long totalItems)
        {
            // Unlike SetApprovalConfigProgressInfo, neither count is range-checked here, so
            // negative values are accepted and stored as given.
            Guard.DoNotVerify(itemsProcessed);
            Guard.DoNotVerify(totalItems);

            // The fields are readonly, so each progress report is an immutable snapshot.
            _itemsProcessed = itemsProcessed;
            _totalItems = totalItems;
        }

        /// <summary>
        /// The total number of items to be processed.
        /// </summary>
        public long TotalItems
        {
            get { return _totalItems; } 
        }

        /// <summary>
        /// The number of items that have been processed. 
        /// </summary>
        public long ItemsProcessed
        {
            get { return _itemsProcessed; }
        }
    }
}
