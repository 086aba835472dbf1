/*
 * Statuses of a source transaction; SourceInternalError is zero, the default.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum SourceTransactionStatusType
    {
        SourceInternalError,
        SourceError,
        SourcePendingConversion,
        SourcePendingXDSCommit
    }
}
