using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WorkItemMeta
{
    /// <summary>
    /// Describes a table that stores information about work items.
    /// </summary>
    public class WorkItemTypeTableInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkItemTypeTableInfo"/> class.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <param name="tableAlias">The table alias.</param>
        /// <param name="itemIdColumnName">Name of the item id column.</param>
        /// <param name="itemTypeIdColumnName">Name of the item type id column.</param>
        /// <param name="itemNameColumnName">Name of the item name column.</param>
        /// <param name="itemIdIsUnique">
        /// Whether the <paramref name="itemIdColumnName"/> uniquely identifies a row in the
        /// <paramref name="tableName"/> table.
        /// </param>
        public WorkItemTypeTableInfo(
            string tableName,
            string tableAlias,
            string itemIdColumnName,
            string itemTypeIdColumnName,
            string itemNameColumnName,
            bool itemIdIsUnique)
        {
            // Every name must hold a non-whitespace value, because a blank table, alias or column
            // name could not be used to name anything in the table.
            Guard.StringIsNotNullOrWhitespace(tableName, "tableName");
            Guard.StringIsNotNullOrWhitespace(tableAlias, "tableAlias");
            Guard.StringIsNotNullOrWhitespace(itemIdColumnName, "itemIdColumnName");
            Guard.StringIsNotNullOrWhitespace(itemTypeIdColumnName, "itemTypeIdColumnName");
            Guard.StringIsNotNullOrWhitespace(itemNameColumnName, "itemNameColumnName");

            // The values are stored only after all five checks pass, so an instance never holds a
            // blank name.
            TableName = tableName;
            TableAlias = tableAlias;
            ItemIdColumnName = itemIdColumnName;
            ItemTypeIdColumnName = itemTypeIdColumnName;
            ItemNameColumnName = itemNameColumnName;
            // The uniqueness flag is not checked, since either value is valid.
            ItemIdIsUnique = itemIdIsUnique;
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public string TableName { get; }

        /// <summary>
        /// Gets the alias of the table.
        /// </summary>
        public string TableAlias { get; }

        /// <summary>
        /// Gets the name of the item id column.
        /// </summary>
        public string ItemIdColumnName { get; }

        /// <summary>
        /// Gets the name of the item type id column.
        /// </summary>
        public string ItemTypeIdColumnName { get; }

        /// <summary>
        /// Gets the name of the item name column.
        /// </summary>
        public string ItemNameColumnName { get; }

        /// <summary>
        /// Gets whether the <see cref="ItemIdColumnName"/> uniquely identifies a row in the table
        /// <see cref="TableName"/>.
        /// </summary>
        public bool ItemIdIsUnique { get; }
    }
}
