/*
 * A plain list of SpsDocumentData entries with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsDocumentDataList : DataObjectList<SpsDocumentData>
  {
    public SpsDocumentDataList()
      : base()
    {
    }
  }
}
