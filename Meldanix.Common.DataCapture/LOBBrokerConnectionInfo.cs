namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// How a capture configuration reaches the LOB broker.
    /// </summary>
    public class LOBBrokerConnectionInfo
    {
        /// <summary>
        /// The name of the LOB broker data source the operations run against.
        /// </summary>
        public string LOBDataSource { get; set; }
    }
}
