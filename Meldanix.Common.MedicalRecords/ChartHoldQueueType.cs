/*
 * Names thirteen chart hold queues, numbered 0 to 12. The extension class maps each of them to a
 * user privilege and an admin privilege.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum ChartHoldQueueType
    {
        PendingTranscriptionIntegrityErrors,
        Deficiencies,
        Documents,
        Coding,
        RecentlyCompleted,
        AllQueues,
        Analysis,
        WorkflowCoding,
        CodingUnity,
        CodingQueue,
        Reanalysis,
        Chart,
        CompletionAnalysis
    }
}
