/*
 * Review statuses, numbered from zero with Reviewed first and New last.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ReviewStatus
    {
        Reviewed,
        NeedsReview,
        ReviewAccepted,
        New
    }
}
