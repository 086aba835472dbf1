namespace Meldanix.Common.Core.Model.Tile
{
    public class AdminTileGroupModel : ModelBase
    {
        public System.DateTime TileGroupId
        {
            get { return GetValue<System.DateTime>("TileGroupId"); }
            set { SetValue("TileGroupId", value); }
        }
        public object Tiles
        {
            get { return GetValue<object>("Tiles"); }
            set { SetValue("Tiles", value); }
        }
        public AdminTileGroupModel()
        {
        }
        public AdminTileGroupModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
