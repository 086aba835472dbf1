/*
 * Outcomes of a completion, numbered from 0 in listed order, so Success is 7.
 */
namespace Meldanix.Common.Core
{
    public enum CompletionStatus
    {
        DeficiencyReassigned,
        EHRCommunicationError,
        InvalidHtmlTranscription,
        DictationJobIDNotSet,
        MissingInformationRequired,
        AwaitingPin,
        AwaitingSecondary,
        Success,
    }
}
