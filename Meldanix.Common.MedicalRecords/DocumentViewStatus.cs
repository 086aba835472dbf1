/*
 * View statuses of a document; InProgress is an alias sharing IN_PROGRESS's value, zero, not a new
 * value.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DocumentViewStatus
    {
        IN_PROGRESS,
        PROCESSED,
        NotViewed,
        ViewedCheckpoint,
        Unread,
        Opened,
        Modified,
        InProgress = IN_PROGRESS
    }
}
