/*
 * Names correction states. The lowercase assigned and pending are aliases equal to Assigned (1)
 * and Pending (0).
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum CorrectionStatus
    {
        Pending,
        Assigned,
        Completed,
        Rejected,
        Cancelled,
        Complete,
        assigned = Assigned,
        pending = Pending
    }
}
