using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.Tags
{
    /// <summary>
    /// Represents a single definition of a realtionship that this tool needs be aware of
    /// </summary>
    public class ColumnTag
    {
        /// <summary>
        /// Despite its name this holds the column itself; callers cast it to string for the column
        /// name.
        /// </summary>
        public DatabaseColumn Name { get; private set; }
        public ImportExportTag TagType { get; private set; }
        /// <summary>
        /// Stays null unless the two-argument AddAttribute was used.
        /// </summary>
        public TableTag ReferencedTable { get; private set; }
        public ColumnTag(DatabaseColumn columnName)
        {
            Name = columnName;
        }

        /// <summary>
        /// Defines a non table link relationship.
        /// </summary>
        public ColumnTag AddAttribute(ImportExportTag tag)
        {
            // Calling AddAttribute again overwrites the earlier tag and keeps any referenced table
            // already set.
            TagType = tag;
            return this;
        }

        /// <summary>
        /// Defines the primary key relationship between the two tables
        /// </summary>
        public ColumnTag AddAttribute(ImportExportTag tag, TableTag referencedTable)
        {
            ReferencedTable = referencedTable;
            TagType = tag;
            return this;
        }
    }
}
