using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Model.Tile
{
    /// <summary>
    /// A tile that an administrator placed in a tile group.
    /// </summary>
    public class AdminTileModel : TileModel
    {
        public AdminTileModel()
        {
        }

        public AdminTileModel(Element backingElement)
            : base(backingElement)
        {
        }

        public long TileGroupId
        {
            get { return GetValue<long>("TileGroupId"); }
            set { SetValue("TileGroupId", value); }
        }

        /// <summary>
        /// Marks the model as unchanged before its tile is copied (the tile group module). The
        /// model keeps its values in its backing element and no change state, so nothing is reset.
        /// </summary>
        public void Clean()
        {
        }

        /// <summary>
        /// The tile model's values, as the tile of the given group; the two share one backing
        /// element.
        /// </summary>
        public static AdminTileModel FromTileModel(long tileGroupId, TileModel tileModel)
        {
            var adminTileModel = new AdminTileModel(tileModel.BackingElement);
            adminTileModel.TileGroupId = tileGroupId;
            return adminTileModel;
        }
    }
}
