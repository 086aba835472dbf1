namespace Meldanix.Core.XML
{
  /// <summary>
  /// Registered as the handler for the connector's config section; it turns the section node into a
  /// Configuration.
  /// </summary>
  public class ConfigurationHandler : System.Configuration.IConfigurationSectionHandler
  {
    #region constructors
    /// <summary>
    /// Creates a new instance of this class
    /// </summary>
    public ConfigurationHandler()
    {
    }
    #endregion

    /// <summary>
    /// Create a new config instance using the supplied node
    /// </summary>
    /// <param name="parent">Ignored, legacy .Net Framework feature</param>
    /// <param name="httpContext">Ignored, legacy .Net Framework feature</param>
    /// <param name="node">Xml node to read settings from</param>
    public object Create(object parent, object httpContext, System.Xml.XmlNode node)
    {
      // Any missing or empty login setting surfaces here as an exception from the Configuration
      // constructor.
      return new Configuration(node);
    }
  }
}
