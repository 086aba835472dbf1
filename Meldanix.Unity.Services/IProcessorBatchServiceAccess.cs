/*
 * Gets the document counts for a processor batch given by ID.
 */
namespace Meldanix.Unity.Services
{
    internal interface IProcessorBatchServiceAccess
    {
        ProcessorBatchDocumentCounts GetDocumentCounts(long batchID);
    }
}
