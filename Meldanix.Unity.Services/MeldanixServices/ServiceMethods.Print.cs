/*
 * Four strings, each "Print\" plus the field name; print queues come as an unfiltered
 * GetPrintQueues and a ByIdsOrNames variant, which are distinct values.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class Print
        {
            public const string EnqueuePrintRequest = "Print\\EnqueuePrintRequest";
            public const string GetPrintFormats = "Print\\GetPrintFormats";
            public const string GetPrintQueuesByIdsOrNames = "Print\\GetPrintQueuesByIdsOrNames";
            public const string GetPrintQueues = "Print\\GetPrintQueues";
        }
    }
}
