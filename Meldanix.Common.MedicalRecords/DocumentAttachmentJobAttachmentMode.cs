/*
 * Modes a document attachment job attaches in, numbered zero to seven in declared order;
 * ExistingInDb is the default.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DocumentAttachmentJobAttachmentMode
    {
        ExistingInDb,
        ExistingNeedsProcessing,
        Default,
        None,
        DIPFormat,
        BatchMode,
        AttachOfflineNotYetImportedDocuments,
        AttachAllUnattachedDocuments
    }
}
