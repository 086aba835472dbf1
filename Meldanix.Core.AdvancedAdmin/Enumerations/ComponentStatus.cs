namespace Meldanix.Core.AdvancedAdmin.Enumerations
{
  /// <summary>
  /// Indicates the status of a component
  /// </summary>
  public enum ComponentStatus
  {
    /// <summary>
    /// Unset or unknown
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Inactive
    /// </summary>
    Inactive = 1,

    /// <summary>
    /// Active
    /// </summary>
    Active = 2,

    /// <summary>
    /// Component should no longer be activly
    /// developed
    /// </summary>
    Deprecated = 3,

    /// <summary>
    /// Component is in development
    /// </summary>
    OnDeck = 4,

    /// <summary>
    /// Component has been uninstalled from
    /// the host and should not be activated
    /// </summary>
    Uninstalled = 5
  }
}
