/*
 * Typed list of configured layers, as returned by the layer lookups.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.GIS.Data
{
    public class GisConfiguredLayersList : DataObjectList<GisConfiguredLayer>
    {
    }
}
