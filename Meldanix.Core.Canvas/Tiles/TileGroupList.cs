using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>Administrative tiles for canvas</summary>
    public class TileGroupList : DataObjectList<TileGroup>
    {
        /// <summary>
        /// Gets the element list.
        /// </summary>
        /// <returns>ElementList with elements consisting of TileGroupId and TileGroupTitle</returns>
        public ElementList ToElementList()
        {
            // An empty list still yields a named, empty ElementList.
            ElementList result = new ElementList("TileGroupList");
            foreach (TileGroup tileGroup in this)
            {
                result.Add(tileGroup.ToElement());
            }
            return result;
        }
    }
}
