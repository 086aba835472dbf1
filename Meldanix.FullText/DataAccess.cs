/*
 * Exposes full-text indexing storage through IFullTextDataAccess by forwarding calls to one
 * FullTextCoreDataAccess built from the data source name. Two methods do their own work before the
 * core is reached. GetStatusCounts folds per-status counts into backfile and day-forward buckets.
 * UpdateReindexedWorkItems packs documents into a keyed DataTable so they can be updated in one
 * bulk call. Every method uses the same core instance, so they all reach the same data source for
 * the object's lifetime.
 */
using Meldanix.Core;
using Meldanix.FullText.Models;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText
{
    using Server = Meldanix.FullText.Models.Server;

    /// <summary>
    /// Callers depend on the interface. This class only adapts argument and return shapes to the
    /// core object, which does the storage work.
    /// </summary>
    public class DataAccess : IFullTextDataAccess
    {
        #region Data Members

        /// <summary>
        /// The only backing store. It is created once in the constructor and never replaced, so
        /// every call goes to the data source named there.
        /// </summary>
        private readonly FullTextCoreDataAccess _dataAccess;

        #endregion Data Members

        public DataAccess(string dataSourceName)
        {
            _dataAccess = new FullTextCoreDataAccess(dataSourceName);
        }

        #region Public Methods

        public bool Insert(hscatalogdocs catalog)
        {
            return _dataAccess.Insert(catalog);
        }

        public FtIndexDocumentList GetPendingWork(Session session,
            Index index,
            bool isBackfile)
        {
            return _dataAccess.GetPendingWork(session,
                index,
                isBackfile);
        }

        public IEnumerable<FtIndexDocument> GetPendingDeletes(Session session,
            Index index,
            bool isBackFile)
        {
            return _dataAccess.GetPendingDeletes(session,
                index,
                isBackFile);
        }

        public IEnumerable<FtIndexDocument> GetPendingReIndexes(Index index,
            bool isBackFile)
        {
            return _dataAccess.GetPendingReIndexes(index,
                isBackFile);
        }

        /// <summary>
        /// Returns index IDs only, not the work items themselves. The isBackfile flag is passed
        /// through to the core unchanged.
        /// </summary>
        public List<long> GetIndexIDsWithWork(bool isBackfile)
        {
            return _dataAccess.GetIndexIDsWithWork(isBackfile);
        }

        /// <summary>
        /// Which rows change and what count comes back are decided by the core. This wrapper adds
        /// no filtering of the item list.
        /// </summary>
        public long MarkInProgressItemsWithError(Index index,
            IEnumerable<FtIndexDocument> indexItems)
        {
            return _dataAccess.MarkInProgressItemsWithError(index, indexItems);
        }

        /// <summary>
        /// Takes the same index and item list as MarkInProgressItemsWithError. Only the core
        /// routine differs, so callers pick the outcome by which method they call.
        /// </summary>
        public long MarkNotInProgress(Index index, IEnumerable<FtIndexDocument> indexItems)
        {
            return _dataAccess.MarkNotInProgress(index, indexItems);
        }

        public long MarkCompleted(Index index, DataTable completedItems)
        {
            return _dataAccess.MarkCompleted(index, completedItems);
        }

        public long AddDocumentsToIndex(DocumentMigrationJob job, Index index)
        {
            long count = 0;
            _dataAccess.MigrateDocuments(job, index);
            return count;
        }

        /// <summary>
        /// Despite its name, this forwards to the core's mass-update routine and returns whatever
        /// count that routine reports.
        /// </summary>
        public long UpdateStatusThroughMigrationJob(DocumentMigrationJob job, Index index)
        {
            return _dataAccess.ProcessMassUpdate(job, index);
        }

        public long RequeueFailedDocuments()
        {
            return _dataAccess.RequeueFailedDocuments();
        }

        public long GetFailedDocumentCount()
        {
            return _dataAccess.GetFailedCount();
        }

        public StatusCounts GetStatusCounts()
        {
            StatusCounts counts = new StatusCounts();

            // Each returned line pairs a catalog status value with a count read from the status
            // column. The loop below sorts each count into exactly one bucket, or none.
            var dataLinesList = _dataAccess.GetStatuses();
            foreach (var data in dataLinesList)
            {
                // The stored status goes through int and is reinterpreted as the Status flags
                // enum, so HasFlag can test single bits in the combined value.
                Meldanix.Common.Core.FullText.Status status = (Meldanix.Common.Core.FullText.Status)(int)data.GetDataObject<hscatalogdocs>().status;
                // Completed is matched by exact equality and counted first. The later tests use
                // HasFlag, so their order sets precedence: Failed wins over InProgress, which wins
                // over the pending group.
                long count = data.GetSqlCount(hscatalogdocs.Columns.STATUS).Value;
                // Initial checks
                if (status == Meldanix.Common.Core.FullText.Status.Completed)
                {
                    counts.CompletedCount += count;
                    continue;
                }
                // Need to know what type it is - backfile or DF
                if (status.HasFlag(Meldanix.Common.Core.FullText.Status.Failed)) // FT_STATUS_FAILED
                {
                    // Each category is split by the BackfillingFile bit. For example, a value with
                    // Failed and BackfillingFile set adds its count to BackfileFailedCount, while
                    // Failed alone adds to DayForwardFailedCount.
                    if (status.HasFlag(Meldanix.Common.Core.FullText.Status.BackfillingFile)) // FT_STATUS_BACKFILING
                        counts.BackfileFailedCount += count;
                    else
                        counts.DayForwardFailedCount += count;
                }
                else if (status.HasFlag(Meldanix.Common.Core.FullText.Status.InProgress)) // FT_STATUS_INPROGRESS
                {
                    if (status.HasFlag(Meldanix.Common.Core.FullText.Status.BackfillingFile)) // FT_STATUS_BACKFILING
                        counts.BackfileInProgressCount += count;
                    else
                        counts.DayForwardInProgressCount += count;
                }
                // Pending (Pending, Pending Delete, ReIndex)
                else if (status.HasFlag(Meldanix.Common.Core.FullText.Status.Pending) // FT_STATUS_PENDING
                      || status.HasFlag(Meldanix.Common.Core.FullText.Status.PendingDelete) // FT_STATUS_PENDING_DELETE
                      || status.HasFlag(Meldanix.Common.Core.FullText.Status.PendingReIndex) // FT_STATUS_REINDEX
                      || status.HasFlag(Meldanix.Common.Core.FullText.Status.Backfilled)) // FT_STATUS_BACKFILLED
                {
                    // Any of Pending, PendingDelete, PendingReIndex or Backfilled counts as
                    // pending, so Backfilled without BackfillingFile lands in the day-forward
                    // bucket. A value that matches none of the tested flags is not counted
                    // anywhere.
                    if (status.HasFlag(Meldanix.Common.Core.FullText.Status.BackfillingFile)) // FT_STATUS_BACKFILING
                        counts.BackfilePendingCount += count;
                    else
                        counts.DayForwardPendingCount += count;
                }
            }

            // Buckets are only ever added to, so each holds the sum over every status line that
            // fell into it.
            return counts;
        }

        public void DeleteAllDocuments(long indexID)
        {
            _dataAccess.DeleteAllDocuments(indexID);
        }

        public FtIndexDocument GetFullTextObjectID(long docId, long revisionID, long filetypeID)
        {
            return _dataAccess.GetFullTextObjectID(docId, revisionID, filetypeID);
        }

        public Dictionary<long, FtIndexDocumentList> GetIndexDocsFromIDs(List<long> documentIDs)
        {
            return _dataAccess.GetIndexDocsFromIDs(documentIDs);
        }

        public void CreateServer(Server server)
        {
            _dataAccess.Insert(server);
        }

        public bool CreateIndex(Index index)
        {
            return _dataAccess.CreateIndex(index);
        }

        public ServerList GetServers()
        {
            return _dataAccess.GetServers();
        }

        public Server GetServer(long id)
        {
            return _dataAccess.GetServer(id);
        }

        public IndexList GetAllIndexes()
        {
            return _dataAccess.GetAllIndexes();
        }

        public Index GetIndexingIndex(long docTypeID)
        {
            return _dataAccess.GetIndexForIndexing(docTypeID);
        }

        public void DeleteIndex(long indexID)
        {
            _dataAccess.DeleteIndex(indexID);
        }

        public void UpdateIndex(Index index)
        {
            _dataAccess.UpdateIndex(index);
        }

        public void UpdateServer(Server server)
        {
            _dataAccess.UpdateServer(server);
        }

        public long UpdateRow(long documentID,
            long revisionID,
            long renditionID,
            Meldanix.Common.Core.FullText.Status status)
        {
            return _dataAccess.UpdateRow(documentID,
                revisionID,
                renditionID,
                status);
        }

        public long UpdateRows(long documentID, Meldanix.Common.Core.FullText.Status status)
        {
            return _dataAccess.UpdateRows(documentID, status);
        }

        public void HeartBeat(Server server)
        {
            _dataAccess.HeartBeat(server);
        }

        public DateTime CheckForPulse(long workstationID)
        {
            return _dataAccess.CheckForPulse(workstationID);
        }

        public long RemoveRows(Index index, IEnumerable<FtIndexDocument> deletedItems)
        {
            return _dataAccess.RemoveRows(index, deletedItems);
        }

        public long UpdateReindexedWorkItems(IEnumerable<FtIndexDocument> rows,
            Meldanix.Common.Core.FullText.Status status)
        {
            // Builds a four-column table of document, revision, rendition and catalog IDs. The
            // whole set is handed to the core in one call instead of one update per row.
            DataTable indexTable = new DataTable();
            indexTable.Columns.Add("itemnum", typeof(long));
            indexTable.Columns.Add("docrevnum", typeof(long));
            indexTable.Columns.Add("filetypenum", typeof(long));
            indexTable.Columns.Add("hscatalognum", typeof(long));

            // The unique key covers document, revision and rendition only. Two input rows with the
            // same triple make System.Data throw ConstraintException even if their catalog IDs
            // differ, and then nothing reaches the core.
            indexTable.Constraints.Add(new UniqueConstraint(new DataColumn[]
                                                            {
                                                                indexTable.Columns[0],
                                                                indexTable.Columns[1],
                                                                indexTable.Columns[2]
                                                            }));
            foreach (FtIndexDocument row in rows)
            {
                DataRow newRow = indexTable.NewRow();
                newRow["itemnum"] = row.ID;
                newRow["docrevnum"] = row.RevisionID;
                newRow["filetypenum"] = row.RenditionID;
                newRow["hscatalognum"] = row.CatalogID;
                indexTable.Rows.Add(newRow);
            }

            // One status is applied to the whole table. The returned count comes straight from the
            // core.
            return _dataAccess.UpdateReindexedRows(indexTable, status);
        }
        /// <summary>
        /// Removes documents without a document number
        /// </summary>
        /// <returns>Number of rows deleted</returns>
        public long RemoveUnassociatedDocuments()
        {
            return _dataAccess.RemoveUnassociatedDocuments();
        }

        /// <summary>
        /// Deletes all the rows where the file does not exist, and that are completed
        /// </summary>
        /// <returns>Number of rows deleted</returns>
        public long CleanMissingDocuments()
        {
            return _dataAccess.CleanMissingDocs();
        }

        public List<Tuple<long, string>> GetUnassociatedCatalogs()
        {
            return _dataAccess.GetUnassociatedCatalogs();
        }

        public List<long> GetAllIDOLDocTypes()
        {
            return _dataAccess.GetAllIDOLDocTypes();
        }

        public string GetIDOLServerAddress()
        {
            return _dataAccess.GetIDOLServerAddress();
        }

        public void DeactivateIndexForDeletion(long indexID)
        {
            _dataAccess.DeactivateIndexForDeletion(indexID);
        }

        #endregion Public Methods
    }
}
