/*
 * Holds an id, name and type that are set once by the internal constructor; only the id and name
 * can be read from outside.
 */
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
  public class WorkViewObjectInfo
  {
    private long _id;
    private string _name = string.Empty;
    /// <summary>
    /// None (-1) marks an unset type.
    /// </summary>
    private SelectedWorkViewObjectType _type = SelectedWorkViewObjectType.None;

    /// <summary>
    /// No checks run here, so a null name replaces the empty-string default.
    /// </summary>
    internal WorkViewObjectInfo(long id, string name, SelectedWorkViewObjectType type)
    {
      _id = id;
      _name = name;
      _type = type;
    }

    public long ID { get { return _id; } }
    public string Name { get { return _name; } }
  }
}
