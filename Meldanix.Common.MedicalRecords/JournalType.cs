/*
 * Journal kinds; CorrectionTask, the only value, is zero.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum JournalType
    {
        CorrectionTask
    }
}
