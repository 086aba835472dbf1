using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "post reindex" event executor.
    /// </summary>
    internal class PostReindexEventExecutor : CanvasEventExecutor<IScanQueuePostReindexEventScript>
    {
        /// <summary>
        /// The scan queue.
        /// </summary>
        public ScanQueue ScanQueue { get; set; }

        /// <summary>
        /// The document.
        /// </summary>
        public Meldanix.Unity.Document Document { get; set; }

        /// <summary>
        /// Stays null if validation throws.
        /// </summary>
        private ScanQueuePostReindexEventArgs EventArgs { get; set; }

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

            LongID scanQueueID = paramCollection.GetLongIDParameter("ScanQueueID");
            // Find may return null for an unknown ID; this is reported as ScanQueueID.
            this.ScanQueue = this.Application.Core.BatchManagement.ScanQueues.Find(scanQueueID);

            LongID documentID = paramCollection.GetLongIDParameter("DocumentID");
            // A missing document leaves Document null, which is reported as DocumentID.
            this.Document = this.Application.Core.GetDocumentByID(documentID);
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Both checks run before the locks are cleared, so a rejected call leaves them
            // untouched.
            if (this.ScanQueue == null)
            {
                throw new InvalidParameterException("ScanQueueID");
            }
            if (this.Document == null)
            {
                throw new InvalidParameterException("DocumentID");
            }

            // Locks are cleared before the script runs.
            this.Application.DocumentLocks.Clear();

            this.EventArgs = new ScanQueuePostReindexEventArgs(this.ScanQueue, this.Document);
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
