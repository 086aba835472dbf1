/*
 * Typed list of GeolocationWorkview rows returned by the data-access queries.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.GIS.Data
{
    public class GeolocationWorkviewList : DataObjectList<GeolocationWorkview>
    {
        public GeolocationWorkviewList()
        {
        }
    }
}
