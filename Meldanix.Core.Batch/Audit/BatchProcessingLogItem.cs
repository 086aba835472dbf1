using Meldanix.Core.Audit;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Core.Batch.Routing;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Batch.Audit
{
    /// <summary>
    /// Base class for processing log entries that record an event on a batch.
    /// </summary>
    internal abstract class BatchProcessingLogItem : ProcessingLogAuditEntry
    {
        // Internal storage for batch record
        private IBatch _batch;

        /// <summary>
        /// Gets/sets the batch record that this log object will log to the ProcessingLog
        /// table. Cannot be null before saving.
        /// </summary>
        internal IBatch Batch
        {
            get { return _batch; }
            set { _batch = value; }
        }

        /// <summary>
        /// Gets/sets the queueid of the batch.
        /// </summary>
        internal long QueueID
        {
            // QueueID is kept in ParseFileNum, so it ends up in the parsefilenum column on save;
            // zero writes nothing.
            private get { return ParseFileNum; }
            set { ParseFileNum = value; }
        }

        /// <summary>
        /// Sets fields right before a save operation takes place.
        /// </summary>
        protected override void OnBeforeSave()
        {
            // Batch must be set before Save; the batch ID and message both come from it.
            Guard.VerifyArgumentNotNull(_batch, "Batch not set on Logging object.");

            this.DataObject.batchnum = Batch.ID;

            this.DataObject.messagetext = FormatMessage();

            // The base call runs last so the action split and zeroed columns are applied after the
            // batch fields.
            base.OnBeforeSave();
        }

        /// <summary>
        /// Formats the message to record on the Processing Log.
        /// </summary>
        /// <returns>The text to save into the DB.</returns>
        protected abstract string FormatMessage();

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        protected BatchProcessingLogItem()
        {
        }
    }
}
