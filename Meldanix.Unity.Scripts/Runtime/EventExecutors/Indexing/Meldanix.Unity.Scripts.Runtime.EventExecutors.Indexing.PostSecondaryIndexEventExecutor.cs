using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "post secondary index" event executor.
    /// </summary>
    internal class PostSecondaryIndexEventExecutor : CanvasEventExecutor<IScanQueuePostSecondaryIndexEventScript>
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
        private ScanQueuePostSecondaryIndexEventArgs EventArgs { get; set; }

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

            // Both checks run before the locks are cleared.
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

            this.EventArgs = new ScanQueuePostSecondaryIndexEventArgs(this.ScanQueue, this.Document);
        }

        /// <summary>
        /// Executes the specific Canvas event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            // This executor guards the call on EventArgs. It does not override GetResults, so it
            // returns no script status or lock flag.
            if (this.EventArgs != null)
            {
                TypedEvent.OnItemExecute(this.Application, this.EventArgs);
            }
        }
    }
}
