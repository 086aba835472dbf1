namespace Meldanix.Common.DataCapture.Configuration
{
    /// <summary>
    /// The capture configuration of one scan queue; stored serialized in a capture configuration row linked to the queue.
    /// </summary>
    public class ICAPScanQueueConfiguration
    {
        public long ScanQueueID { get; set; }

        /// <summary>The company ID a scan or sweep into the queue starts with.</summary>
        public string DefaultCompanyID { get; set; }

        /// <summary>Whether a company ID must be chosen before a scan or sweep into the queue.</summary>
        public bool RequireCompanyIDPriorToScanSweep { get; set; }
    }
}
