/*
 * A plain list of SpsCtHash entries with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsCtHashList : DataObjectList<SpsCtHash>
  {
    public SpsCtHashList() { }
  }
}
