/*
 * Ways an HL7 event log entry is sent; ByDocument is zero.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum HL7EventLogSendMethod
    {
        ByDocument,
        ByDeficiency,
        ManualRetrying
    }
}
