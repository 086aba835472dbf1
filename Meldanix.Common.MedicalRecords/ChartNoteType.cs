/*
 * Names four chart note types, from Default (0) to AllNotes (3).
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartNoteType
    {
        Default,
        AnalystReview,
        Analyst,
        AllNotes
    }
}
