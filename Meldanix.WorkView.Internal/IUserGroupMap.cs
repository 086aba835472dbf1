using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// <para>Abstract model of user group to item mapping. Provides generic synchronous access to securable
  /// items the supplied user is permitted to access.</para>
  /// <para>Map locks are designed to allow concurrent Access Allowed determinations when user groups are not loaded, but
  /// will serialize responses when mapping new user groups.</para>
  /// <para>See UserGroupMap.cs source for an explanation of implementation specific semantics around ObjectID, Rights, and
  /// how group membership in multiple groups affects access allowed (answer: unions).</para>
  /// </summary>
  public interface IUserGroupMap
  {
    #region Access Allowed - Thread Safe

    /// <summary>
    /// Checks whether user can access model item with key
    /// </summary>
    bool AccessAllowedForUserAndID(IUser user, long itemID);

    /// <summary>
    /// Gets AccessRight for user and key.
    /// </summary>
    AccessRight AccessRightsForUserAndID(IUser user, long itemID);

    #endregion

    #region Thread Safe Getters

    /// <summary>
    /// Gets the object list for one group number.
    /// </summary>
    IUserGroupObjectList GetUserGroupList(long groupNum);

    /// <summary>
    /// Gets the user group IDs in the map.
    /// </summary>
    IEnumerable<long> Keys { get; }

    /// <summary>
    /// Gets the user group object lists in the map.
    /// </summary>
    IEnumerable<IUserGroupObjectList> Values { get; }

    /// <summary>
    /// Gets the object list mapped to the user group, if any.
    /// </summary>
    bool TryGetValue(long userGroupID, out IUserGroupObjectList ugoList);

    #endregion
  }
}
