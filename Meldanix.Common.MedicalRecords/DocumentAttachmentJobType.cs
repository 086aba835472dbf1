/*
 * Kinds of document attachment job, numbered from zero in declared order with DocumentIDLoad as
 * the default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DocumentAttachmentJobType
    {
        DocumentIDLoad,
        DocumentAttachment,
        DIPFormat,
        PerformBatch,
        FetchIDs,
        ProcessIDs,
        Load,
        Process,
        Convert,
        Create,
        Delete
    }
}
