/*
 * Builds an ElementList named "SpsWeb" holding one element per SpsWeb from its GetElement, in list
 * order.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsWebList : DataObjectList<SpsWeb>
  {
    public ElementList GetElementList()
    {
      ElementList webElementColl = new ElementList("SpsWeb");
      foreach (SpsWeb web in this)
      {
        webElementColl.Add(web.GetElement());
      }

      return webElementColl;
    }
  }
}
