/*
 * Lists analyst review note states numbered from 0: Closed 0, Unassigned 1, Open 2.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum AnalystReviewNoteStatus
    {
        Closed,
        Unassigned,
        Open
    }
}
