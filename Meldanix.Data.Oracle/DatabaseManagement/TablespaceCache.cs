/*
 * Records whether each tablespace exists, so every name is looked up through OracleSchemaServices
 * at most once. Keys are uppercased, which makes lookups case-insensitive.
 */
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal sealed class TablespaceCache
    {
        private OracleSchemaServices _schemaServices;
        private Dictionary<string, bool> _existCache = new Dictionary<string, bool>();

        internal TablespaceCache(OracleSchemaServices oracleSchemaServices)
        {
            _schemaServices = oracleSchemaServices;
        }
        internal bool DoesTablespaceExist(string tablespaceName)
        {
            var key = tablespaceName.ToUpperInvariant();
            // Both true and false results are cached, so a tablespace created later stays reported
            // missing unless SetTablespaceExists records it.
            if (_existCache.TryGetValue(key, out var exists))
                return exists;
            var doesTableSpaceExist = _schemaServices.DoesTablespaceExist(key);
            _existCache.Add(key, doesTableSpaceExist);
            return doesTableSpaceExist;
        }
        internal void SetTablespaceExists(string tablespaceName)
        {
            var key = tablespaceName.ToUpperInvariant();
            // Overwrites a cached false or adds a new entry, without any database call.
            if (_existCache.TryGetValue(key, out _))
            {
                _existCache[key] = true;
            }
            else
            {
                _existCache.Add(key, true);
            }
        }
    }
}
