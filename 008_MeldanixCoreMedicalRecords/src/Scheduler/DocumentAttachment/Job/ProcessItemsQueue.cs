namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal static class ProcessItemsQueue
    {
        /// <summary>
        /// Smallest queue size used as the limit for queuing, expressed as a count of items.
        /// </summary>
        public const long MINIMUM_THRESHOLD = 200;
    }
}
