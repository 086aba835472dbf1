/*
 * Six strings, each "ScanBatch\" plus the field name. GetDocumentCounts also exists in
 * ProcessorBatch, and LockBatch and UnlockBatch are separate values with nothing here tying them
 * together.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class ScanBatch
        {
            public const string AddDocuments = "ScanBatch\\AddDocuments";
            public const string ExecuteScanBatchQuery = "ScanBatch\\ExecuteScanBatchQuery";
            public const string GetDocumentCounts = "ScanBatch\\GetDocumentCounts";
            public const string LockBatch = "ScanBatch\\LockBatch";
            public const string UnlockBatch = "ScanBatch\\UnlockBatch";
            public const string UpdateBatchProperties = "ScanBatch\\UpdateBatchProperties";
        }
    }
}
