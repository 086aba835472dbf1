using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// A manual processing run over a capture batch and its selected documents.
    /// </summary>
    public interface IManualProcess
    {
        BatchScan Batch { get; }

        BatchDocumentSet BatchDocumentSet { get; set; }

        EvaluatorList EvaluatorList { get; }

        /// <summary>
        /// Clearances held for the run; they must be released through the list or locks stay held.
        /// </summary>
        IDisposableList GrantedProcessLevelClearanceList { get; }

        IDisposableList GrantedDocumentLevelClearanceList { get; }

        /// <summary>
        /// Returns the documents the manual process acts on.
        /// </summary>
        DocumentList GetProcessDocuments();

        /// <summary>
        /// Lock the BatchScan with a transaction
        /// </summary>
        /// <returns>True if lock succeeded</returns>
        bool Lock();

        /// <summary>
        /// Returns the status when complete
        /// </summary>
        BatchStatus CloseAndTransition(bool transition);

        /// <summary>
        /// Update the status of a document
        /// </summary>
        bool UpdateDocumentStatus(ICaptureCoreDocument document, long statusID);

        /// <summary>
        /// Updates the document's position
        /// </summary>
        bool UpdateDocumentTarget(ICaptureCoreDocument capCoreDoc, long evalID);

        /// <summary>
        /// Sets <see cref="BatchDocumentSet"/>, <see cref="GrantedProcessLevelClearanceList"/>, and 
        /// <see cref="GrantedDocumentLevelClearanceList"/> based on the document selection that was used in the 
        /// constructor.
        /// 
        /// This must not be used with transactions and the IDisposableList must be used with a release method otherwise 
        /// locks will not be released.
        /// </summary>
        void RetrieveDocumentInformation();

        /// <summary>
        /// This will determine if the action is available in the the context of the batch being processed
        /// </summary>
        bool IsValidStatus(BatchDocumentAction action);

        /// <summary>
        /// This will determine if the action is available in the context of all statuses in the current process
        /// </summary>
        bool DoesCaptureProcessContainAction(BatchDocumentAction action);
    }
}
