/*
 * Remembers, for one schema services instance, whether each tablespace exists, so repeated lookups
 * do not go back to the server. Names are upper-cased with the invariant culture before use, so
 * lookups ignore case.
 */
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal sealed class TablespaceCache
    {
        private SqlServerSchemaServices _sqlServerSchemaServices;
        private Dictionary<string, bool> _existCache = new Dictionary<string, bool>();
        internal TablespaceCache(SqlServerSchemaServices sqlServerSchemaServices)
        {
            _sqlServerSchemaServices = sqlServerSchemaServices;
        }
        internal bool DoesTablespaceExist(string tablespaceName)
        {
            string tablespaceNameKey = tablespaceName.ToUpperInvariant();
            bool exists;
            if (_existCache.TryGetValue(tablespaceNameKey, out exists))
            {
                return exists;
            }
            else
            {
                // The server lookup receives the upper-cased name rather than the caller's
                // spelling, and a false result is cached as well.
                exists = _sqlServerSchemaServices.DoesTablespaceExist(tablespaceNameKey);
                _existCache.Add(tablespaceNameKey, exists);
            }
            return exists;
        }

        /// <summary>
        /// Marks a tablespace as existing and overwrites any cached false, so later
        /// DoesTablespaceExist calls return true without a query.
        /// </summary>
        internal void SetTablespaceExists(string tablespaceName)
        {
            string tablespaceNameKey = tablespaceName.ToUpperInvariant();

            bool exists;
            if (_existCache.TryGetValue(tablespaceNameKey, out exists))
            {
                _existCache[tablespaceNameKey] = true;
            }
            else
            {
                _existCache.Add(tablespaceNameKey, true);
            }
        }
    }
}
