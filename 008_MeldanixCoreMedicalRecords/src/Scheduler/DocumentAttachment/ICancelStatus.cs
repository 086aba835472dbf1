namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     An interface which describes an object which can be cancelled
    /// </summary>
    internal interface ICancelStatus
    {

        /// <summary>
        /// Polled by long-running work so it can stop between items.
        /// </summary>
        bool WasCancelled { get; }
    }
}
