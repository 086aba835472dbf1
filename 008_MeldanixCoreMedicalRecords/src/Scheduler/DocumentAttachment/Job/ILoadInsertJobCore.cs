namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Loads document IDs for a job and inserts its items, timing the work with the supplied timer.
    /// </summary>
    internal interface ILoadInsertJobCore
    {
        void LoadAndInsertJobItems(ILoadJobComponents components, ITimer jobTimer);
    }
}
