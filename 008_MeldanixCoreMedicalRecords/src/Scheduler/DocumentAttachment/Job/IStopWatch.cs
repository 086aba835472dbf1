namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Adds start and stop control to a timer that otherwise only reports elapsed time.
    /// </summary>
    internal interface IStopWatch : ITimer
    {
        void Start();
        void Stop();
    }
}
