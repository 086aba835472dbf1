namespace Meldanix.Common.DataCapture
{
    public class ERPLOBBrokerConfiguration
    {
        /// <summary>
        /// Whether AP capture asks the ERP system (through the LOB broker) for its companies and vendors.
        /// </summary>
        public bool ConnectionEnabled { get; set; }

        public LOBBrokerConnectionInfo BrokerConnectionInfo { get; set; }
    }
}
