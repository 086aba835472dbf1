namespace Meldanix.Common.Core.Scheduler {
    public enum RelevantDateJobStepType {
        KEYWORD = 0,
        DOCUMENT_DATE = 1,
        IMPORT_DATE = 2,
        ADMIT_DATE = 3,
        DISCHARGE_DATE = 4,
        BIRTH_DATE = 5,
        Initiator = 6,
        DocumentDate = DOCUMENT_DATE,
        KeywordValue = 7,
        DateStored = 8,
        TimelineDocumentDate = 9,
        TimelineMax = 10,
        TimelineMin = 11,
        AddNewItemsToProcessList = 12,
    }
}
