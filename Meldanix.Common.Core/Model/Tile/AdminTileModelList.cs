/*
 * A list of AdminTileModel items; AdminTileGroupModel.Tiles creates one on first read.
 */
namespace Meldanix.Common.Core.Model.Tile
{
    public class AdminTileModelList : ModelListBase<AdminTileModel>
    {
    }
}
