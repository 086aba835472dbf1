using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common.Core.FullText;
using Meldanix.FullText.Models;
using FenteLor;

namespace Meldanix.FullText;

using Server = Meldanix.FullText.Models.Server;
using Index = Meldanix.FullText.Models.Index;

/// <summary>
/// Interface to abstract access of persisted full text data
/// </summary>
/// <remarks>
/// This interface contains the method signatures used to 
/// manage and store the document metadata used by the
/// Full-Text Service.
/// </remarks>
public interface IFullTextDataAccess
{
    /// <summary>
    /// Creates an index.
    /// </summary>
    /// <param name="index">Index to create</param>
    /// <returns>Whether the index was created</returns>
    bool CreateIndex(Index index);

    /// <summary>
    /// Deletes an index
    /// </summary>
    /// <param name="indexID">Index to delete</param>
    void DeleteIndex(long indexID);

    /// <summary>
    /// Deletes all new index files and marks records for deletion.
    /// </summary>
    /// <param name="indexID">Index to process deletions for.</param>
    void DeactivateIndexForDeletion(long indexID);

    /// <summary>
    /// Inserts a new full-text catalog record for the object
    /// </summary>
    /// <param name="catalog">The catalog record to insert</param>
    bool Insert(hscatalogdocs catalog);

    /// <summary>
    /// Marks a single row with the given status
    /// </summary>
    /// <param name="documentID">Document to update</param>
    /// <param name="revisionID">Revision ID of document</param>
    /// <param name="renditionID">Filetype ID of document</param>
    /// <param name="status">New status for the document</param>
    /// <returns>Number of rows affected</returns>
    long UpdateRow(long documentID, long revisionID, long renditionID, Status status);

    /// <summary>
    /// Marks all the rows of a document with the given status
    /// </summary>
    /// <param name="documentID">Document to update</param>
    /// <param name="status">New status for the documents and all children</param>
    /// <returns>Number of rows affected</returns>
    long UpdateRows(long documentID, Status status);

    /// <summary>
    /// Updates an index
    /// </summary>
    /// <param name="index">Index to update</param>
    void UpdateIndex(Index index);

    /// <summary>
    /// Removes rows from the catalogs based off of the items given
    /// </summary>
    /// <param name="index">Index to remove rows from</param>
    /// <param name="deletedItems">Items to delete</param>
    /// <returns>Number of rows affected</returns>
    long RemoveRows(Index index, IEnumerable<FtIndexDocument> deletedItems);

    /// <summary>
    /// Updates the status of reindexed workitems
    /// </summary>
    /// <param name="rows">Rows to update</param>
    /// <param name="status">New status for the rows</param>
    /// <returns>Number of rows affected</returns>
    long UpdateReindexedWorkItems(IEnumerable<FtIndexDocument> rows, Status status);

    /// <summary>
    /// Removes all the rows of an index to allow full-reindexing
    /// </summary>
    /// <param name="indexID">Index to reset</param>
    void DeleteAllDocuments(long indexID);

    /// <summary>
    /// Marks the in-progress items as having errors
    /// </summary>
    /// <param name="index">Index to mark items for</param>
    /// <param name="indexItems">Items to mark</param>
    /// <returns>Number of rows affected</returns>
    long MarkInProgressItemsWithError(Index index, IEnumerable<FtIndexDocument> indexItems);

    /// <summary>
    /// Removes the in-progress status from selected items
    /// </summary>
    /// <param name="index">Index to mark items for</param>
    /// <param name="indexItems">Items to mark</param>
    /// <returns>Number of rows affected</returns>
    long MarkNotInProgress(Index index, IEnumerable<FtIndexDocument> indexItems);

    /// <summary>
    /// Marks items as completed from a datatable of doc IDs
    /// </summary>
    /// <param name="index">Index to mark items for</param>
    /// <param name="completedItems">Rows of doc IDs to mark</param>
    /// <returns>Number of rows affected</returns>
    long MarkCompleted(Index index, DataTable completedItems);

    /// <summary>
    /// Gets a lookup of full-text rows for the document ID
    /// </summary>
    /// <param name="documentIDs">Document IDs to lookup</param>
    /// <returns>Indexable rows related to documents</returns>
    Dictionary<long, FtIndexDocumentList> GetIndexDocsFromIDs(List<long> documentIDs);

    /// <summary>
    /// Gets the full-text (object) ID of a Rendition.
    /// </summary>
    /// <param name="docId">Document ID</param>
    /// <param name="revisionID">Document Revision ID</param>
    /// <param name="filetypeID">Rendition ID</param>
    /// <returns>The full-text ID</returns>
    FtIndexDocument GetFullTextObjectID(long docId, long revisionID, long filetypeID);

    /// <summary>
    /// Gets a list of all indexes and their data
    /// </summary>
    /// <returns>All Indexes</returns>
    IndexList GetAllIndexes();

