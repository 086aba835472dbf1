using Meldanix.Data.Legacy;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// A class that stores a collection of <see cref="TileGroupXUserGroup"/>s.
    /// </summary>
    public class TileGroupXUserGroupList : DataObjectList<TileGroupXUserGroup>
    {
        /// <summary>
        /// Finds the <see cref="TileGroupXUserGroup"/> for the specified <see cref="Meldanix.Core.Canvas.Tiles.AdminTile"/> and <see cref="Meldanix.Core.UserGroup"/>.
        /// </summary>
        /// <param name="tileGroupId">The TileGroupId of the desired <see cref="Meldanix.Core.Canvas.Tiles.AdminTile"/>.</param>
        /// <param name="userGroupId">The ID of the desired <see cref="Meldanix.Core.UserGroup"/>.</param>
        public TileGroupXUserGroup Find(long tileGroupId, long userGroupId)
        {
            TileGroupXUserGroup foundItem = null;
            for (int i = 0; i < Count; i++)
            {
                var tileGroupXUserGroup = this[i];
                if (tileGroupXUserGroup.TileGroupId == tileGroupId
                    && tileGroupXUserGroup.UserGroupId == userGroupId)
                {
                    foundItem = tileGroupXUserGroup;
                    break;
                }
            }
            return foundItem;
        }
    }
}
