namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// A cancellable object that also receives notice of the cancel.
    /// </summary>
    internal interface ICancelTask : ICancelStatus
    {

        /// <summary>
        /// Called when cancellation is requested; after it, WasCancelled should read true.
        /// </summary>
        void OnCancel();
    }
}
