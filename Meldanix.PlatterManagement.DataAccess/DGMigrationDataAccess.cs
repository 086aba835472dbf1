/*
 * Reads and writes the database rows behind disk group migration: migrator jobs, the files queued
 * for each job, files that failed, and the item page rows that point at stored files. Fixed
 * statements are built once as static queries, and each call fills their Value placeholders by
 * position. GetItemDataPages, GetMigrationJobs and GetFailedFiles instead assemble dynamic queries
 * from optional filters. Every method goes through the single DatabaseContext handed to the
 * constructor, including the transactions begun on it. RequeueFailedFile and
 * RemapMultipageTiffToSinglepages group several statements in one transaction and commit only
 * after every step reports affected rows.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Extensions;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common.Core;
using Select = Meldanix.Data.StaticQuery.Select;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using Where = Meldanix.Data.DynamicQuery.Where;
using Schema = FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Holds no state apart from the injected context; the query fields are static, so every
    /// instance shares them.
    /// </summary>
    public class DGMigrationDataAccess : IDGMigrationDataAccess
    {
        /// <summary>
        /// Set once in the constructor and used by every method; this class never disposes it, so
        /// its lifetime belongs to whoever passes it in.
        /// </summary>
        DatabaseContext _dbContext;

        /// <summary>
        /// Every later call depends on this context, so it must not be null.
        /// </summary>
        public DGMigrationDataAccess(DatabaseContext dbContext)
        {
            _dbContext = dbContext;
        }

        #region Queries
        // use _dbContext.Execute(queryVariableName) to run the query
        static IQuery _getAllDocumentTypesQuery = Select
            .Columns
            (
                doctype.Columns.ITEMTYPENUM,
                doctype.Columns.ITEMTYPENAME
            )
            .From<doctype>()
            .EndQuery;

        static IModifierQuery<dgmigratorjob> _activateJobQuery = Update<dgmigratorjob>.Set
            .Column(dgmigratorjob.Columns.STATUS).Equals.ConstantValue(DGMJobStatus.Queued)
            .Where
            .Column(dgmigratorjob.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// A job counts as runnable only while its status is Queued.
        /// </summary>
        static IQuery _getRunnableMigrationJobsQuery = Select
            .From<dgmigratorjob>()
            .Where
            .Column(dgmigratorjob.Columns.STATUS).Equals.ConstantValue(DGMJobStatus.Queued)
            .EndQuery;

        /// <summary>
        /// Looks up one job by its number; the number is the only placeholder.
        /// </summary>
        static IQuery _getMigrationJobQuery = Select
            .From<dgmigratorjob>()
            .Where
            .Column(dgmigratorjob.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Placeholders are bound in the order they appear: status, then last-processed value, then
        /// job number, which is the argument order UpdateMigrationJob passes.
        /// </summary>
        static IModifierQuery<dgmigratorjob> _updateMigrationJobQuery = Update<dgmigratorjob>.Set
            .Column(dgmigratorjob.Columns.STATUS).Equals.Value
            .Column(dgmigratorjob.Columns.LASTPROCESSED).Equals.Value
            .Where
            .Column(dgmigratorjob.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Keyset page: rows of one job whose queued-file number is above the last one seen, in
        /// ascending order, at most 5000 per call. GetQueuedFilesForJob feeds the previous page's
        /// last number back in as the second value.
        /// </summary>
        static IQuery _getQueuedFilesForJobQuery = Select
            .From<dgmqueuedfile>()
            .Where
            .Column(Schema.dgmqueuedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .And.Column(Schema.dgmqueuedfile.Columns.DGMQUEUEDFILENUM).GreaterThan.Value
            .And.MAXROWCOUNT(5000)
            .OrderAscendingBy.Column(dgmqueuedfile.Columns.DGMQUEUEDFILENUM)
            .EndQuery;

        /// <summary>
        /// Counts rows on the job column, and the count methods read the result back with
        /// GetSqlCount on that same column.
        /// </summary>
        static IQuery _getQueuedFilesCountForJobQuery = Select
            .Columns(dgmqueuedfile.Columns.DGMIGRATORJOBNUM.SQLCountOf())
            .From<dgmqueuedfile>()
            .Where
            .Column(dgmqueuedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// One failed row by its own number. RequeueFailedFile and GetFailedFile(long) both use it.
        /// </summary>
        static IQuery _getFailedFileByIDQuery = Select
            .From<dgmfailedfile>()
            .Where
            .Column(dgmfailedfile.Columns.DGMFAILEDFILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Every failed row of one job, used when the whole job is requeued.
        /// </summary>
        static IQuery _getAllFailedFilesForJob = Select
            .From<dgmfailedfile>()
            .Where
            .Column(dgmfailedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        static IQuery _getFailedFilesCountForJobQuery = Select
            .Columns(dgmfailedfile.Columns.DGMIGRATORJOBNUM.SQLCountOf())
            .From<dgmfailedfile>()
            .Where
            .Column(dgmfailedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        static IQuery _getQueuedFile = Select
            .From<dgmqueuedfile>()
            .Where
            .Column(dgmqueuedfile.Columns.DGMQUEUEDFILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches a queued file by its job plus its full location (disk group, logical platter,
        /// path). RequeueFailedFile uses it to find the queued row paired with a Queued failed row.
        /// </summary>
        static IQuery _getQueuedFileByJobAndLocation = Select
            .From<dgmqueuedfile>()
            .Where
            .Column(dgmqueuedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .And.Column(dgmqueuedfile.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(dgmqueuedfile.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(dgmqueuedfile.Columns.FILEPATH).Equals.Value
            .EndQuery;

        static IModifierQuery<dgmqueuedfile> _deleteQueuedFileQuery = Delete<dgmqueuedfile>.Where
            .Column(Schema.dgmqueuedfile.Columns.DGMQUEUEDFILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses the same four-part key as the failed-file queries, so a queued row can be removed
        /// using only the identity held by its failed twin.
        /// </summary>
        static IModifierQuery<dgmqueuedfile> _deleteQueuedFileByJobNumAndLocationQuery = Delete<dgmqueuedfile>.Where
            .Column(dgmqueuedfile.Columns.DGMIGRATORJOBNUM).Equals.Value.And
            .Column(dgmqueuedfile.Columns.DISKGROUPNUM).Equals.Value.And
            .Column(dgmqueuedfile.Columns.LOGICALPLATTERNUM).Equals.Value.And
            .Column(dgmqueuedfile.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every queued row of a job in one statement.
        /// </summary>
        static IModifierQuery _deleteQueuedFilesForJobNum = Delete<dgmqueuedfile>.Where
            .Column(dgmqueuedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        static IModifierQuery _deleteMigrationJobByJobNumQuery = Delete<dgmigratorjob>.Where
            .Column(dgmigratorjob.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        static IModifierQuery<dgmfailedfile> _deleteFailedFileByIDQuery = Delete<dgmfailedfile>.Where
            .Column(dgmfailedfile.Columns.DGMFAILEDFILENUM).Equals.Value
            .EndQuery;

        static IModifierQuery<dgmfailedfile> _deleteFailedFilesForJobNum = Delete<dgmfailedfile>.Where
            .Column(dgmfailedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches by job and location rather than by failed-file number, so a failed row can be
        /// cleared from a queued file that does not know that number.
        /// </summary>
        static IModifierQuery<dgmfailedfile> _deleteFailedFileQuery = Delete<dgmfailedfile>.Where
            .Column(dgmfailedfile.Columns.DGMIGRATORJOBNUM).Equals.Value.And
            .Column(dgmfailedfile.Columns.DISKGROUPNUM).Equals.Value.And
            .Column(dgmfailedfile.Columns.LOGICALPLATTERNUM).Equals.Value.And
            .Column(dgmfailedfile.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// The new count is computed by the database from the stored value, so FAILURECOUNT is
        /// never read first. The only placeholder is the queued-file number.
        /// </summary>
        static IModifierQuery<dgmqueuedfile> _incrementFailureCountQuery = Update<dgmqueuedfile>.Set
            .Column(dgmqueuedfile.Columns.FAILURECOUNT).Equals.ThisColumn.Plus.ConstantValue(1)
            .Where
            .Column(dgmqueuedfile.Columns.DGMQUEUEDFILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets the count back to zero. RequeueFailedFile treats zero affected rows here as a
        /// reason to abandon the requeue.
        /// </summary>
        static IModifierQuery<dgmqueuedfile> _resetFailureCountQuery = Update<dgmqueuedfile>.Set
            .Column(dgmqueuedfile.Columns.FAILURECOUNT).Equals.ConstantValue(0)
            .Where
            .Column(dgmqueuedfile.Columns.DGMQUEUEDFILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds the failed row for a job and location, bound in the order job, disk group,
        /// platter, path.
        /// </summary>
        static IQuery _getFailedFileQuery = Select
            .From<dgmfailedfile>()
            .Where
            .Column(dgmfailedfile.Columns.DGMIGRATORJOBNUM).Equals.Value
            .And.Column(dgmfailedfile.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(dgmfailedfile.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(dgmfailedfile.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// FAILURECOUNT rises by one on every update. Type, description and status take the three
        /// bound values in that order, followed by the failed-file number.
        /// </summary>
        static IModifierQuery<dgmfailedfile> _updateFailedFileQuery = Update<dgmfailedfile>.Set
            .Column(dgmfailedfile.Columns.FAILURECOUNT).Equals.ThisColumn.Plus.ConstantValue(1)
            .Column(dgmfailedfile.Columns.FAILURETYPE).Equals.Value
            .Column(dgmfailedfile.Columns.ERRORDESCRIPTION).Equals.Value
            .Column(dgmfailedfile.Columns.STATUS).Equals.Value
            .Where
            .Column(dgmfailedfile.Columns.DGMFAILEDFILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Only the status changes, so the row stays listed. RequeueFailedFile later handles
        /// NotQueued rows by inserting a fresh queued row.
        /// </summary>
        static IModifierQuery<dgmfailedfile> _setFailedFileNotQueuedQuery = Update<dgmfailedfile>.Set
            .Column(dgmfailedfile.Columns.STATUS).Equals.ConstantValue(DGMFailedFileStatus.NotQueued)
            .Where
            .Column(dgmfailedfile.Columns.DGMFAILEDFILENUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Every page row that points at one stored file, keyed by disk group, platter and path.
        /// </summary>
        static IQuery _getPagesReferencingFileQuery = Select
            .From<itemdatapage>()
            .Where
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes six placeholders: the new disk group, platter and path first, then the old three
        /// that find the rows. Every page that points at the old file moves at once.
        /// </summary>
        static IModifierQuery<itemdatapage> _updatePagesReferencingFileQuery = Update<itemdatapage>.Set
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .Where
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Updates only the status. Callers use the count of affected rows as their success signal.
        /// </summary>
        static IModifierQuery _updateMigrationJobStatus = Update<dgmigratorjob>.Set
            .Column(dgmigratorjob.Columns.STATUS).Equals.Value
            .Where
            .Column(dgmigratorjob.Columns.DGMIGRATORJOBNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Moves only the page whose offset equals the fourth old-location value, and resets its
        /// offset to 0, so a part stored inside a larger file becomes the start of its own file.
        /// Placeholders: the new three, then old disk group, platter, path and offset.
        /// </summary>
        static IModifierQuery<itemdatapage> _updatePagesReferencingFilePartQuery = Update<itemdatapage>.Set
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .Column(itemdatapage.Columns.OFFSET).Equals.ConstantValue(0)
            .Where
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .And.Column(itemdatapage.Columns.OFFSET).Equals.Value
            .EndQuery;

        /// <summary>
        /// Any returned row means the batch still has an entry in the parsed queue whose status is
        /// not Committed.
        /// </summary>
        static IQuery _isUncommittedParsedQueueBatchQuery = Select
            .From<parsedqueue>()
            .Where
            .Column(parsedqueue.Columns.BATCHNUM).Equals.Value
            .And.Column(parsedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .EndQuery;

        /// <summary>
        /// Same test as the parsed-queue query, but against the archived queue.
        /// </summary>
        static IQuery _isUncommittedArchivedQueueBatchQuery = Select
            .From<archivedqueue>()
            .Where
            .Column(archivedqueue.Columns.BATCHNUM).Equals.Value
            .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Committed)
            .EndQuery;

        /// <summary>
        /// Counts signature-history rows joined to every page in the file. An item with several
        /// pages there is counted once per page, which does not matter because callers only check
        /// for a value above zero.
        /// </summary>
        static IQuery _isAnyDocumentDigitallySignedQuery = Select
            .Columns(usersignhist.Columns.ITEMNUM.SQLCountOf())
            .From<usersignhist>()
            .InnerJoin<itemdatapage>()
            .On
            .Column(usersignhist.Columns.ITEMNUM).Equals.Column(itemdatapage.Columns.ITEMNUM)
            .Where
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Counts the signature-history rows of a single item.
        /// </summary>
        static IQuery _isDocumentDigitallySignedQuery = Select
            .Columns(usersignhist.Columns.ITEMNUM.SQLCountOf())
            .From<usersignhist>()
            .Where
            .Column(usersignhist.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches one page of a multipage file by its physical page number and points it at its
        /// own file. The new location and size come from placeholders, the page number is reset to
        /// 0 and the image type is set to Image.
        /// </summary>
        static IModifierQuery<itemdatapage> _updateMigratedMultipageTiffToSinglepage = Update<itemdatapage>.Set
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .Column(itemdatapage.Columns.FILESIZE).Equals.Value
            .Column(itemdatapage.Columns.PHYSICALPAGENUM).Equals.ConstantValue(0)
            .Column(itemdatapage.Columns.IMAGETYPE).Equals.ConstantValue(PageType.Image)
            .Where
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .And.Column(itemdatapage.Columns.PHYSICALPAGENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Serves only as the IN subquery of the lock purge below. Its three location placeholders
        /// are bound after the purge's user and session values.
        /// </summary>
        static IQuery _getItemNumsReferencingFileSubQuery = Select
            .Columns(itemdatapage.Columns.ITEMNUM)
            .From<itemdatapage>()
            .Where
            .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes one user and session's lock rows on items that have any page in the given file.
        /// Parameter order is user, session, then the subquery's disk group, platter and path.
        /// </summary>
        static IModifierQuery<doccheckout> _purgeOrphanedDocumentLocksForFileQuery = Delete<doccheckout>.Where
            .Column(doccheckout.Columns.USERNUM).Equals.Value.And
            .Column(doccheckout.Columns.SESSIONID).Equals.Value.And
            .Column(doccheckout.Columns.ITEMNUM).InQuery(_getItemNumsReferencingFileSubQuery)
            .EndQuery;

        static IQuery _getDiskGroup = Select
            .From<diskgroup>()
            .Where
            .Column(diskgroup.Columns.DISKGROUPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Existence probe that returns at most one page of the file whose file type is not text.
        /// </summary>
        static IQuery _getAnyNonTextPageForFile = Select
            .From<itemdatapage>()
            .Where
                .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
                .And.Column(itemdatapage.Columns.FILETYPENUM).NotEquals.ConstantValue(FileTypes.Text)
            .And.MAXROWCOUNT(1)
            .EndQuery;

        /// <summary>
        /// A page fails the multipage-TIFF test if its file type or image type differs, or if its
        /// offset is nonzero. The scope keeps those ORs inside the location match.
        /// </summary>
        static IQuery _getAnyNonMultipageTiffPageForFile = Select
            .From<itemdatapage>()
            .Where
                .Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
                .And.BeginScope
                .Column(itemdatapage.Columns.FILETYPENUM).NotEquals.ConstantValue(FileTypes.MultipageTiff)
                .Or.Column(itemdatapage.Columns.IMAGETYPE).NotEquals.ConstantValue(PageType.Multipage_TIFF)
                .Or.Column(Schema.itemdatapage.Columns.OFFSET).NotEquals.ConstantValue(0)
                .EndScope
            .And.MAXROWCOUNT(1)
            .EndQuery;

        #endregion

        #region Document Type Queries
        /// <summary>
        /// Maps each row to a model carrying only the number and name; an empty table gives an
        /// empty list.
        /// </summary>
        public List<DocumentTypeModel> GetAllDocumentTypes()
        {
            return _dbContext.Execute(_getAllDocumentTypesQuery)
                .Select(ado => ado.GetDataObject<doctype>())
                .Select(dt => new DocumentTypeModel()
                {
                    DocumentTypeNum = dt.itemtypenum,
                    DocumentTypeName = dt.itemtypename
                })
                .ToList();
        }
        #endregion

        #region DGMigratorJob Queries

        public List<DGMigratorJob> GetRunnableMigrationJobs()
        {
            // Each raw job row is wrapped in a DGMigratorJob through the ExecuteListAs extension.
            return _dbContext.ExecuteListAs<dgmigratorjob, DGMigratorJob>(_getRunnableMigrationJobsQuery);
        }

        public DGMigratorJob GetMigrationJob(long jobNum)
        {
            // Wraps the single row matching the job number through ExecuteAs.
            return _dbContext.ExecuteAs<dgmigratorjob, DGMigratorJob>(_getMigrationJobQuery, jobNum);
        }

        public void UpdateMigrationJob(DGMigratorJob job)
        {
            _dbContext.Execute(_updateMigrationJobQuery, job.Status, job.LastProcessed, job.JobNum);
        }

        /// <summary>
        /// Lazily streams every queued file of a job in pages of up to 5000, so all rows are never
        /// held at once. Each page asks for numbers above the last one yielded. For example, 12000
        /// rows come as pages of 5000, 5000 and 2000, followed by one empty page that ends the
        /// loop. Because paging is by key, rows the caller deletes while processing a page do not
        /// shift later pages.
        /// </summary>
        public IEnumerable<dgmqueuedfile> GetQueuedFilesForJob(long jobNum)
        {
            // Null before the first page; the ?? 0 below turns that into a start key beneath every
            // positive queued-file number.
            dgmqueuedfile lastFile = null;

            while (true)
            {
                var queuedFiles = _dbContext.ExecuteList<dgmqueuedfile>(_getQueuedFilesForJobQuery, jobNum, lastFile?.dgmqueuedfilenum ?? 0);
                // Only an empty page stops the loop, so even a short final page is followed by one
                // more query.
                if (!queuedFiles.Any())
                    break;

                foreach (var queuedFile in queuedFiles)
                {
                    // The last yielded row supplies the lower bound for the next page query.
                    lastFile = queuedFile;
                    yield return queuedFile;
                }
            }
        }

        public long GetQueuedFilesCountForJob(long jobNum)
        {
            // SingleOrDefault gives null when no row comes back, and ?? 0 then reports zero.
            return _dbContext.Execute(_getQueuedFilesCountForJobQuery, jobNum).SingleOrDefault()?.GetSqlCount(dgmqueuedfile.Columns.DGMIGRATORJOBNUM) ?? 0;
        }

        public long GetFailedFilesCountForJob(long jobNum)
        {
            return _dbContext.Execute(_getFailedFilesCountForJobQuery, jobNum).SingleOrDefault()?.GetSqlCount(dgmfailedfile.Columns.DGMIGRATORJOBNUM) ?? 0;
        }

        #endregion

        #region DGMQueuedFile Queries

        public DGMQueuedFile GetQueuedFile(long queuedFileNum)
        {
            // Looks up one queued file by its number and wraps the row as a DGMQueuedFile.
            return _dbContext.ExecuteAs<dgmqueuedfile, DGMQueuedFile>(_getQueuedFile, queuedFileNum);
        }

        public void DeleteQueuedFile(DGMQueuedFile queuedFile)
        {
            _dbContext.Execute(_deleteQueuedFileQuery, queuedFile.QueuedFileNum);
        }

        /// <summary>
        /// Runs two separate statements with no transaction opened here. First the queued row is
        /// deleted by the job and location taken from the failed file. Then that failed row is
        /// marked NotQueued by its own number.
        /// </summary>
        public void DeleteQueuedFileAndSetNotQueued(DGMFailedFile failedFile)
        {
            // delete the queuedFile
            _dbContext.Execute(_deleteQueuedFileByJobNumAndLocationQuery, failedFile.DGMJobNum, failedFile.DiskGroupNum, failedFile.LogicalPlatterNum, failedFile.FilePath);

            // Update the failed file status to NotQueued
            _dbContext.Execute(_setFailedFileNotQueuedQuery, failedFile.FailedFileNum);
        }

        /// <summary>
        /// This overload removes the failed row that belongs to a queued file, matched on job and
        /// location.
        /// </summary>
        public void DeleteFailedFile(DGMQueuedFile queuedFile)
        {
            _dbContext.Execute(_deleteFailedFileQuery, queuedFile.DGMJobNum, queuedFile.DiskGroupNum, queuedFile.LogicalPlatterNum, queuedFile.FilePath);
        }

        public void DeleteFailedFile(long failedFileNum)
        {
            _dbContext.Execute(_deleteFailedFileByIDQuery, failedFileNum);
        }

        public void IncrementFailureCount(DGMQueuedFile queuedFile)
        {
            _dbContext.Execute(_incrementFailureCountQuery, queuedFile.QueuedFileNum);
        }

        /// <summary>
        /// Finds the failed row paired with a queued file by job and the three location parts, so
        /// the caller does not need the failed-file number.
        /// </summary>
        public DGMFailedFile GetFailedFile(DGMQueuedFile queuedFile)
        {
            return _dbContext.ExecuteAs<dgmfailedfile, DGMFailedFile>(_getFailedFileQuery, queuedFile.DGMJobNum, queuedFile.DiskGroupNum, queuedFile.LogicalPlatterNum, queuedFile.FilePath);
        }

        public DGMFailedFile GetFailedFile(long failedFileNum)
        {
            return _dbContext.ExecuteAs<dgmfailedfile, DGMFailedFile>(_getFailedFileByIDQuery, failedFileNum);
        }

        /// <summary>
        /// Inserts the wrapped data object. Unlike InsertMigrationJob, the result of Insert is
        /// discarded.
        /// </summary>
        public void InsertFailedFile(DGMFailedFile failedFile)
        {
            _dbContext.Insert(failedFile.DataObject);
        }

        /// <summary>
        /// Values are bound in the order type, description, status, failed-file number. The query
        /// increments the failure count itself, so the object's own count is never written.
        /// </summary>
        public void UpdateFailedFile(DGMFailedFile failedFile)
        {
            _dbContext.Execute(_updateFailedFileQuery, failedFile.FailureType, failedFile.ErrorDescription, failedFile.Status, failedFile.FailedFileNum);
        }

        /// <summary>
        /// Opens a data reader over every page that points at the file and wraps it in typed,
        /// disposable results that the caller owns.
        /// </summary>
        public IDisposableResults<itemdatapage> GetPagesReferencingFile(DGMQueuedFile file)
        {
            IDisposableResults rawResults = _dbContext.ExecuteDataReader(_getPagesReferencingFileQuery, file.DiskGroupNum, file.LogicalPlatterNum, file.FilePath);
            return new DisposableResults<itemdatapage>(rawResults);
        }

        /// <summary>
        /// New location values go first and old ones last, matching the placeholder order of the
        /// update.
        /// </summary>
        public void UpdatePagesReferencingFile(DGMQueuedFile oldLocation, StorageRef newLocation)
        {
            _dbContext.Execute(_updatePagesReferencingFileQuery,
                newLocation.DiskgroupId, newLocation.LogicalPlatterId, newLocation.RelativePath,
                oldLocation.DiskGroupNum, oldLocation.LogicalPlatterNum, oldLocation.FilePath);
        }

        /// <summary>
        /// Takes the old location, including its offset, from an itemdatapage row, so only the
        /// pages of that one part move.
        /// </summary>
        public void UpdatePagesReferencingFilePart(itemdatapage oldLocation, StorageRef newLocation)
        {
            _dbContext.Execute(_updatePagesReferencingFilePartQuery,
                newLocation.DiskgroupId, newLocation.LogicalPlatterId, newLocation.RelativePath,
                oldLocation.diskgroupnum, oldLocation.logicalplatternum, oldLocation.filepath, oldLocation.offset);
        }

        #endregion

        #region Document Item Queries

        /// <summary>
        /// Batch 0 counts as committed without any query. Any other batch counts as committed only
        /// when neither the archived queue nor the parsed queue holds a row for it with a
        /// non-Committed status. The archived queue is checked first, and a hit there skips the
        /// parsed-queue query.
        /// </summary>
        public bool IsBatchCommitted(long batchNum)
        {
            if (batchNum == 0)
                return true;

            // Since we updated batch status when it's finished processing, we may try to process its files before it's truly committed.
            // We don't need to prevent archiving if the batch is in the archiving list already or if it has a status of committed.
            // Look for other statuses to determine committed state.

            if (_dbContext.Execute(_isUncommittedArchivedQueueBatchQuery, batchNum).Any())
            {
                // If any of the non committed archived queue rows exist, batch is not committed
                return false;
            }
            else if (_dbContext.Execute(_isUncommittedParsedQueueBatchQuery, batchNum).Any())
            {
                // If any of the non committed parsed queue rows exist, batch is not committed
                return false;
            }

            return true;
        }

        // Document Migrator Jobs
        public IDisposableResults<itemdatapage> GetItemDataPages(List<DiskGroupModel> diskGroups, List<DocumentTypeModel> documentTypes, List<DateRangeModel> documentDateRanges, Diskgroup destinationDiskGroup)
        {
            // Builds a DISTINCT list of (disk group, platter, path) triples for pages matching the
            // filters, so each physical file appears once however many pages reference it. All
            // three lists must be non-null; an empty list skips its filter.
            DynamicQuery dynQuery = new DynamicQuery();

            // Return just the physical file info for 'Pages'
            DynamicSelect select = DynamicSelect
                .Distinct
                .Columns
                (
                    itemdatapage.Columns.DISKGROUPNUM,
                    itemdatapage.Columns.LOGICALPLATTERNUM,
                    itemdatapage.Columns.FILEPATH
                )
                .From<itemdatapage>()
            .End;

            dynQuery.Add(select);

            // Join with ItemData if there are any file filters
            if (documentTypes.Any() || documentDateRanges.Any())
            {
                // The join to itemdata is added only when a type or date filter needs its columns.
                var join = InnerJoin.With<itemdata>().On.Column(itemdatapage.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                .End;

                dynQuery.Add(join);

                // Add the where clause
                if (documentTypes.Any())
                {
                    var whereClause = Where
                        .Column(itemdata.Columns.ITEMTYPENUM).In.Values
                    .End;

                    // Document type numbers become a single IN list.
                    whereClause.AddParameters(new InClauseList(documentTypes.Select(dt => dt.DocumentTypeNum)));

                    dynQuery.Add(whereClause);
                }

                // Add any date ranges

                if (documentDateRanges.Any())
                {
                    // The outer parentheses keep the ORed date ranges together, so they combine
                    // with the other filters as one condition.
                    dynQuery.AddWhereLeftParenthesis();

                    // for each date range, check whether the document date falls within it
                    bool firstIteration = true;
                    foreach (DateRangeModel dateRange in documentDateRanges)
                    {
                        //documentDate >= dateStart
                        var whereConstraint = Where
                            .BeginScope.Column(itemdata.Columns.ITEMDATE).GreaterThanEquals.Value
                            .End;

                        whereConstraint.AddParameters((dateRange.StartDate.Date));

                        // The first range opens the group with no connector and later ranges join
                        // with OR, giving (start1 <= date < end1) OR (start2 <= date < end2).
                        dynQuery.Add(whereConstraint, firstIteration ? Connector.BeginningOfQuery : Connector.Or);

                        firstIteration = false;

                        //documentDate < dateEnd
                        var whereConstraint2 = Where
                            .Column(itemdata.Columns.ITEMDATE).LessThan.Value
                            .EndScope
                        .End;

                        // The end bound is exclusive at midnight after the end day. An end of day
                        // D at any time becomes date < start of D+1, so all of D is included. The
                        // start bound is likewise truncated to that day's midnight.
                        whereConstraint2.AddParameters((dateRange.EndDate.AddDays(1).Date));

                        dynQuery.Add(whereConstraint2);

                    }
                    dynQuery.AddWhereRightParenthesis();

                }

            }

            // Add the Where clause for the DiskGroup numbers
            if (diskGroups.Any())
            {
                // With explicit source disk groups, pages come only from those groups, and this
                // branch does not exclude the destination.
                var whereClauseDg = Where
                    .Column(itemdatapage.Columns.DISKGROUPNUM).In.Values
                .End;

                whereClauseDg.AddParameters(new InClauseList(diskGroups.Select(dg => dg.DiskGroupNumber)));

                dynQuery.Add(whereClauseDg);
            }
            else
            {
                // Add the Where clause to filter the destination diskgroup number
                var whereClauseDg = Where
                    .Column(itemdatapage.Columns.DISKGROUPNUM).NotEquals.Value
                .End;

                // Without a source list, every disk group except the destination is a source, so
                // destinationDiskGroup must be non-null on this path.
                whereClauseDg.AddParameters(destinationDiskGroup.ID);

                dynQuery.Add(whereClauseDg);
            }


            IQuery compiled = dynQuery.Compile();

            // The reader stays open inside the returned results until the caller disposes them.
            IDisposableResults rawResults = _dbContext.ExecuteDataReader(compiled);

            return new DisposableResults<itemdatapage>(rawResults);
        }

        public bool InsertMigrationJob(DGMigratorJob job)
        {
            return _dbContext.Insert(job.DataObject);
        }

        /// <summary>
        /// The second Insert argument is true only when the queued file already carries a nonzero
        /// number.
        /// </summary>
        public bool InsertQueuedFile(DGMQueuedFile queuedFile)
        {
            return _dbContext.Insert(queuedFile.DataObject, queuedFile.QueuedFileNum != 0);
        }

        #endregion

        #region Migration Dashboard
        public IEnumerable<(DGMigratorJob, string, string)> GetMigrationJobs(long? destDiskGroupNum, DGMJobStatus? jobStatus)
        {
            // Builds the dashboard job list with each job owner's user name and real name.
            // Destination disk group and status filters are optional, and the result is capped at
            // 1001 rows.
            DynamicQuery dynQuery = new DynamicQuery();

            // Return the job info along with the user's name
            DynamicSelect select = DynamicSelect
                .Columns(dgmigratorjob.Columns.All, useraccount.Columns.USERNAME, useraccount.Columns.REALNAME)
                .From<dgmigratorjob>()
                .End;

            dynQuery.Add(select);

            // join with user table to get username and realname for the dashboard display
            var join = LeftOuterJoin.With<useraccount>().On.Column(dgmigratorjob.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
                .End;

            // A left outer join keeps jobs whose user number has no matching account row.
            dynQuery.Add(join);

            if (destDiskGroupNum.HasValue)
            {
                // Add the Where clause to filter the destination diskgroup numbers
                var whereClauseDg = Where
                    .Column(dgmigratorjob.Columns.DESTDISKGROUPNUM).Equals.Value
                .End;

                whereClauseDg.AddParameters(destDiskGroupNum.Value);

                dynQuery.Add(whereClauseDg);
            }

            if (jobStatus.HasValue)
            {
                // Add the Where clause to filter the job status
                var whereClauseStatus = Where
                    .Column(dgmigratorjob.Columns.STATUS).Equals.Value
                .End;

                // The status enum is cast to long so it binds as a numeric parameter.
                whereClauseStatus.AddParameters((long)jobStatus.Value);

                dynQuery.Add(whereClauseStatus);
            }

            // limit the amount of rows returned, to avoid memory problems
            var whereClause = Where.MAXROWCOUNT(1001)
                .End;
            dynQuery.Add(whereClause);

            IQuery compiled = dynQuery.Compile();

            // Create the migrator job
            return _dbContext.Execute(compiled)
                .Select(ado =>
                {
                    // Each row yields the job wrapper plus the two user columns. The Select
                    // projection runs as the caller enumerates.
                    var job = new DGMigratorJob(ado.GetDataObject<dgmigratorjob>());
                    var username = ado.GetDataObject<useraccount>().username;
                    var realname = ado.GetDataObject<useraccount>().realname;
                    return (job, username, realname);
                });
        }

        public bool UpdateMigrationJobStatus(long migrationJobNum, DGMJobStatus newMigrationJobStatus)
        {
            // True when at least one job row was updated; zero affected rows gives false.
            return _dbContext.Execute(_updateMigrationJobStatus, newMigrationJobStatus, migrationJobNum) > 0;
        }

        public IEnumerable<(DGMFailedFile, long)> GetFailedFiles(long? sourceDiskGroupNum, long? destDiskGroupNum, long? volumeRangeStart, long? volumeRangeEnd)
        {
            // Returns failed files with the destination disk group of their job, capped at 1001
            // rows. The inner join drops failed rows whose job row no longer exists.
            DynamicQuery dynQuery = new DynamicQuery();

            // Return just the physical file info for 'failed files' and extend their corresponding destination diskgroup number from dgm job table
            DynamicSelect select = DynamicSelect
                .Columns(dgmfailedfile.Columns.All, dgmigratorjob.Columns.DESTDISKGROUPNUM)
                .From<dgmfailedfile>()
                .End;

            dynQuery.Add(select);

            // join with dgmigratorjob table to correlate the destination diskgroupnum
            var join = InnerJoin.With<dgmigratorjob>().On.Column(dgmfailedfile.Columns.DGMIGRATORJOBNUM).Equals.Column(dgmigratorjob.Columns.DGMIGRATORJOBNUM)
                .End;

            dynQuery.Add(join);

            // Add the Where clause for the job destination DiskGroup number
            if (destDiskGroupNum.HasValue)
            {
                // Add the Where clause to filter the destination diskgroup number
                var whereClauseDg = Where
                    .Column(dgmigratorjob.Columns.DESTDISKGROUPNUM).Equals.Value
                .End;

                whereClauseDg.AddParameters(destDiskGroupNum.Value);

                dynQuery.Add(whereClauseDg);
            }

            // Add the Where clause for the failed file source diskgroup and volume range
            // we don't need more than a diskgroup to requeue and the volumerange is optional
            if (sourceDiskGroupNum.HasValue)
            {
                // Add the Where clause to filter the source diskgroup number
                var whereClauseDg = Where
                    .Column(dgmfailedfile.Columns.DISKGROUPNUM).Equals.Value
                .End;

                whereClauseDg.AddParameters(sourceDiskGroupNum.Value);

                dynQuery.Add(whereClauseDg);

                // Volume bounds apply only together with a source disk group, and both are
                // inclusive: start 3 and end 7 select logical platters 3 through 7. Either bound
                // may be omitted on its own.
                if (volumeRangeStart.HasValue)
                {
                    var whereClauseVrStart = Where
                        .Column(dgmfailedfile.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                    .End;

                    whereClauseVrStart.AddParameters(volumeRangeStart.Value);
                    dynQuery.Add(whereClauseVrStart);
                }

                if (volumeRangeEnd.HasValue)
                {
                    var whereClauseVrEnd = Where
                        .Column(dgmfailedfile.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
                    .End;

                    whereClauseVrEnd.AddParameters(volumeRangeEnd.Value);
                    dynQuery.Add(whereClauseVrEnd);
                }
            }

            // limit the amount of rows returned, to avoid memory problems
            var whereClause = Where.MAXROWCOUNT(1001)
                .End;
            dynQuery.Add(whereClause);

            IQuery compiled = dynQuery.Compile();

            // Create/return the failed file w/ the job dest diskgroup

            return _dbContext.Execute(compiled)
                .Select(ado =>
                {
                    var dgmFailedFile = new DGMFailedFile(ado.GetDataObject<dgmfailedfile>());
                    // The second tuple element comes from the joined job row, not from the failed
                    // row.
                    var jobDestDG = ado.GetDataObject<dgmigratorjob>().destdiskgroupnum;
                    return (dgmFailedFile, jobDestDG);
                });
        }

        /// <summary>
        /// Reads the failed row, then acts on its status. For Queued it finds the queued row still
        /// paired with it; for NotQueued it prepares a fresh queued row with a zero failure count;
        /// any other status returns false. The writes then share one transaction: reset or insert
        /// the queued row, delete the failed row, set the job back to Queued. A step affecting no
        /// rows returns false before Commit is reached.
        /// </summary>
        public bool RequeueFailedFile(long failedFileNum)
        {
            // get the failed file
            DGMFailedFile failedFile = _dbContext.ExecuteAs<dgmfailedfile, DGMFailedFile>(_getFailedFileByIDQuery, failedFileNum);
            // An unknown failed-file number returns false before anything is written.
            if (failedFile == null)
            {
                return false;
            }

            DGMQueuedFile outerQueuedFile = null;

            // get the queued file (if it exists)
            if (failedFile.Status == DGMFailedFileStatus.Queued)
            {
                outerQueuedFile = _dbContext.ExecuteAs<dgmqueuedfile, DGMQueuedFile>(_getQueuedFileByJobAndLocation,
                    failedFile.DGMJobNum, failedFile.DiskGroupNum, failedFile.LogicalPlatterNum, failedFile.FilePath);

                if (outerQueuedFile == null)
                {
                    // if we are here, the queued and failed records are out of sync.
                    // we'll try to recover after we exit
                    return false;
                }
            }
            else if (failedFile.Status == DGMFailedFileStatus.NotQueued)
            {
                // Copies the job and location from the failed row. QueuedFileNum is not set in
                // this initializer.
                outerQueuedFile = new DGMQueuedFile()
                {
                    DGMJobNum = failedFile.DGMJobNum,
                    DiskGroupNum = failedFile.DiskGroupNum,
                    LogicalPlatterNum = failedFile.LogicalPlatterNum,
                    FilePath = failedFile.FilePath,
                    FailureCount = 0
                };
            }
            else
            {
                // if we are here, the failed file status is invalid
                return false;
            }

            // create a database transaction. This will make sure all database changes are made in one operation
            using (var transaction = _dbContext.BeginTransaction())
            {
                // The status chosen above is tested again because the two paths write differently
                // inside the transaction.
                if (failedFile.Status == DGMFailedFileStatus.Queued)
                {
                    // reset the failed count
                    long rows = _dbContext.Execute(_resetFailureCountQuery, outerQueuedFile.QueuedFileNum);
                    if (rows == 0)
                    {
                        // no updates occurred, migration job likely in a Running state
                        return false;
                    }
                }
                else if (failedFile.Status == DGMFailedFileStatus.NotQueued)
                {
                    bool result = _dbContext.Insert(outerQueuedFile.DataObject);
                    if (!result)
                    {
                        // something went wrong inserting the queued file
                        return false;
                    }
                }

                // delete the failed file
                long rowsDeleted = _dbContext.Execute(_deleteFailedFileByIDQuery, failedFileNum);
                // Zero means the failed row was already gone, so the method returns without
                // committing.
                if (rowsDeleted == 0)
                {
                    return false;
                }

                // update the migrator job status
                long rowsUpdated = _dbContext.Execute(_updateMigrationJobStatus, DGMJobStatus.Queued, failedFile.DGMJobNum);
                if (rowsUpdated == 0)
                {
                    return false; 
                }

                // commit the transaction
                transaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// Sets the job to Queued first and returns false if no job row changed. Each failed file
        /// then gets a new queued row with a zero failure count, and its failed row is deleted only
        /// if that insert succeeded. No transaction is opened here, so when the method stops at the
        /// first failing file, files already moved stay moved and the job stays Queued.
        /// </summary>
        public bool RequeueAllFailedFilesForJob(long migrationJobNum)
        {
            // first, update the migration job
            long rowsMigratorJobupdated = _dbContext.Execute(_updateMigrationJobStatus, DGMJobStatus.Queued, migrationJobNum);
            if (rowsMigratorJobupdated <= 0)
            {
                return false;
            }

            // second, get all the failed files for this migration job
            var failedFiles = _dbContext
                .Execute(_getAllFailedFilesForJob, migrationJobNum)
                .Select(ado => ado.GetDataObject<dgmfailedfile>());

            // The Select projection is evaluated row by row as this loop walks the results.
            foreach (var failedFile in failedFiles)
            {
                // populate a new queuedfile with it's info
                var queuedFile = new dgmqueuedfile()
                {
                    dgmigratorjobnum = failedFile.dgmigratorjobnum,
                    diskgroupnum = failedFile.diskgroupnum,
                    logicalplatternum = failedFile.logicalplatternum,
                    filepath = failedFile.filepath,
                    failurecount = 0
                };

                // third, insert the queued file
                bool insert = _dbContext.Insert(queuedFile);
                // fourth, delete the failedfile
                bool delete = insert && _dbContext.Execute(_deleteFailedFileByIDQuery, failedFile.dgmfailedfilenum) > 0;

                // The && short-circuit skipped the delete when the insert failed, and either
                // failure ends the method with false.
                if (!insert || !delete)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the job row, then its queued files, then its failed files, all by job number and
        /// without checking row counts. A job with no files simply deletes zero rows in the later
        /// statements.
        /// </summary>
        public void DeleteMigrationJobAndQueuedFailedFiles(long migrationJobNum)
        {
            _dbContext.Execute(_deleteMigrationJobByJobNumQuery, migrationJobNum);
            _dbContext.Execute(_deleteQueuedFilesForJobNum, migrationJobNum);
            _dbContext.Execute(_deleteFailedFilesForJobNum, migrationJobNum);
        }

        /// <summary>
        /// Marks the job Deleted rather than removing its row, then deletes its queued and failed
        /// files. The file deletes run only when the status update touched a row; otherwise false
        /// is returned and nothing is deleted.
        /// </summary>
        public bool SetMigrationJobStatusDeletedAndDeleteQueuedFailedFiles(long migrationJobNum)
        {
            // Update the migration job
            if (_dbContext.Execute(_updateMigrationJobStatus, DGMJobStatus.Deleted, migrationJobNum) == 0)
            {
                // if we are here, no rows were updated.
                // this is likely due to the job currently running and the database row is locked
                return false;
            }
            else
            {
                // delete its queued files
                _dbContext.Execute(_deleteQueuedFilesForJobNum, migrationJobNum);
                // delete the failed files
                _dbContext.Execute(_deleteFailedFilesForJobNum, migrationJobNum);
            }

            return true;
        }

        public bool IsAnyDocumentDigitallySigned(DGMQueuedFile queuedFile)
        {
            // The count covers the signatures of every item with a page in this file; no row back
            // counts as 0.
            var result = _dbContext.Execute(_isAnyDocumentDigitallySignedQuery, queuedFile.DiskGroupNum, queuedFile.LogicalPlatterNum, queuedFile.FilePath)
                        .SingleOrDefault()?.GetSqlCount(usersignhist.Columns.ITEMNUM) ?? 0;
            // any value over 0 means there is at least one document digitally signed.
            return result > 0;
        }

        public bool IsDocumentDigitallySigned(long itemNum)
        {
            var result = _dbContext.Execute(_isDocumentDigitallySignedQuery, itemNum)
                        .SingleOrDefault()?.GetSqlCount(usersignhist.Columns.ITEMNUM) ?? 0;
            // any value over 0 means there is at least one document digitally signed.
            return result > 0;
        }

        /// <summary>
        /// Points each page of a multipage TIFF at the single-page file migrated for it, all in one
        /// transaction. migratedLocations is keyed by physical page number, so a page with
        /// physicalpagenum 2 takes migratedLocations[2] and becomes page 0 of that new file, with
        /// the new size. A missing key or an update affecting no rows rolls back the pages already
        /// done and returns false.
        /// </summary>
        public bool RemapMultipageTiffToSinglepages(IEnumerable<itemdatapage> pages, Dictionary<long, StorageRef> migratedLocations)
        {
            // create a database transaction
            using (var transaction = _dbContext.BeginTransaction())
            {
                // pages is enumerated once inside the transaction; an empty sequence commits
                // nothing and returns true.
                foreach (var page in pages)
                {
                    // find the new index of this page
                    if (!migratedLocations.TryGetValue(page.physicalpagenum, out StorageRef newStorageRef))
                    {
                        transaction.Rollback();
                        return false;
                    }

                    // do the database update
                    if (_dbContext.Execute(_updateMigratedMultipageTiffToSinglepage,
                        newStorageRef.DiskgroupId, newStorageRef.LogicalPlatterId, newStorageRef.RelativePath, newStorageRef.Length,
                        page.diskgroupnum, page.logicalplatternum, page.filepath, page.physicalpagenum) <= 0)
                    {
                        // this should not happen; if it does, we need to rollback the transaction
                        transaction.Rollback();
                        return false;
                    }
                }

                transaction.Commit();
            }
            return true;
        }
        #endregion

        #region Document Lock Queries
        /// <summary>
        /// The query binds user and session first and the file location afterwards for its
        /// subquery, so the arguments are passed in a different order from this method's
        /// parameters. Returns the number of lock rows deleted.
        /// </summary>
        public long PurgeOrphanedDocumentLocksForFile(long diskGroupNum, long logicalPlatterNum, string filePath, long userNum, long sessionID)
        {
            // purge the orphaned locks for the user on the given file
            return _dbContext.Execute(_purgeOrphanedDocumentLocksForFileQuery, userNum, sessionID, diskGroupNum, logicalPlatterNum, filePath);
        }

        /// <summary>
        /// A file with no page rows at all also yields true, because no non-text page is found.
        /// </summary>
        public bool AreAllPagesText(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            // no non-text page found means every page of the file is text
            return _dbContext.ExecuteAs<itemdatapage>(_getAnyNonTextPageForFile, diskGroupNum, logicalPlatterNum, filePath) == null;
        }

        /// <summary>
        /// Like AreAllPagesText, this is true when the probe finds no page, including when the file
        /// has no pages.
        /// </summary>
        public bool AreAllPagesMultipageTiff(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            // no non-multipage-tiff page found means every page of the file is a multipage tiff page
            return _dbContext.ExecuteAs<itemdatapage>(_getAnyNonMultipageTiffPageForFile, diskGroupNum, logicalPlatterNum, filePath) == null;
        }
        #endregion
    }
}
