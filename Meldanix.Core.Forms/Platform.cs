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
        /// The ASP.NET web client, a core based client whose forms post back to a form action
        /// </summary>
        Asp = CoreBasedClient,

        /// <summary>
        /// RESTAPI clients e.g REST RIA
        /// </summary>
        RestAPI
    }
}
