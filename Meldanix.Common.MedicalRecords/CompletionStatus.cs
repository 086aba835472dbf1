namespace Meldanix.Common.MedicalRecords
{
    public enum CompletionStatus
    {
        EHRCommunicationError,
        DeficiencyReassigned,
        InvalidHtmlTranscription,
        DictationJobIDNotSet,
        MissingInformationRequired,
        AwaitingPin,
        AwaitingSecondary,
        Success
    }
}
