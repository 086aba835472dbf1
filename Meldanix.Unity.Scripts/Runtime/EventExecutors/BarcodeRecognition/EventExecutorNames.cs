namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.BarcodeRecognition
{
    /// <summary>
    /// Fully qualified names of the barcode recognition script executor classes.
    /// </summary>
    public static class EventExecutorNames
    {
        /// <summary>
        /// Name for <see cref="ScanQueueBarcodeProcessingEventExecutor"/>.
        /// </summary>
        public static readonly string IScanQueueBarcodeProcessingEventScript =
            typeof(ScanQueueBarcodeProcessingEventExecutor).FullName;
    }
}
