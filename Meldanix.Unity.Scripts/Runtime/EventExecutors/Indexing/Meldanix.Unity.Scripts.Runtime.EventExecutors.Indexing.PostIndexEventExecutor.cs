using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "post index" event executor.
    /// </summary>
    internal class PostIndexEventExecutor : CanvasEventExecutor<IScanQueuePostIndexEventScript>
    {
        /// <summary>
        /// The scan batch.
        /// </summary>
        public ScanBatch ScanBatch { get; set; }

        /// <summary>
        /// The document.
        /// </summary>
        public Meldanix.Unity.Document Document { get; set; }

        /// <summary>
        /// Stays null if validation throws.
        /// </summary>
        private ScanQueuePostIndexEventArgs EventArgs { get; set; }

        /// <summary>
        /// Gets the status message event arguments
        /// </summary>
        protected override IStatusMessageEventArgs StatusMessageEventArgs
        {
            get
            {
                return this.EventArgs;
            }
        }

        /// <summary>
        /// Sets event parameters from a collection
        /// </summary>
        /// <param name="parameters">The parameters collection</param>
        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);

            LongID scanBatchID = paramCollection.GetLongIDParameter("ScanBatchID");
            // The `as` cast gives null if the batch is missing or is not a ScanBatch, and both
            // cases are reported as ScanBatchID.
            this.ScanBatch = this.Application.Core.BatchManagement.GetBatchByID(scanBatchID, BatchType.Scan) as ScanBatch;

            LongID documentID = paramCollection.GetLongIDParameter("DocumentID");
            // A missing document leaves Document null, which BeforeExecuteEvent reports as
            // DocumentID.
            this.Document = this.Application.Core.GetDocumentByID(documentID);
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Both checks run before the locks are cleared, so a rejected call leaves the locks as
            // they were.
            if (this.ScanBatch == null)
            {
                throw new InvalidParameterException("ScanBatchID");
            }
            if (this.Document == null)
            {
                throw new InvalidParameterException("DocumentID");
            }

            // Clearing the locks here happens before the script runs; the script's
            // RemoveKeywordLocks choice is returned separately.
            this.Application.DocumentLocks.Clear();

            this.EventArgs = new ScanQueuePostIndexEventArgs(this.ScanBatch, this.Document);
        }

        /// <summary>
        /// Executes the specific Canvas event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnItemExecute(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Gets the results
        /// </summary>
        /// <param name="results">The results collection</param>
        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            // EventArgs is null when validation failed, and then no results are written.
            if (this.EventArgs != null)
            {
                results.SetResult("ScriptResult", this.EventArgs.ScriptResult.ExecutionStatus);
                // The script's choice is returned to the caller; nothing here removes locks.
                results.SetResult("RemoveKeywordLocks", this.EventArgs.RemoveKeywordLocks);
            }
        }
    }
}
