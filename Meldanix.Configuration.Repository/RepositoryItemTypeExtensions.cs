using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Item IDs from an item type.
    /// </summary>
    public static class RepositoryItemTypeExtensions
    {
        /// <summary>
        /// The ID of the item of this type with the given database number.
        /// </summary>
        public static ItemID Convert(this RepositoryItemType itemType, long databaseID)
        {
            return new ItemID(itemType, databaseID);
        }
    }
}