    /// <summary>
    /// Gets which index the provided doc type id is sent to for indexing.
    /// </summary>
    /// <param name="docTypeID">Doc Type ID</param>
    /// <returns>Indexing index for doc type. If the doc type is not configured for indexing, null is returned.</returns>
    Index GetIndexingIndex(long docTypeID);

    /// <summary>
    /// Gets a list of all servers
    /// </summary>
    /// <returns>All servers</returns>
    ServerList GetServers();

    /// <summary>
    /// Gets a server by server id.
    /// </summary>
    /// <param name="id">Server ID</param>
    /// <returns>Server with given ID</returns>
    Server GetServer(long id);

    /// <summary>
    /// Updates a server in the database
    /// </summary>
    /// <param name="server">Server to update</param>
    void UpdateServer(Server server);

    /// <summary>
    /// Gets items to be indexed
    /// </summary>
    /// <param name="session">Session to get items from</param>
    /// <param name="index">Index to get items for</param>
    /// <param name="isBackfile">True if the backfile, false if the active database</param>
    /// <returns>List of items to be indexed</returns>
    FtIndexDocumentList GetPendingWork(Core.Session session, Index index, bool isBackfile);

    /// <summary>
    /// Gets items marked for deletion
    /// </summary>
    /// <param name="session">Session to get items from</param>
    /// <param name="index">Full-text Index to query. <see cref="GetAllIndexes"/></param>
    /// <param name="isBackFile">True to query the back-file database, false to query the main database</param>
    /// <returns>List of documents</returns>
    IEnumerable<FtIndexDocument> GetPendingDeletes(Core.Session session, Index index, bool isBackFile);

    /// <summary>
    /// Gets items that have been marked for reindexing
    /// </summary>
    /// <param name="index">Index to get items for</param>
    /// <param name="isBackFile">True to query the back-file database, false to query the main database</param>
    /// <returns>Waiting reindexables</returns>
    IEnumerable<FtIndexDocument> GetPendingReIndexes(Index index, bool isBackFile);

    /// <summary>
    /// Gets all index IDs that have pending work
    /// </summary>
    /// <param name="isBackfile">True for the back-file, false for the main DB</param>
    /// <returns>IDs with work</returns>
    List<long> GetIndexIDsWithWork(bool isBackfile);

    /// <summary>
    /// Inserts new catalogs using the DocumentMigrationJob Table
    /// </summary>
    /// <param name="job">Job to execute</param>
    /// <returns>Insert count</returns>
    long AddDocumentsToIndex(DocumentMigrationJob job, Index index);

    /// <summary>
    /// Updates the status of the rows/children specified to the export state
    /// </summary>
    /// <param name="job">Job to execute</param>
    /// <returns>Update count</returns>
    long UpdateStatusThroughMigrationJob(DocumentMigrationJob job, Index index);

    /// <summary>
    /// Sets all error marked catalogs to retry status
    /// </summary>
    long RequeueFailedDocuments();

    /// <summary>
    /// Gets how many documents are marked as error.
    /// </summary>
    /// <returns>Number of documents that are marked as error.</returns>
    long GetFailedDocumentCount();

    /// <summary>
    /// Gets count them From hscatalogdocs table
    /// </summary>
    /// <returns>Status Counts</returns>
    StatusCounts GetStatusCounts();

    /// <summary>
    /// Sets the current server 'heartbeat' to the database
    /// </summary>
    /// <param name="server">Server to set the heartbeat for</param>
    void HeartBeat(Server server);

    /// <summary>
    /// Gets the last heartbeat timestamp from the server
    /// </summary>
    /// <param name="ftServerNum">Server ID to check</param>
    /// <returns>DateTime of the last heartbeat</returns>
    DateTime CheckForPulse(long ftServerNum);

    /// <summary>
    /// Removes catalog items that do not have a parent document row based on the revnum and applicationnum columns.
    /// </summary>
    long RemoveUnassociatedDocuments();

    /// <summary>
    /// Removes catalog items that do not have a parent document row.
    /// </summary>
    long CleanMissingDocuments();

    /// <summary>
    /// Returns a list tuples the catalog ID and the file name of all catalogs associated with out of order documents.
    /// </summary>
    List<Tuple<long, string>> GetUnassociatedCatalogs();

    /// <summary>
    /// Gets a list of document types that are partially full-text indexed in the Indexing states. These are in a state
    /// where they are not searchable unless the partial index has been built, they cannot be marked complete until the
    /// partial index is built.
    /// </summary>
    /// <returns>List of document types that are in a state that cannot be searched until a partial index is built.</returns>
    List<long> GetAllIDOLDocTypes();

    /// <summary>
    /// Gets the IDOL server location.
    /// </summary>
    /// <returns>The IDOL server ip address.</returns>
    string GetIDOLServerAddress();
}
