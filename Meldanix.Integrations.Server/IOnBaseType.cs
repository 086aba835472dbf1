namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Source of the XML schema string for a response.
    /// </summary>
    public interface IOnBaseType
    {
        /// <summary>
        /// Generates the XML schema for the web service response.
        /// </summary>
        /// <returns>XML schema</returns>
        string GetMessageSchema();
    }
}
