/*
 * A list type for ExtSystemDef items, adding no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
  public class ExtSystemDefList : DataObjectList<ExtSystemDef>
  {
  }
}
