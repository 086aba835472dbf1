/*
 * Typed list container for address-map objects, adding nothing to its base list.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
    public class MediaAddressMapList : DataObjectList<MediaAddressMap>
    {
        public MediaAddressMapList()
            : base()
        {
        }
    }
}
