/*
 * The kind of stored row an ITransactionRecord names; Unknown is zero, so an unset kind reads as
 * Unknown.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum IHERecordType
    {
        Unknown,
        IHEPendingItemRecord,
        IheSubmissionSetRecord,
        IheDocumentEntryRecord,
        IheAssociationRecord,
        DocumentEntry,
        Association,
        SubmissionSet,
        PendingItem,
        RetrieveTransaction,
        IHEDocument
    }
}
