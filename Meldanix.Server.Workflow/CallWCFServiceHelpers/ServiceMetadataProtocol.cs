namespace Meldanix.Server.Workflow.CallWCFServiceHelpers
{
    /// <summary>
    /// Denotes the protocol that is to be used to retrieve service metadata.
    /// </summary>
    public enum ServiceMetadataProtocol
    {
        /// <summary>
        /// Use discovery to retrieve service metadata.
        /// </summary>
        Disco,

        /// <summary>
        /// Use HTTP GET to retrieve service metadata.
        /// </summary>
        HttpGet,

        /// <summary>
        /// Use WS-MetadataExchange's mex endpoint to retrieve service metadata.
        /// </summary>
        MetadataExchange,

        /// <summary>
        /// The name the configuration report uses for MetadataExchange.
        /// </summary>
        Mex = MetadataExchange,
    }
}
