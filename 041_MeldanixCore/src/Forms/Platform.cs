namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The source the request is coming from
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// Desktop clients e.g Web/Java
        /// </summary>
        CoreBasedClient,

        /// <summary>
        /// RESTAPI clients e.g REST RIA
        /// </summary>
        RestAPI
    }
}
