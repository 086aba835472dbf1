/*
 * Turns a list of SpsLog records into an ElementList named "SpsLog", with one element per log from
 * its GetElement, in list order.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsLogList : DataObjectList<SpsLog>
  {
    public ElementList GetElementList()
    {
      ElementList elementList = new ElementList("SpsLog");
      foreach (SpsLog log in this)
      {
        elementList.Add(log.GetElement());
      }
      return elementList;
    }
  }
}
