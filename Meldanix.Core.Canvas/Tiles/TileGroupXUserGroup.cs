using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Table mapping tile groups to user groups
    /// </summary>
    public class TileGroupXUserGroup : DataObjectContainer<tilegroupxusergroup>
    {
        /// <summary>
        /// Gets or sets the tile group id for the mapping.
        /// </summary>
        public long TileGroupId { get { return dataObject.tilegroupnum; } set { dataObject.tilegroupnum = value; } }

        /// <summary>
        /// Gets or sets the user group id for the mapping.
        /// </summary>
        public long UserGroupId { get { return dataObject.usergroupnum; } set { dataObject.usergroupnum = value; } }

        /// <summary>
        /// Gets or sets the flags for the mapping.
        /// </summary>
        public long Flags { get { return dataObject.flags; } set { dataObject.flags = value; } }

        /// <summary>
        /// Gets or sets the tile permissions for the mapping.
        /// </summary>
        public TilePermissions TilePermissions { get { return (TilePermissions)Flags; } set { Flags = (long)value; } }

        /// <summary>
        /// Mapping of a tile group to a user group. Flags holds the TilePermissions value.
        /// </summary>
        public TileGroupXUserGroup()
        {
        }

        internal TileGroupXUserGroup(string dsn, tilegroupxusergroup tgxug)
        {
            dataObject = tgxug;
        }
    }
}
