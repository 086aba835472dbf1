namespace Meldanix.Unity.WorkView
{
  /// <summary>The type of connector.  Defaults to And.</summary>
  public enum Connector : long
  {
    /// <summary>Use an And connector.</summary>
    AndConnector,

    /// <summary>Use an Or connector.</summary>
    OrConnector,
  }
}
