namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The stored configuration of a scan queue capture LOB broker definition, read from its XML
    /// as its sibling <see cref="ERPLOBBrokerConfiguration"/> is.
    /// </summary>
    public class ScanQueueLOBBrokerConfiguration
    {
    }
}
