namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Unknown is the default value, so a state that was never set differs from every real outcome.
    /// </summary>
    internal enum QueueState
    {
        Unknown,
        CanContinueQueuing,
        QueueFull,
        Finished
    }
}
