/*
 * A typed list of MediaEventPoint objects, returned by the event point list lookups.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core.Security;

namespace Meldanix.Core.Media.Data
{
    public class MediaEventPointList : DataObjectList<MediaEventPoint>
    {
        public MediaEventPointList()
        {
        }
    }
}
