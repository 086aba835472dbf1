/*
 * Holds a list of SpsBlaqAction objects and converts it to and from an ElementList named after the
 * action element.
 */
using Meldanix.Data.Legacy;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsBlaqActionList : DataObjectList<SpsBlaqAction>
  {
    public SpsBlaqActionList()
      : base()
    {
    }

    public SpsBlaqActionList(ElementList list)
    {
      // A null or empty list leaves this collection empty.
      if (list != null && list.Count > 0)
      {
        foreach (Element element in list)
        {
          this.Add(new SpsBlaqAction(element));
        }
      }
    }
    public ElementList GetElementList()
    {
      // With no actions the returned list is empty but still named.
      ElementList list = new ElementList(SpsBlaqAction.ELEMENTACTION);

      if (this.Count > 0)
      {
        foreach (SpsBlaqAction action in this)
        {
          list.Add(action.GetElement());
        }
      }
      return list;
    }
  }
}
