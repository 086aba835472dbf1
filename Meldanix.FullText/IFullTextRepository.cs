using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.FullText.Models;

namespace Meldanix.FullText;

using Server = Meldanix.FullText.Models.Server;

/// <summary>
/// The Full-text repository is the central manager for all server and index metadata.
/// It handles cached access, factory instantiation, and stateful actions across the
/// application.
/// </summary>
public interface IFullTextRepository
{
    /// <summary>
    /// Updates a server.
    /// </summary>
    /// <param name="server">Server to update</param>
    void UpdateServer(Server server);

    /// <summary>
    /// Gets all the servers in the system
    /// </summary>
    /// <returns>All servers</returns>
    ServerList GetServers();

    /// <summary>
    /// Gets a server with a specific ID
    /// </summary>
    /// <param name="id">Server ID to get</param>
    /// <returns>Server with the given ID</returns>
    Server GetServer(long id);

    /// <summary>
    /// Attempts to acquire the lock table lock on the provided index.
    /// </summary>
    /// <param name="session">Session to attempt to acquire the lock with.</param>
    /// <param name="index">Index to attempt to acquire the lock for.</param>
    /// <returns>True if the lock was acquired for the index, false if not.</returns>
    bool AcquireIndexLock(ISession session, Index index);

    /// <summary>
    /// Creates an index
    /// </summary>
    /// <param name="datasource">Datasource to create the index under</param>
    /// <param name="index">Index to create</param>
    /// <returns>The ID of the created index entry</returns>
    long CreateIndex(string datasource, Index index);

    /// <summary>
    /// Sets the deactivate flag on indexes so that they are deleted and removed from the index.
    /// </summary>
    /// <param name="session">Session to query the items with.</param>
    /// <param name="indexIDs">IDs of the indexes to remove.</param>
    /// <returns>Success or error message.</returns>
    string DeleteIndexes(ISession session, IEnumerable<long> indexIDs);

    /// <summary>
    /// Updates any provided indexes.
    /// </summary>
    /// <param name="session">Session to query the items with.</param>
    /// <param name="indexes">Indexes to update.</param>
    /// <returns>Success or error message.</returns>
    string UpdateIndexes(ISession session, IndexList indexes);

    /// <summary>
    /// Stops any application caching and forces a reload. Used for facade API calls.
    /// </summary>
    void InvalidateIndexCache();

    /// <summary>
    /// Stops any application caching and forces a reload. Used for facade API calls.
    /// </summary>
    void InvalidateServerCache();
    
    /// <summary>
    /// Gets indexes that can be configured by the user.
    /// </summary>
    /// <returns>Indexes</returns>
    IndexList GetConfigurableIndexes(ISession session);

    /// <summary>
    /// Gets all Indexes
    /// </summary>
    /// <returns>Indexes</returns>
    IndexList GetIndexes();

    /// <summary>
    /// Gets active indexes use by dtSearch.
    /// </summary>
    /// <returns>IndexList</returns>
    IndexList GetActiveIndexes();

    /// <summary>
    /// Gets searchable indexes for a given doc type.
    /// </summary>
    /// <param name="session">Session to perform the search with</param>
    /// <param name="docTypeID">Doc type to get indexes for</param>
    /// <returns>Indexes marked for Searching for the doc type</returns>
    IndexList GetSearchableIndexes(ISession session, long docTypeID);

    /// <summary>
    /// Gets an index.
    /// </summary>
    /// <param name="session">Session to list indexes with</param>
    /// <param name="indexID">ID of the index</param>
    /// <returns>Index with the given ID or null</returns>
    Index GetIndex(ISession session, long indexID);
    
    /// <summary>
    /// Gets which index the provided doc type id is sent to for indexing.
    /// </summary>
    /// <param name="session">Session to perform the search with</param>
    /// <param name="docTypeID">Doc Type ID</param>
    /// <returns>Indexing index for doc type. If the doc type is not configured for indexing, null is returned.</returns>
    Index GetIndexingIndex_SkipCache(ISession session, long docTypeID);
    
    /// <summary>
    /// Gets the indexes mapped to a type id
    /// </summary>
    /// <param name="session">Session to perform the search with</param>
    /// <param name="typeID">Type to get indexes for</param>
    /// <returns>List of corresponding indexes</returns>
    IndexList GetIndexesByTypeID(ISession session, long typeID);
    
    /// <summary>
    /// Gets which index the provided doc type id is sent to for indexing.
    /// </summary>
    /// <param name="session">Session to perform the search with</param>
    /// <param name="docTypeID">Doc Type ID</param>
    /// <returns>Indexing index for doc type. If the doc type is not configured for indexing, null is returned.</returns>
    Index GetIndexingIndex(ISession session, long docTypeID);
    
    /// <summary>
    /// Gets all active backfile indexes that have work items waiting to be migrated.
    /// </summary>
    /// <param name="isBackfile">Whether or not we're looking at the backfile repo</param>
    /// <returns>List of indexes with work</returns>
    List<long> GetIndexIDsWithWork(bool isBackfile);

    /// <summary>
    /// Releases the lock table lock on the provided index.
    /// </summary>
    /// <param name="session">Session that attempted to acquire the lock.</param>
    /// <param name="index">Index to attempt to release the lock for.</param>
    void ReleaseIndexLock(ISession session, Index index);

    /// <summary>
    /// Migrates documents from the main db to the index's database
    /// </summary>
    /// <param name="session">Session to query the items with</param>
    /// <param name="job">Job containing items to migrate</param>
    /// <returns>Success or error message</returns>
    string MigrateDocuments(ISession session, DocumentMigrationJob job);

    /// <summary>
    /// Sets all index items to retry (e.g. index all failed items)
    /// </summary>
    /// <param name="session">Session to query the items with</param>
    /// <returns>Success or error message</returns>
    string RequeueFailedDocuments(ISession session);

    /// <summary>
    /// Gets index process statuses
    /// </summary>
    /// <param name="session">Session to query the items with</param>
    /// <returns>Success or error message</returns>
    string GetStatuses(ISession session);

    /// <summary>
    /// Gets an AsyncList of index stats for the indexes. The AsyncList.Result is only populated once
    /// the stats are done being gathered.
    /// </summary>
    /// <param name="session">Session to query the items under.</param>
    /// <returns>AsyncList of index stat strings.</returns>
    AsyncList<IndexStats> GetIndexStats(ISession session);

    /// <summary>
    /// Gets a list of all the enterprise data types we can find across all indexes
    /// </summary>
    /// <returns>All unique enterprise document type identifiers</returns>
    List<long> GetAllIDOLDocTypes();

    /// <summary>
    /// Gets all server statuses
    /// </summary>
    /// <returns>Server statuses containing server values</returns>
    ServerStatusList GetServerStatuses();

    /// <summary>
    /// Get specific full-text service by Id
    /// </summary>
    /// <param name="id">Service Id to get status of</param>
    /// <returns>ServerStatus object containing server values</returns>
    ServerStatus GetServerStatus(long id);
}
