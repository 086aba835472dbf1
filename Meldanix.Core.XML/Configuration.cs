namespace Meldanix.Core.XML
{
  /// <summary>
  /// This class reads configuration settings for XML Document Connector service.
  /// </summary>
  public class Configuration
  {
    #region Properties

    /// <summary>
    /// This property holds the name of the data source
    /// </summary>
    public string DataSourceName
    {
      get { return _datasource; }
    }

    /// <summary>
    /// Login
    /// </summary>
    public string Login
    {
      get { return _login; }
    }

    /// <summary>
    /// Password
    /// </summary>
    public string Password
    {
      get { return _password; }
    }

    /// <summary>
    /// Static reference to this class.
    /// </summary>
    public static Configuration Settings
    {
      // Each read parses the section through ConfigurationHandler; an absent section gives null
      // and a failed cast throws.
      get { return (Configuration)System.Configuration.ConfigurationManager.GetSection("Meldanix.XMLServices.DocumentConnector"); }
    }

    /// <summary>
    /// The minimum pool size for connections
    /// </summary>
    public int MinPoolSize
    {
      get { return _minPoolSize; }
    }

    /// <summary>
    /// Maximum pool size
    /// </summary>
    public int MaxPoolSize
    {
      get { return _maxPoolSize; }
    }

    #endregion

    #region data members

    private string _datasource;

    private string _login;

    private string _password;

    private int _minPoolSize;

    /// <summary>
    /// The maximum defaults to 5 and the minimum to 0 when the pool element or its attributes are
    /// absent.
    /// </summary>
    private int _maxPoolSize = 5;

    #endregion
    #region constructors

    /// <summary>
    /// Constructs a new instance of the Configuration object.
    /// </summary>
    /// <param name="logsNode">A reference to the node that holds
    /// the connector configuration.</param>
    public Configuration(System.Xml.XmlNode logsNode)
    {

      // The value is read from the name attribute of each child element; a missing element makes
      // node null, so the attribute check throws NullReferenceException rather than the argument
      // exception.
      System.Xml.XmlNode node = logsNode.SelectSingleNode("loginId");
      if (node.Attributes["name"] == null || node.Attributes["name"].Value.Length == 0)
        throw new System.ArgumentNullException(
          "The attribute \'loginID\' must exist and cannot be empty.");
      else
        _login = node.Attributes["name"].Value.ToString();

      node = logsNode.SelectSingleNode("loginPassword");
      if (node.Attributes["name"] == null || node.Attributes["name"].Value.Length == 0)
        throw new System.ArgumentNullException(
          "The attribute \'loginPassword\' must exist and cannot be empty.");
      else
        _password = node.Attributes["name"].Value.ToString();

      node = logsNode.SelectSingleNode("loginDatasource");
      if (node.Attributes["name"] == null || node.Attributes["name"].Value.Length == 0)
        throw new System.ArgumentNullException(
          "The attribute \'loginDatasource\' must exist and cannot be empty.");
      else
        _datasource = node.Attributes["name"].Value.ToString();

      // The pool element is optional, unlike the three login elements above.
      node = logsNode.SelectSingleNode("pool");
      if (node != null)
      {
        // Convert.ToInt32 throws FormatException on a non-numeric value; min and max are not
        // checked against each other.
        if (node.Attributes["min"] != null)
          _minPoolSize = System.Convert.ToInt32(node.Attributes["min"].Value);

        if (node.Attributes["max"] != null)
          _maxPoolSize = System.Convert.ToInt32(node.Attributes["max"].Value);
      }
    }
    #endregion
  }
}
