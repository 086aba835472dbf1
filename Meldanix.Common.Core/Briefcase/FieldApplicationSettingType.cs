namespace Meldanix.Common.Core.Briefcase {
    public enum FieldApplicationSettingType {
        View_KeywordList_DefaultKeyset_ID = 0,
        View_DocumentList_DefaultMaxResults = 1,
        View_DocumentList_ThumbnailPixelWidth = 2,
        View_DocumentList_MaximumPageDataStreamSize = 3,
        View_DocumentList_AutoOpenFirstDocument = 4,
        Thread_OnBase_ConnectUsingSessionKeyOnly = 5,
        SyncEngine_OnBase_ThreadCount = 6,
        Sync_Desktop_EnableOnDemandAppSync = 7,
        Sync_Desktop_AddDataEnableDragAndDrop = 8,
        Sync_Desktop_AddDataDefaultDocumentTypeID = 9,
        Sync_Desktop_AddDataIncludeSubfolders = 10,
        Sync_Desktop_AddDataUploadImportTimerInterval = 11,
        Sync_Desktop_AddDataMaximumUploadThreads = 12,
        ConfigurationHash = 13,
        // The password lockout settings the disconnected field application reads; no caller or
        // data gives their numbers.
        PasswordLockoutEnabled = 14,
        PasswordLockoutDays = 15,
        PasswordLockoutReminderDays = 16,
        // The page quality the sync server reads for page processing; no caller or data gives its number.
        PageQuality = 17,
        // The settings the sync server reads to leave out uncommitted or too old documents; no
        // caller or data gives their numbers.
        AllowUncommittedDocumentSync = 18,
        DefaultMaximumAgeDefined = 19,
        DefaultMaximumAgeInSeconds = 20,
        // The briefcase's name for the configuration hash it sends to the client.
        SynchronizationHashCode = ConfigurationHash,
        // The form template the briefcase syncs Unity Forms documents with; no caller or data
        // gives its number, so it takes the next one.
        UnityFormsFormTemplate = 21,
    }
}
