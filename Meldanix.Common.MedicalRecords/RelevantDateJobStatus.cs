/*
 * Relevant date job statuses numbered from zero; RelevantDateJobStepStatus reuses these numbers,
 * so reordering them changes its values.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum RelevantDateJobStatus
    {
        Code1_Pending,
        Pending,
        Processing,
        Complete,
        Active,
        Suspended,
        Cancelled,
        Paused,
        Scheduled
    }
}
