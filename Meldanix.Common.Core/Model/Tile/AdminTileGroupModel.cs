namespace Meldanix.Common.Core.Model.Tile
{
    public class AdminTileGroupModel
    {
        public System.DateTime BackingElement { get; set; }
        public System.DateTime TileGroupId { get; set; }
        public object Tiles { get; set; }
        public AdminTileGroupModel()
        {
        }
        public AdminTileGroupModel(Meldanix.Types.Element arg0)
        {
        }
    }
}
