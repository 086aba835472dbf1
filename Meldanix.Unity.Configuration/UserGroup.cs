/*
 * A user group's id and name; ToString returns the name, so a group shows by name in lists.
 */
namespace Meldanix.Unity.Configuration
{
  public sealed class UserGroup
  {
    private long _id;
    private string _name;

    public UserGroup(long id, string name)
    {
      _id = id;
      _name = name;
    }

    public long ID
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public override string ToString()
    {
      return _name;
    }
  }
}
