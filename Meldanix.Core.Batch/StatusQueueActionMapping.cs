using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A single status queue action mapping.
    /// Mappings are readonly.
    /// </summary>
    public class StatusQueueActionMapping
    {
        /// <summary>
        /// Explicit backing fields for the two sub-status properties; the rest use auto-properties
        /// with private setters. Without the second constructor these fields keep their type
        /// defaults.
        /// </summary>
        private BatchDocumentSubStatus _batchDocumentSubStatus;
        private long _batchDocumentSubStatusID;

        /// <summary>
        /// Gets the batch status.
        /// </summary>
        /// <value>The batch status.</value>
        public BatchStatus BatchStatus { get; private set; }

        /// <summary>
        /// Gets the batch document action.
        /// </summary>
        /// <value>The batch document action.</value>
        public BatchDocumentAction BatchDocumentAction { get; private set; }

        /// <summary>
        /// Gets the batch document sub status.
        /// </summary>
        /// <value>The batch document sub status.</value>
        public BatchDocumentSubStatus BatchDocumentSubStatus
        {
            get { return _batchDocumentSubStatus; }
            private set { _batchDocumentSubStatus = value; }
        }

        /// <summary>
        /// Gets the batch document sub status ID.
        /// 1.0.2 Sub-statuses are part of the ISIS DocFlow product.
        /// </summary>
        /// <value>The batch document sub status ID.</value>
        public long BatchDocumentSubStatusID
        {
            get { return _batchDocumentSubStatusID; }
            private set { _batchDocumentSubStatusID = value; }
        }

        /// <summary>
        /// Gets or sets the name of the action.
        /// </summary>
        /// <value>The name of the action.</value>
        public string DefaultActionName { get; set; }

        /// <summary>
        /// Gets the name of the target batch document status.
        /// </summary>
        /// <value>The name of the batch document status.</value>
        public string BatchDocumentStatusName { get; private set; }

        /// <summary>
        /// Gets the x position.
        /// </summary>
        /// <value>The x position.</value>
        public long XPosition { get; private set; }

        /// <summary>
        /// Gets the y position.
        /// </summary>
        /// <value>The y position.</value>
        public long YPosition { get; private set; }

        /// <summary>
        /// Gets or sets the action order.
        /// </summary>
        /// <value>The action order.</value>
        public int ActionOrder { get; set; }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="StatusQueueActionMapping"/> class.
        /// </summary>
        /// <param name="batchStatus">
        /// The batch status.
        /// </param>
        /// <param name="batchDocumentAction">
        /// The batch document action.
        /// </param>
        /// <param name="batchDocumentStatusName">
        /// The batch document status name.
        /// </param>
        /// <param name="defaultXPosition">
        /// Default x position.
        /// </param>
        /// <param name="defaultYPosition">
        /// Default y position.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        public StatusQueueActionMapping(BatchStatus batchStatus, 
            BatchDocumentAction batchDocumentAction, 
            String batchDocumentStatusName, 
            long defaultXPosition, 
            long defaultYPosition,
            int order)
        {
            this.BatchStatus = batchStatus;
            this.BatchDocumentAction = batchDocumentAction;
            // The display name is taken from the batch status when the mapping is built, not from
            // batchDocumentStatusName. DefaultActionName stays publicly settable, so a caller may
            // rename it later.
            this.DefaultActionName = BatchStatusConverter.GetStatusString(batchStatus);
            // Kept apart from DefaultActionName: this names the target document status, while the
            // action name describes the batch status.
            this.BatchDocumentStatusName = batchDocumentStatusName;
            // X and Y have private setters and can only be set here. ActionOrder and
            // DefaultActionName remain publicly writable despite the read-only note above.
            this.XPosition = defaultXPosition;
            this.YPosition = defaultYPosition;
            // ActionOrder is stored exactly as passed; no range or uniqueness check is made among
            // mappings.
            this.ActionOrder = order;
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="StatusQueueActionMapping"/> class.
        /// </summary>
        /// <param name="batchStatus">
        /// The batch status.
        /// </param>
        /// <param name="batchDocumentAction">
        /// The batch document action.
        /// </param>
        /// <param name="batchDocumentStatusName">
        /// The batch document status name.
        /// </param>
        /// <param name="defaultXPosition">
        /// Default x position.
        /// </param>
        /// <param name="defaultYPosition">
        /// Default y position.
        /// </param>
        /// <param name="batchDocumentSubStatus">
        /// The batch document sub status.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        public StatusQueueActionMapping(BatchStatus batchStatus,
            BatchDocumentAction batchDocumentAction,
            String batchDocumentStatusName,
            long defaultXPosition,
            long defaultYPosition,
            BatchDocumentSubStatus batchDocumentSubStatus,
            int order)
            : this(batchStatus, batchDocumentAction, batchDocumentStatusName, defaultXPosition, defaultYPosition, order)
        {
            // Runs after the chained constructor has set every other field.
            // BatchDocumentSubStatusID is never set by either constructor, so it stays 0.
            this.BatchDocumentSubStatus = batchDocumentSubStatus;
        }
        #endregion
    }
}
