namespace Meldanix.Common.Core.Model.Tile
{
    /// <summary>
    /// The user groups of a tile group: those assigned to it, and those that may still be.
    /// </summary>
    public class TileGroupUserGroupConfiguration
    {
        public TileGroupUserGroupConfiguration()
        {
            AssignedUserGroups = new ModelListBase<UserGroupConfiguration>();
            AvailableUserGroups = new ModelListBase<UserGroupConfiguration>();
        }

        public ModelListBase<UserGroupConfiguration> AssignedUserGroups { get; private set; }

        public ModelListBase<UserGroupConfiguration> AvailableUserGroups { get; private set; }
    }
}
