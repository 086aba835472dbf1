/*
 * One string; ScanBatch.GetDocumentCounts shares the member name but carries the "ScanBatch\"
 * prefix instead.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class ProcessorBatch
        {
            public const string GetDocumentCounts = "ProcessorBatch\\GetDocumentCounts";
        }
    }
}
