namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
  /// <summary>
  /// Constants used in OnBase Apps.
  /// </summary>
  public class OBAConstants
  {
    /// <summary>
    /// OBAConstants ComponentType
    /// </summary>
    public const string OBAComponentType = "ComponentType";

    /// <summary>
    /// OBAConstants ComponentId
    /// </summary>
    public const string OBAComponentId = "ComponentId";

    /// <summary>
    /// OBAConstants UserGroup
    /// </summary>
    public const string OBAUserGroup = "UserGroup";

    /// <summary>
    /// OBAConstants UserGroupNum
    /// </summary>
    public const string OBAUserGroupNum = "UserGroupNum";

    /// <summary>
    /// Regex for the system name property value.
    /// </summary>
    public const string SystemNameRegex = @"^[a-zA-Z0-9\-_ ]+$";

    /// <summary>
    /// Regex for the route.
    /// </summary>
    public const string RouteRegex = @"^[a-z0-9\-_]+$";
  }
}
