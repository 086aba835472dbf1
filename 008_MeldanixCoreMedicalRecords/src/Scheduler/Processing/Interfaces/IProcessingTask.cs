namespace Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces
{
    /// <summary>
    /// Processes an individual task asynchronously.
    /// </summary>
    internal interface IProcessingTask
    {
        /// <summary>
        /// Processes the task.
        /// </summary>
        /// <param name="session">The session to use while processing the task.</param>
        void Process(Session session);
    }
}
