/*
 * Links one user id to one group id; when built with no arguments, both ids are -1.
 */
namespace Meldanix.Unity.Configuration
{
  public sealed class UserGroupMembership
  {
    private long _userId;
    private long _groupId;

    public UserGroupMembership() : this(-1L, -1L)
    {
    }

    public UserGroupMembership(long userId, long groupId)
    {
      _userId = userId;
      _groupId = groupId;
    }

    public long UserId
    {
      get { return _userId; }
      set { _userId = value; }
    }

    public long GroupId
    {
      get { return _groupId; }
      set { _groupId = value; }
    }
  }
}
