namespace Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces
{
    /// <summary>
    /// A queued task together with the call that marks it done.
    /// </summary>
    internal interface IProcessingQueueItem
    {
        IProcessingTask ProcessingTask { get; }

        void FinishProcessing();
    }
}
