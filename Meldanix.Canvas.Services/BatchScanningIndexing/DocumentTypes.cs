using Meldanix.Core.Batch;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
    /// <summary>
    /// The document type groups the indexing listings compare a document's group with; system
    /// documents are the batch's unindexed group.
    /// </summary>
    internal enum DocumentTypes : long
    {
        SystemDocument = Constants.SystemDocumentTypeGroup.Unindexed,
    }
}
