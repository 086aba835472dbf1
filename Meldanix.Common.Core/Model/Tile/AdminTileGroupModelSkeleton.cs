namespace Meldanix.Common.Core.Model.Tile
{
    /// <summary>
    /// A tile group named by its id and title alone, without its tiles.
    /// </summary>
    public class AdminTileGroupModelSkeleton : ModelBase
    {
        public AdminTileGroupModelSkeleton(long tileGroupId, string tileGroupTitle)
        {
            TileGroupId = tileGroupId;
            TileGroupTitle = tileGroupTitle;
        }

        public long TileGroupId
        {
            get { return GetValue<long>("TileGroupId"); }
            set { SetValue("TileGroupId", value); }
        }

        public string TileGroupTitle
        {
            get { return GetValue<string>("TileGroupTitle"); }
            set { SetValue("TileGroupTitle", value); }
        }
    }
}
