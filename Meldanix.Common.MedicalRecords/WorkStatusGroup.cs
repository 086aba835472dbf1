/*
 * Groups of work statuses, numbered from zero with Mail first.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum WorkStatusGroup
    {
        Mail,
        Coding,
        Analysis,
        Workflow,
        Admin,
        Completion,
        Corrections,
        ReviewQueues
    }
}
