namespace Meldanix.Common.Core.Scanning
{
    /// <summary>
    /// A scan queue the user may scan into, with the scan format it scans with, as the scan
    /// window lists them (indexed by the queue's ID).
    /// </summary>
    public class ScanQueueXScanFormatBase : ICoreObjectIndexedById
    {
        /// <summary>
        /// The scan queue's ID.
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// The scan queue's (localized) name.
        /// </summary>
        public string Name { get; set; }

        public long ScanBarcodeID { get; set; }

        /// <summary>
        /// Whether the scan window offers the patch page operations for the queue.
        /// </summary>
        public bool ProcessPatchCode { get; set; }

        public bool NotForDirectScanning { get; set; }

        public long ScanQueueSortOrder { get; set; }

        public long ScanFormatID { get; set; }

        public string ScanFormatName { get; set; }

        /// <summary>
        /// The scan format's acquisition system (scanformat.scansystem); 0 when the queue has no
        /// scan format.
        /// </summary>
        public long AcquisitionType { get; set; }
    }
}
