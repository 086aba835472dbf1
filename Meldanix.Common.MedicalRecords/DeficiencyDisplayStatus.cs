/*
 * Statuses a deficiency is shown with, numbered from zero with None first; Completed and Complete
 * are separate values.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DeficiencyDisplayStatus
    {
        None,
        Open,
        Fixed,
        Completed,
        PendingAttending,
        Reviewed,
        Pending,
        Rejected,
        Confirmed,
        UnapprovedPhysicianQuery,
        PendingPhysicianQuery,
        Press,
        Complete,
        NeedsReview,
        PhysicianQueryApproval
    }
}
