namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The kind of fax server an IFaxServer connects to.
    /// </summary>
    public enum FaxServerType
    {
        /// <summary>A RightFax server.</summary>
        FaxServer,
        /// <summary>No fax server is connected.</summary>
        Unknown
    }
}
