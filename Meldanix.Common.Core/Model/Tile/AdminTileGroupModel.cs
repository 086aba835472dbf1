namespace Meldanix.Common.Core.Model.Tile
{
    /// <summary>
    /// A tile group as the administrator sees it: its id, its title and the tiles placed in it.
    /// </summary>
    public class AdminTileGroupModel : ModelBase
    {
        public AdminTileGroupModel()
        {
        }

        public AdminTileGroupModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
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

        public bool IsReadOnly
        {
            get { return GetValue<bool>("IsReadOnly"); }
            set { SetValue("IsReadOnly", value); }
        }

        /// <summary>
        /// The tiles of the group; kept in the backing element.
        /// </summary>
        public AdminTileModelList Tiles
        {
            get
            {
                var tiles = GetValue<AdminTileModelList>("Tiles");
                if (tiles == null)
                {
                    tiles = new AdminTileModelList();
                    SetValue("Tiles", tiles);
                }
                return tiles;
            }
        }
    }
}
