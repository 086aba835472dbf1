/*
 * Constant string keys naming the three inputs of the scan queue barcode processing script.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.BarcodeRecognition
{
    public static class ParameterNames
    {
        public static class IScanQueueBarcodeProcessingEventScript
        {
            public const string Barcode = "Barcode";
            public const string BarcodePage = "BarcodePage";
            public const string ScanQueueID = "ScanQueueID";
        }
    }
}
