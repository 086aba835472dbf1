using Meldanix.Common.Core.Repository;
using System;

namespace Meldanix.Core.Configuration.Repository {
    /// <summary>
    /// Attribute object used to denote that a particular class is a ServerRepository item type
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    internal class RepositoryItemAttribute : System.Attribute {
        /// <summary>
        /// Gets the list of Data Objects associated to this attribute.
        /// </summary>
        public Type DataObjectType { get; private set; }
        /// <summary>
        /// Gets the groups that this item belongs to.
        /// </summary>
        public RepositoryItemTypeGroup[] ItemGroups { get; private set; }
        /// <summary>
        /// Gets the repository item type.
        /// </summary>
        public RepositoryItemType ItemType { get; private set; }
        /// <summary>
        /// Gets the ID column name.
        /// </summary>
        public string IDColumnName { get; private set; }
        /// <summary>
        /// Gets the name column name.
        /// </summary>
        public string NameColumnName { get; private set; }

        /// <summary>
        /// Attribute object used to denote that a particular class is a ServerRepository item type
        /// </summary>
        /// <param name="itemGroups">The list of groups a repository item type belongs to.</param>
        /// <param name="itemType">The repository item type.</param>
        /// <param name="dataObjectType">The dataobject used to identify the data object type</param>
        /// <param name="idColumnName">The name of the column holding the ID for the given item type.</param>
        /// <param name="nameColumnName">The name of the column holding the name for the given item type.</param>
        public RepositoryItemAttribute(RepositoryItemTypeGroup[] itemGroups, RepositoryItemType itemType, System.Type dataObjectType, string idColumnName, string nameColumnName) {
            // The array is stored as given, not copied, so every item type sharing this attribute
            // sees the same groups; a caller passing null leaves ItemGroups null.
            this.ItemGroups = itemGroups;
            this.ItemType = itemType;
            this.DataObjectType = dataObjectType;
            // Empty here means the item type has no ID column; helpers that match columns by this
            // name then find nothing and throw or yield no column.
            this.IDColumnName = idColumnName;
            // Empty here means the item type has no name column, so the unique-name checks on
            // RepositoryItemBase cannot be used for it.
            this.NameColumnName = nameColumnName;
        }

        /// <summary>
        /// Attribute object used to denote that a particular class is a ServerRepository item type
        /// </summary>
        /// <param name="itemGroup">The list of groups a repository item type belongs to.</param>
        /// <param name="itemType">The repository item type.</param>
        /// <param name="dataObjectType">The dataobject used to identify the data object type</param>
        /// <param name="idColumnName">The name of the column holding the ID for the given item type.</param>
        /// <param name="nameColumnName">The name of the column holding the name for the given item type.</param>
        public RepositoryItemAttribute(RepositoryItemTypeGroup itemGroup, RepositoryItemType itemType, System.Type dataObjectType, string idColumnName, string nameColumnName)
            : this(new [] { itemGroup }, itemType, dataObjectType, idColumnName, nameColumnName) {

        }

        /// <summary>
        /// Attribute object used to denote that a particular class is a ServerRepository item type
        /// </summary>
        /// <param name="itemGroup">The list of groups a repository item type belongs to.</param>
        /// <param name="itemType">The repository item type.</param>
        /// <param name="dataObjectType">The dataobject used to identify the data object type</param>
        /// <param name="idColumnName">The name of the column holding the ID for the given item type.</param>
        public RepositoryItemAttribute(RepositoryItemTypeGroup itemGroup, RepositoryItemType itemType, System.Type dataObjectType, string idColumnName)
            : this(itemGroup, itemType, dataObjectType, idColumnName, string.Empty) {
        }

        /// <summary>
        /// Attribute object used to denote that a particular class is a ServerRepository item type,
        /// in the form that names the ID and name columns first.
        /// </summary>
        /// <param name="idColumnName">The name of the column holding the ID for the given item type.</param>
        /// <param name="nameColumnName">The name of the column holding the name for the given item type.</param>
        /// <param name="itemGroup">The list of groups a repository item type belongs to.</param>
        /// <param name="itemType">The repository item type.</param>
        /// <param name="dataObjectType">The dataobject used to identify the data object type</param>
        public RepositoryItemAttribute(string idColumnName, string nameColumnName, RepositoryItemTypeGroup itemGroup, RepositoryItemType itemType, System.Type dataObjectType)
            : this(itemGroup, itemType, dataObjectType, idColumnName, nameColumnName) {
        }

        /// <summary>
        /// Attribute object used to denote that a particular class is a ServerRepository item type
        /// </summary>
        /// <param name="itemGroup">The list of groups a repository item type belongs to.</param>
        /// <param name="itemType">The repository item type.</param>
        /// <param name="dataObjectType">The dataobject used to identify the data object type</param>
        public RepositoryItemAttribute(RepositoryItemTypeGroup itemGroup, RepositoryItemType itemType, System.Type dataObjectType)
            : this(itemGroup, itemType, dataObjectType, string.Empty, string.Empty) {
        }
    }
}
