namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Builds attachment tasks for a job and queues them, measuring the time spent with the
    /// supplied timer.
    /// </summary>
    internal interface IProcessJobCore
    {
        void CreateAndQueueAttachmentTasks(IJobStatusContainer processingStatus, ITimer jobTimer);
    }
}
