/*
 * Stages of an index item, numbered from zero in declared order.
 */
namespace Meldanix.Common.Core.FullText {
    public enum IndexStatus {
        Pending,
        ProcessingData,
        RetrievingData,
        UpdateCatalog,
    }
}
