/*
 * Records identity columns in a case-insensitive set keyed by table, column and schema. Entries
 * come from the constructor's list, from Create (which asks a DatabasePropertiesProvider for all
 * identity columns), from table definitions and from single IdentityColumn values.
 * IsIdentityColumn answers by rebuilding the same key from a DatabaseColumn.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Keeps track of which columns are identity columns, keyed by table, column and schema.
    /// </summary>
    internal class IdentityProvider : IIdentityCache
    {
        /// <summary>
        /// Used as a set: the value is always true and only key presence matters; TryAdd leaves an
        /// existing key untouched, so duplicates are quietly ignored.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _identityCache;

        internal IdentityProvider(IEnumerable<IdentityColumn> identityColumns)
        {
            // OrdinalIgnoreCase makes lookups ignore case, so a column stored as ORDERS|ID|DBO is
            // found when asked for orders|id|dbo.
            _identityCache = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (var identityColumn in identityColumns)
            {
                _identityCache.TryAdd(getIdentityColumnCacheKey(identityColumn.TableName, identityColumn.Name, identityColumn.Schema), true);
            }
        }

        internal static IdentityProvider Create(DatabasePropertiesProvider databasePropertiesProvider)
        {
            Guard.VerifyArgumentNotNull(databasePropertiesProvider, nameof(databasePropertiesProvider), null);
            return new IdentityProvider(databasePropertiesProvider.GetAllIdentityColumns());
        }

        internal bool IsIdentityColumn(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, nameof(databaseColumn), null);
            return _identityCache.ContainsKey(getIdentityColumnCacheKey(databaseColumn.TableDefinition.TableName, databaseColumn.Name, databaseColumn.TableDefinition.SchemaName));
        }

        internal void AddIdentityColumnToCache(TableDefinition tableDefinition)
        {
            // Only columns whose definition is flagged IsIdentity are added; the table's other
            // columns are ignored.
            foreach (var columnDefinition in tableDefinition.Columns.Where(x => x.IsIdentity))
            {
                _identityCache.TryAdd(getIdentityColumnCacheKey(tableDefinition.TableName, columnDefinition.ColumnName, tableDefinition.SchemaName), true);
            }
        }

        private static string getIdentityColumnCacheKey(string tableName, string columnName, string schemaName)
        {
            // Joins table, column and schema in that order with a pipe, e.g. Orders, Id, dbo gives
            // Orders|Id|dbo.
            return tableName + "|" + columnName + "|" + schemaName;
        }

        public void AddIdentityToCache(IdentityColumn identityColumn)
        {
            Guard.VerifyArgumentNotNull(identityColumn, nameof(identityColumn), null);
            _identityCache.TryAdd(getIdentityColumnCacheKey(identityColumn.TableName, identityColumn.Name, identityColumn.Schema), true);
        }
    }
}
