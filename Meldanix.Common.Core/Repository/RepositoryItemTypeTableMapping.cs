using System;
using System.Collections.Generic;
using Meldanix.Core.Configuration.ChangeTracking;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The table each repository item type's rows live in, as the configuration repository's item
    /// handlers declare it (their RepositoryItem attribute), and back from a table to its item type.
    /// </summary>
    public static class RepositoryItemTypeTableMapping
    {
        /// <summary>
        /// Tables by name (case-insensitive); where several item types share a table, the lowest
        /// item type number wins.
        /// </summary>
        private static readonly Lazy<Dictionary<string, RepositoryItemType>> _itemTypesByTable =
            new Lazy<Dictionary<string, RepositoryItemType>>(() =>
            {
                var map = new Dictionary<string, RepositoryItemType>(StringComparer.OrdinalIgnoreCase);
                var values = new SortedSet<long>();
                foreach (RepositoryItemType itemType in Enum.GetValues(typeof(RepositoryItemType)))
                {
                    values.Add((long)itemType);
                }
                foreach (long value in values)
                {
                    string table = GetTable((RepositoryItemType)value);
                    if (!string.IsNullOrEmpty(table) && !map.ContainsKey(table))
                    {
                        map.Add(table, (RepositoryItemType)value);
                    }
                }
                return map;
            });

        /// <summary>
        /// The table of the item type, or an empty string when no handler declares it.
        /// </summary>
        public static string GetTable(RepositoryItemType itemType)
        {
            return itemType.GetTable();
        }

        /// <summary>
        /// The item type whose rows live in the table, or Unknown when no handler declares one.
        /// </summary>
        public static RepositoryItemType GetRepositoryItemTypeForTable(string tableName)
        {
            RepositoryItemType itemType;
            if (!string.IsNullOrEmpty(tableName) && _itemTypesByTable.Value.TryGetValue(tableName, out itemType))
            {
                return itemType;
            }
            return RepositoryItemType.Unknown;
        }
    }
}
