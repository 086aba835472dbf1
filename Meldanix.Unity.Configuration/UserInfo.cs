/*
 * A user's id and display name, sortable by display name.
 */
using System;

namespace Meldanix.Unity.Configuration
{
  public sealed class UserInfo : IComparable
  {
    private long _id;
    private string _displayName;

    public UserInfo(long id, string name)
    {
      _id = id;
      _displayName = name;
    }

    public override string ToString()
    {
      return _displayName;
    }

    public long ID
    {
      get { return _id; }
      set { _id = value; }
    }

    public string DisplayName
    {
      get { return _displayName; }
      set { _displayName = value; }
    }

    /// <summary>
    /// Orders by a culture-sensitive string.Compare on display names. Null or a non-UserInfo
    /// argument returns -1, which puts this user first.
    /// </summary>
    public int CompareTo(object obj)
    {
      UserInfo user = obj as UserInfo;
      if (user == null)
      {
        return -1;
      }

      return string.Compare(this.DisplayName, user.DisplayName);
    }
  }
}
