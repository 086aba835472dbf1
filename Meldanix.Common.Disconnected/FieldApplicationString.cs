/*
 * Numbered keys for the field-application strings, which IFieldApplicationStringHolder.GetString
 * takes to return text.
 */
namespace Meldanix.Common.Disconnected
{
    /// <summary>
    /// Keys of the localized strings used by field applications.
    /// </summary>
    public enum FieldApplicationString
    {
        OnBaseBriefcaseTitle = 0,
        FieldApplication = 1,
        FieldApplicationFor = 2,
        FieldItem = 3,
        FieldItemNotFound = 4,
        DocumentsFor = 5,
        PleaseSelectFieldItem = 6,
        Loading = 7,
        CreateDocumentsFor = 8,
        Synchronizing = 9,
        /// <summary>
        /// Entries 10 through 17 match the eight SyncStage members one for one, by name with a
        /// SyncStage prefix, though their numbers follow a different order.
        /// </summary>
        SyncStageCleanup = 10,
        SyncStageConflictSearch = 11,
        SyncStageMergingChanges = 12,
        SyncStageSavingNewInstanceData = 13,
        SyncStageInstanceData = 14,
        SyncStageConfigurationData = 15,
        SyncStageRemovingStaleData = 16,
        SyncStageUploadingChanges = 17,
        UpdateSynchronization = 18,
        ChooseItemsToSync = 19,
        ChooseItemsToSyncTooltip = 20,
        ViewSyncHistory = 21,
        ViewSyncHistoryTooltip = 22,
        FunctionalityHasBeenMovedToolTip = 23,
    }
}
