using System;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Names a column of a business object that holds the ID of an item of another type (the item
    /// type the column is "for"), as <see cref="RepositoryItemDataObjectAttribute" /> names the
    /// columns that hold the item's own ID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RepositoryItemDataObjectForAttribute : Attribute
    {
        public RepositoryItemDataObjectForAttribute(Type dataObjectType, string columnName, RepositoryItemType itemType)
        {
            DataObjectType = dataObjectType;
            ColumnName = columnName;
            ItemType = itemType;
        }

        public Type DataObjectType { get; private set; }

        public string ColumnName { get; private set; }

        public RepositoryItemType ItemType { get; private set; }
    }
}
