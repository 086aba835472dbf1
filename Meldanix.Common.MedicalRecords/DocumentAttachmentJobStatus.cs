/*
 * Statuses of a document attachment job, numbered from zero with Uninitialized first; Completed
 * and Complete are separate values.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DocumentAttachmentJobStatus
    {
        Uninitialized,
        Pending,
        Loading,
        Running,
        InProgress,
        Processing,
        Completed,
        Complete,
        Cancelled,
        Failed,
        Invalid,
        mrDocAttachJobUnprocessed
    }
}
