/*
 * Five strings for the Batch group, each "Batch\" plus the field name; GetBatch and GetBatchByID
 * are separate values, not variants of one.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Batch
        {
            public const string CloseBatch = "Batch\\CloseBatch";
            public const string CreateBatch = "Batch\\CreateBatch";
            public const string GetBatch = "Batch\\GetBatch";
            public const string GetBatchByID = "Batch\\GetBatchByID";
            public const string GetBatchesByType = "Batch\\GetBatchesByType";
        }
    }
}
