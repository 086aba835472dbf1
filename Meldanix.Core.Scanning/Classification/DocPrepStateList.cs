/*
 * Typed list of DocPrepState objects built on DataObjectList.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Scanning.Classification
{
  public class DocPrepStateList: DataObjectList<DocPrepState>
  {
    public DocPrepStateList()
    {
    }
  }
}
