using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Routing;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    ///     Processor used on Scanning client to set batches in all queues except the completed queue
    ///     to Awaiting Commit status
    /// </summary>
    public class AwaitingCommitProcessor : ScanProcessorBase
    {
        public AwaitingCommitProcessor(IProcessorSettings settings) : base(settings)
        {

        }

        /// <summary>
        ///     Executes the ScanProcessor.
        /// </summary>
        /// <param name="session">Session to execute</param>
        /// <param name="documentSet">Document set with all documents in it.</param>
        public override void ExecuteProcess(Session session, BatchDocumentSet documentSet)
        {
            var batchDocDataAccess = new BatchDocumentDataAccess(session);
            // The batch is set to Awaiting Commit only when this set has documents and every
            // document in the batch has finished its action; an empty set leaves the batch
            // unchanged.
            if (documentSet.GetDocuments(session).Count > 0 &&
                batchDocDataAccess.AllDocumentsInBatchInAction(
                    documentSet.BatchID, BatchDocumentAction.ActionComplete))
            {
                //Set the entire batch to Awaiting Commit
                BatchScan.FromID(session, documentSet.BatchID).SetStatus(BatchStatus.AwaitingCommit, true);
            }
        }

        /// <summary>
        ///    Validate the current settings
        /// </summary>
        public override void ValidateCurrentSettings()
        {
        }
    }
}
