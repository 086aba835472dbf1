namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Exposes elapsed time only, so callers that just record duration cannot start or stop it.
    /// </summary>
    internal interface ITimer
    {
        long ElapsedMilliseconds { get; }
    }
}
