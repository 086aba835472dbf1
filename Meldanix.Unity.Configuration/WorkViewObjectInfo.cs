using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
  public class WorkViewObjectInfo
  {
    private long _id;
    private string _name = string.Empty;
    /// <summary>
    /// -1 marks an unset type, outside the enum's declared values.
    /// </summary>
    private SelectedWorkViewObjectType _type = (SelectedWorkViewObjectType)(-1);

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
