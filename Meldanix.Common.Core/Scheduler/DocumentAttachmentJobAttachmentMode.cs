namespace Meldanix.Common.Core.Scheduler {
    public enum DocumentAttachmentJobAttachmentMode {
        ExistingInDb = 0,
        None = 1,
        ExistingNeedsProcessing = 2,
        BatchMode = 3,
        DIPFormat = 4,
        Default = 5,
        AttachOfflineNotYetImportedDocuments = 6,
        AttachAllUnattachedDocuments = 7,
    }
}
