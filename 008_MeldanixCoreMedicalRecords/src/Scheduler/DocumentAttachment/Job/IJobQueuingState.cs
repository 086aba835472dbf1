namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Tells the caller whether queuing stopped because the queue filled or because no documents
    /// remain.
    /// </summary>
    internal interface IJobQueuingState
    {
        long CurrentMinDocumentID { get; }
        bool IsFinished { get; }
        bool IsQueueFull { get; }
    }
}
