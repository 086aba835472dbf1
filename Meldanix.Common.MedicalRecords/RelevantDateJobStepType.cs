/*
 * Kinds of relevant date job step, numbered from zero; DOCUMENT_DATE is an alias for DocumentDate
 * (two), not a new value.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum RelevantDateJobStepType
    {
        AddNewItemsToProcessList,
        Initiator,
        DocumentDate,
        KeywordValue,
        DateStored,
        TimelineDocumentDate,
        TimelineMax,
        TimelineMin,
        KEYWORD,
        IMPORT_DATE,
        ADMIT_DATE,
        DISCHARGE_DATE,
        BIRTH_DATE,
        DOCUMENT_DATE = DocumentDate
    }
}
