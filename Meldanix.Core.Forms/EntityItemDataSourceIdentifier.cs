
namespace Meldanix.Core.Forms
{
    /// <summary>
    /// Represents an identifier for a form backed by an entity item
    /// </summary>
    public class EntityItemDataSourceIdentifier : Meldanix.Common.Forms.DataSourceIdentifier
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityItemID">The entity item ID; 0 for an item not yet stored.</param>
        /// <param name="entityTypeID">The entity type of the item.</param>
        public EntityItemDataSourceIdentifier(long entityItemID, long entityTypeID)
        {
            this.ID = entityItemID;
            this.EntityTypeID = entityTypeID;
        }

        /// <summary>
        /// The entity item ID.
        /// </summary>
        public override long ID { get; }

        /// <summary>
        /// The entity type of the item.
        /// </summary>
        public long EntityTypeID { get; }
    }
}
