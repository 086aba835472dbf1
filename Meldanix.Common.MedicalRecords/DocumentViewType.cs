/*
 * Kinds of document view: PatientDocument (zero) or Chart (one).
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DocumentViewType
    {
        PatientDocument,
        Chart
    }
}
