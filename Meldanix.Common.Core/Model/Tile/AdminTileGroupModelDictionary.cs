using System.Collections.Generic;

namespace Meldanix.Common.Core.Model.Tile
{
    /// <summary>
    /// Tile group models by tile group id.
    /// </summary>
    public class AdminTileGroupModelDictionary : Dictionary<long, AdminTileGroupModel>
    {
    }
}
