using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Represents information about the progress of a SetApprovalConfiguration operation.
    /// </summary>
    public class SetApprovalConfigProgressInfo
    {
        /// <summary>
        /// All fields are readonly, so each progress report is an immutable snapshot. A new
        /// instance is created for each update.
        /// </summary>
        readonly long _totalItems;
        readonly long _itemsProcessed;
        readonly bool _couldNotDeleteSomeItems;

        /// <summary>
        /// Creates a new instance indicating that progress has not been reported in any way.
        /// </summary>
        public SetApprovalConfigProgressInfo()
        {
            // The default instance reports 0 of 100 items. A consumer that computes a percentage
            // therefore gets 0% rather than dividing by zero.
            _itemsProcessed = 0;
            _totalItems = 100;
            _couldNotDeleteSomeItems = false;
        }

        /// <summary>
        /// Creates a new instance containing the information about a progress update.
        /// </summary>
        /// <param name="itemsImported">The number of items that have been imported so far.</param>
        /// <param name="totalItems">The total number of items that need to be imported.</param>
        public SetApprovalConfigProgressInfo(long itemsImported, long totalItems, bool couldNotDelete)
        {
            // Both counts must be zero or greater. Nothing here requires itemsImported to be no
            // more than totalItems, so a ratio could exceed 1.
            Guard.VerifyArgumentGreaterThanEqualZero(itemsImported, "itemsImported");
            Guard.VerifyArgumentGreaterThanEqualZero(totalItems, "totalItems");
            // Either value of the flag is valid, so it is not checked.
            Guard.DoNotVerify(couldNotDelete);

            _totalItems = totalItems;
            _itemsProcessed = itemsImported;
            _couldNotDeleteSomeItems = couldNotDelete;
        }

        /// <summary>
        /// Whether some items could not be deleted
        /// </summary>
        public bool CouldNotDeleteSomeItems
        {
            get { return _couldNotDeleteSomeItems; }
        }

        /// <summary>
        /// The number of items that have been processed. 
        /// </summary>
        public long ItemsProcessed
        {
            get { return _itemsProcessed; }
        }

        /// <summary>
        /// The total number of items to be processed.
        /// </summary>
        public long TotalItems
        {
            get { return _totalItems; }
        }
    }
}
