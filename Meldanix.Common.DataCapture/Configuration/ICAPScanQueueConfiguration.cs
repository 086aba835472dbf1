namespace Meldanix.Common.DataCapture.Configuration
{
    /// <summary>
    /// The capture configuration of one scan queue; stored serialized in a capture configuration row linked to the queue.
    /// </summary>
    public class ICAPScanQueueConfiguration
    {
        public long ScanQueueID { get; set; }
    }
}
