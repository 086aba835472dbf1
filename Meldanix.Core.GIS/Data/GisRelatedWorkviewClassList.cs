/*
 * Typed list of related class links loaded for one configured layer.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.GIS.Data
{
    public class GisRelatedWorkviewClassList : DataObjectList<GisRelatedWorkviewClass>
    {
    }
}
