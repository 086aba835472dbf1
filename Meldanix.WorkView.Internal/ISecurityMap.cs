namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a mapping of UserGroup objects.
  /// </summary>
  public interface ISecurityMap
  {
    /// <summary>
    /// Returns the user group map for one object type.
    /// </summary>
    IUserGroupMap GetUserGroupMapByObjectType(ObjectType objType);
  }
}
