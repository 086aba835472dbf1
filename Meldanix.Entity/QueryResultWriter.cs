using Meldanix.Data.Legacy;

namespace Meldanix.Entity
{
    /// <summary>
    /// Custom QueryResultWriter for Results.Write() that sets up for AppDev data functions
    /// </summary>
    public abstract class QueryResultWriter
    {
        /// <summary>
        /// Writes the display column.
        /// </summary>
        /// <param name="column">The column.</param>
        public virtual void WriteDisplayColumn(Column column) { }

        /// <summary>
        /// Writes the query class information.
        /// </summary>
        /// <param name="type">The entity type.</param>
        internal virtual void WriteQueryClassInformation(EntityType type) { }

        /// <summary>
        /// Writes the result item.
        /// </summary>
        /// <param name="result">The items.</param>
        public virtual void WriteResultItem(EntityItem result) { }
    }
}
