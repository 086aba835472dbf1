/*
 * Values number implicitly from 0, so Unset is 3, and default(DocLockReason) is FileRecord rather
 * than Unset.
 */
namespace Meldanix.Common.Core
{
    public enum DocLockReason
    {
        FileRecord,
        FileNonRecord,
        DocumentRetention,
        Unset,
        ExternalClinicalDoc,
        RecordsManagementDocumentLocked,
        ExternalClinicalDocument,
        ClinicalDocStamp,
    }
}
