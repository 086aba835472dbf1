using System.Collections.Concurrent;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Provides a lookup into the stored procedures in the data source
    /// </summary>
    /// <remarks>
    /// This should be used when querying for a Store Procedure that may get called multiple times throughout
    /// the source code execution.  This caches the result of querying the context for the given store procedure.
    /// </remarks>
    internal class StoredProcedureCache
    {
        private ConcurrentDictionary<string, StoredProcedure> _storedProcedureCache;

        internal StoredProcedureCache()
        {
            // The default comparer is case-sensitive, so names that differ only in case are cached
            // and looked up separately.
            _storedProcedureCache = new ConcurrentDictionary<string, StoredProcedure>();
        }

        /// <summary>
        /// Retrieves the store procedure object with the given name
        /// </summary>
        /// <returns>Returns the store procedure or null if it does not exist in the data source</returns>
        internal StoredProcedure GetStoredProcedure(string name, SchemaServices schemaServices)
        {
            // A null result from the lookup is cached too, so a procedure created later stays
            // missing for the life of this cache. Under contention the factory may run more than
            // once, but only one result is kept.
            return _storedProcedureCache.GetOrAdd(name, s => schemaServices.GetStoredProcedure(s));
        }
    }
}
