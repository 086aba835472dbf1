/*
 * Stores and reads the database state of disk-group analysis work: queued and running jobs, the
 * date-range chunks a job is split into, files found bad, repair history, finished-job history,
 * and rules tied to disk groups. Most public methods pair with one static parameterized query at
 * the bottom of the class and pass their values to the shared DatabaseContext in the order the
 * query's value placeholders appear. A job is moved through processing statuses by the update
 * methods. Its chunks are inserted, completed and summed. TransitionJobToHistory then deletes the
 * chunks and the job and writes a history row in one transaction. The four listing screens each
 * build the same filter body twice, once for up to 1000 rows and once for a total count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Exceptions;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Extensions;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using Meldanix.Types;
using Connector = Meldanix.Data.Connector;
using Select = Meldanix.Data.StaticQuery.Select;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using Where = Meldanix.Data.DynamicQuery.Where;
namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Holds no instance state beyond the context, and every public method goes through it, so two
    /// instances wrapping the same context behave the same.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class S3AnalysisDataAccess : IS3AnalysisDataAccess
    {
        /// <summary>
        /// Every query, insert, clock read and transaction in the class goes through this context.
        /// </summary>
        private DatabaseContext _dbContext;
        public S3AnalysisDataAccess(DatabaseContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Returns at most 1000 active jobs, newest job number first, plus the full count of
        /// matching rows so a screen can show "1000 of N". A diskGroupNum of 0 or less, an Unknown
        /// status or BelviZaEmptyTime for the date each turn that filter off.
        /// </summary>
        public (ElementList table, long totalRows) GetAllActiveJobs(long diskGroupNum,
            S3AnalysisJobProcessingStatus status, DateTime dateAnalyzed)
        {
            // Rows are collected as the BackingElement of a model object, and the row query runs
            // before the count query.
            ElementList table = new ElementList();
            var baseQuery = ConstructAllActiveJobsColumnsQuery(diskGroupNum, status, dateAnalyzed);
            // The result is materialized before mapping, so the reader is consumed once and the
            // later count query runs on its own.
            var jobsList = _dbContext.Execute(baseQuery.Compile()).ToList();
            // Each joined row yields both a job object and a disk group object. The disk group
            // object only has its name filled, because that is the only diskgroup column selected.
            // Status and analysis type are cast from their stored numbers to the enums.
            table.AddRange(jobsList
                .Select(ado =>
                    (job: ado.GetDataObject<s3dgajob>(null),
                        diskGroup: ado.GetDataObject<diskgroup>(null)))
                .Select(data => new S3AnalysisJobModel
                {
                    AnalysisType = (S3AnalysisType)data.job.analysistype,
                    StartCriteria = data.job.startcriteria,
                    EndCriteria = data.job.endcriteria,
                    JobNumber = data.job.s3dgajobnum,
                    JobStarted = data.job.jobstarted,
                    LastActivity = data.job.lastactivity,
                    Status = (S3AnalysisJobProcessingStatus)data.job.processingstatus,
                    DiskGroupName = data.diskGroup.diskgroupname,
                    DiskGroupNumber = data.job.diskgroupnum
                }.BackingElement));

            // The count uses the same filters but has no row cap or order, so totalRows can exceed
            // the table size. For example, 1500 matching jobs give 1000 table rows and totalRows
            // 1500.
            var baseCountQuery = ConstructAllActiveJobsCountQuery(diskGroupNum, status, dateAnalyzed);
            // A COUNT query with no grouping returns exactly one row, so First() has a row to
            // read. GetValueOrDefault turns a null count into 0.
            long totalRows = _dbContext.Execute(baseCountQuery.Compile()).First()
                .GetSqlCount(s3dgajob.Columns.S3DGAJOBNUM).GetValueOrDefault();

            return (table, totalRows);
        }

        private DynamicQuery ConstructAllActiveJobsColumnsQuery(long diskGroupNum,
            S3AnalysisJobProcessingStatus status, DateTime dateAnalyzed)
        {
            var query = ConstructAllActiveJobsQueryBody(diskGroupNum, status, dateAnalyzed);
            // Selects every job column plus only the disk group name from the joined table.
            var jobsColumns = DynamicSelect.Columns(s3dgajob.Columns.All, diskgroup.Columns.DISKGROUPNAME).From<s3dgajob>().End;
            query.Add(jobsColumns);
            // The 1000-row cap and the descending job-number order apply only to the row query,
            // not to the count.
            query.Add(Where.MAXROWCOUNT(1000).End);
            query.Add(Order.DescendingBy.Column(s3dgajob.Columns.S3DGAJOBNUM).End);

            return query;
        }

        private DynamicQuery ConstructAllActiveJobsCountQuery(long diskGroupNum,
            S3AnalysisJobProcessingStatus status, DateTime dateAnalyzed)
        {
            var query = ConstructAllActiveJobsQueryBody(diskGroupNum, status, dateAnalyzed);

            // Only the count of job numbers is selected, and it is read back by the same column in
            // GetAllActiveJobs.
            var jobsColumns = DynamicSelect.Columns(
                    FunctionExtensions.SQLCountOf(s3dgajob.Columns.S3DGAJOBNUM))
                .From<s3dgajob>().End;
            query.Add(jobsColumns);

            return query;
        }

        private DynamicQuery ConstructAllActiveJobsQueryBody(long diskGroupNum, S3AnalysisJobProcessingStatus status,
            DateTime dateAnalyzed)
        {
            // A new DynamicQuery is created on each call, so the row query and the count query
            // never share clause objects.
            var query = new DynamicQuery();
            // The inner join drops any job whose disk group row is missing, in both the rows and
            // the count.
            query.Add(InnerJoin.With<diskgroup>().On.Column(s3dgajob.Columns.DISKGROUPNUM).Equals
                .Column(diskgroup.Columns.DISKGROUPNUM).End);
            if (diskGroupNum > 0)
            {
                var diskGroupWhere = Where.Column(s3dgajob.Columns.DISKGROUPNUM).Equals.Value.End;
                // The value is bound as a parameter rather than written into the SQL text.
                diskGroupWhere.AddParameters(diskGroupNum);
                query.Add(diskGroupWhere, Connector.And);
            }

            if (status != S3AnalysisJobProcessingStatus.Unknown)
            {
                var statusWhere = Where.Column(s3dgajob.Columns.PROCESSINGSTATUS).Equals.Value.End;
                statusWhere.AddParameters(status);
                query.Add(statusWhere, Connector.And);
            }

            // Keeps jobs whose start-to-end criteria range contains the date. For a job spanning
            // 08:00 to 12:00, a date of 10:00 matches (08:00 <= 10:00 and 12:00 >= 10:00), while
            // 13:00 fails the end test.
            if (dateAnalyzed != BelviZaEmptyTime.Value)
            {
                var minDateWhere = Where.Column(s3dgajob.Columns.STARTCRITERIA).LessThanEquals.Value.End;
                minDateWhere.AddParameters(dateAnalyzed);
                query.Add(minDateWhere, Connector.And);

                var maxDateWhere = Where.Column(s3dgajob.Columns.ENDCRITERIA).GreaterThanEquals.Value.End;
                maxDateWhere.AddParameters(dateAnalyzed);
                query.Add(maxDateWhere, Connector.And);
            }

            return query;
        }

        /// <summary>
        /// Returns jobs whose processing status is Queued, using the single-placeholder status
        /// query.
        /// </summary>
        public List<S3AnalysisJob> GetAllJobsNeedingPreparation()
        {
            return _dbContext.ExecuteListAs<s3dgajob, S3AnalysisJob>(_getJobsByProcessingStatus,
                S3AnalysisJobProcessingStatus.Queued);
        }

        /// <summary>
        /// Uses the two-placeholder query, so jobs in either Prepared or InProgress status are
        /// returned together.
        /// </summary>
        public List<S3AnalysisJob> GetAllJobsNeedingProcessing()
        {
            return _dbContext.ExecuteListAs<s3dgajob, S3AnalysisJob>(_getJobsByProcessingStatus2,
                S3AnalysisJobProcessingStatus.Prepared, S3AnalysisJobProcessingStatus.InProgress);
        }

        /// <summary>
        /// Done is also set by cancellation and by UpdateJobCompletion, so this list contains both
        /// cancelled and completed jobs.
        /// </summary>
        public List<S3AnalysisJob> GetAllJobsNeedingCleanup()
        {
            return _dbContext.ExecuteListAs<s3dgajob, S3AnalysisJob>(_getJobsByProcessingStatus,
                S3AnalysisJobProcessingStatus.Done);
        }

        public void UpdateProcessingStatus(long jobNum, S3AnalysisJobProcessingStatus newStatus)
        {
            // The argument order, status then job number, matches the SET placeholder followed by
            // the WHERE placeholder.
            _dbContext.Execute(_updateJobProcessingStatus, newStatus, jobNum);
        }

        public void UpdateJobCompletion(long jobNum, S3AnalysisJobCompletionStatus status)
        {
            // Also forces processing status to Done. A job whose completion is already Cancelled
            // is left untouched, so a cancel is not overwritten by a later completion.
            _dbContext.Execute(_updateJobCompletion, status, jobNum);
        }

        public bool CancelJobs(IEnumerable<long> jobNums)
        {
            // One list object is both bound to the IN clause and counted, so the comparison uses
            // the same set of numbers.
            var jobNumList = new InClauseList(jobNums);
            // Returns true only when the number of updated rows equals the number of listed jobs.
            // Jobs marked Running are skipped by the query, so listing 3 jobs where one is Running
            // updates 2 and returns false, even though those 2 stay cancelled.
            return _dbContext.Execute(_cancelJobs, jobNumList) == jobNumList.Count<object>();
        }

        public void RequeueJobs(IEnumerable<long> jobNums)
        {
            var jobNumList = new InClauseList(jobNums);
            // Reads from job history, not active jobs, so only job numbers that already have a
            // history row produce a requeued job. Other numbers are ignored.
            var histories = _dbContext.ExecuteListAs<s3dgajobhist, S3AnalysisJobHistory>(_getJobsHistoriesByJobNums, jobNumList);
            // Each history row becomes a new Queued job with Unknown completion. Only disk group,
            // criteria range, analysis type and flags are copied; timestamps and counters start
            // empty.
            _dbContext.BulkInsert(histories.Select(hist => new S3AnalysisJob
            {
                DiskGroupNum = hist.DiskGroupNum,
                StartCriteria = hist.StartCriteria,
                EndCriteria = hist.EndCriteria,
                AnalysisType = hist.AnalysisType,
                AnalysisFlags = hist.AnalysisFlags,
                ProcessingStatus = S3AnalysisJobProcessingStatus.Queued,
                CompletionStatus = S3AnalysisJobCompletionStatus.Unknown
            }.DataObject), false);
        }

        public void UpdateJobHeartbeat(long jobNum)
        {
            // The timestamp comes from the database's clock converted to UTC, so heartbeats
            // written by different callers are compared on one time base.
            DateTime now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            _dbContext.Execute(_updateJobHeartbeat, now, jobNum);
        }

        public void UpdateJobStatusAndHeartbeat(long jobNum)
        {
            DateTime now = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            // The same instant is passed twice because the query sets both LASTACTIVITY and
            // JOBSTARTED before the job-number placeholder. Each call also sets the status to
            // InProgress and resets the start time.
            _dbContext.Execute(_updateJobStatusAndHeartbeat, now, now, jobNum);
        }

        public void UpdateJobLastError(long jobNum, string error)
        {
            _dbContext.Execute(_updateJobLastError, error, jobNum);
        }

        public void QueueS3AnalysisJob(S3AnalysisJob job)
        {
            // Passes false as the second Insert argument.
            // QueueS3AnalysisJobWithPreassignedMaxNumKey differs from this method only by passing
            // true.
            _dbContext.Insert(job.DataObject, false);
        }

        public void QueueS3AnalysisJobWithPreassignedMaxNumKey(S3AnalysisJob job)
        {
            _dbContext.Insert(job.DataObject, true);
        }

        public S3AnalysisJobHistory GetHistoryEntryForJobNum(long jobNum)
        {
            // Returns the whole history row for the job number, or null when ExecuteAs finds none.
            return _dbContext.ExecuteAs<s3dgajobhist, S3AnalysisJobHistory>(_getBadFileCountForS3AnalysisJobQuery, jobNum);
        }

        public S3AnalysisJob GetS3AnalysisJobByJobNum(long jobNum)
        {
            // Same query shape as RefreshJob: a single job looked up by its number.
            return _dbContext.ExecuteAs<s3dgajob, S3AnalysisJob>(_getS3AnalysisJobByIdQuery, jobNum);
        }

        public S3AnalysisJob RefreshJob(S3AnalysisJob job)
        {
            // Returns a freshly read object and leaves the passed job unchanged. The result is
            // null if the row has since been deleted, for example by TransitionJobToHistory.
            return _dbContext.ExecuteAs<s3dgajob, S3AnalysisJob>(_getJob, job.JobNum);
        }

        public List<S3AnalysisJob> GetActiveJobsForDiskGroup(long diskGroupNum)
        {
            // Returns every job row for the disk group, whatever its processing status.
            return _dbContext.ExecuteListAs<s3dgajob, S3AnalysisJob>(_getJobsForDiskGroup, diskGroupNum);
        }

        public S3AnalysisJobChunk Refresh(S3AnalysisJobChunk chunk)
        {
            // Like RefreshJob, reads the chunk again by its number into a new object.
            return _dbContext.ExecuteAs<s3dgachunk, S3AnalysisJobChunk>(_getChunk, chunk.ChunkNum);
        }

        public void InsertChunk(S3AnalysisJobChunk chunk)
        {
            _dbContext.Insert(chunk.DataObject, false);
        }

        public DateTime? GetLastChunkEnd(long jobNum)
        {
            // The query orders the job's chunks by end criteria, latest first, so the chunk read
            // here is the latest-ending one. The null-conditional gives null when the job has no
            // chunk yet.
            return _dbContext.ExecuteAs<s3dgachunk>(_getLastChunk, jobNum)?.endcriteria;
        }

        public FileObject2 GetFirstFileFromDateTimeOnward(DateTime dateTime, long diskGroupNum)
        {
            // Returns the earliest-stored file at or after dateTime in the disk group. The
            // arguments follow the query's placeholder order: date first, then disk group.
            return _dbContext.ExecuteAs<fileobject, FileObject2>(_getFirstFileForChunk, dateTime, diskGroupNum);
        }

        public List<S3AnalysisJobChunk> GetIncompleteChunksForJob(long jobNum)
        {
            // Only Incomplete chunks are returned, earliest start criteria first.
            return _dbContext.ExecuteListAs<s3dgachunk, S3AnalysisJobChunk>(_getIncompleteChunksForJob, jobNum);
        }

        public void UpdateChunkStatus(long chunkNum, S3AnalysisChunkStatus status)
        {
            _dbContext.Execute(_updateChunkStatus, status, chunkNum);
        }

        public void CompleteChunk(long chunkNum, long filesProcessed, long badFilesFound, long kbytesDownloaded,
            long missingChecksums)
        {
            // Marks the chunk Completed and stores its four counters. The chunk number is passed
            // last to fill the WHERE placeholder.
            _dbContext.Execute(_updateChunkForCompletion, filesProcessed, badFilesFound, kbytesDownloaded,
                missingChecksums, chunkNum);
        }

        public JobTotals GetJobTotalsFromChunks(long jobNum)
        {
            // A SUM query with no grouping returns one row, so First() always has a row to read.
            var totals = _dbContext.Execute(_getJobTotalsFromChunks, jobNum).First();
            // Convert.ToInt64 converts whatever numeric type each SUM column carries into long.
            return new JobTotals
            {
                FilesProcessed = Convert.ToInt64(totals.GetSqlSum(s3dgachunk.Columns.FILESPROCESSED).Value),
                BadFilesFound = Convert.ToInt64(totals.GetSqlSum(s3dgachunk.Columns.BADFILESFOUND).Value),
                KBytesDownloaded = Convert.ToInt64(totals.GetSqlSum(s3dgachunk.Columns.KBYTESDOWNLOADED).Value),
                MissingChecksums = Convert.ToInt64(totals.GetSqlSum(s3dgachunk.Columns.MISSINGCHECKSUMS).Value)
            };
        }

        public DateTime? GetLastDatestoredForChunk(long diskGroupNum, DateTime chunkStart, int chunkSize)
        {
            // The inner query takes the first chunkSize stored-dates strictly after chunkStart in
            // the disk group, in ascending order. The outer query, over that set aliased fo, keeps
            // only the largest one. With chunkSize 3 and files at 10:00, 10:05, 10:07 and 10:09
            // after the start, the inner set is 10:00, 10:05 and 10:07, and the result is 10:07.
            // With fewer files than chunkSize, the result is the last file's date.
            IQuery query = Select.Columns(DatabaseColumn.Create("fo", fileobject.Columns.DATESTORED))
                .From(Select.Columns(fileobject.Columns.DATESTORED)
                    .From<fileobject>()
                    .Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
                    .And.Column(fileobject.Columns.DATESTORED).GreaterThan.Value
                    .And.MAXROWCOUNT(chunkSize)
                    .OrderAscendingBy.Column(fileobject.Columns.DATESTORED)
                    .EndQuery, "fo")
                .Where.MAXROWCOUNT(1)
                .OrderDescendingBy.Column(DatabaseColumn.Create("fo", fileobject.Columns.DATESTORED))
                .EndQuery;
            // Values bind in placeholder order: disk group for the inner WHERE, then chunkStart
            // for the greater-than test.
            DataTable table = _dbContext.ExecuteDataTable(query, diskGroupNum, chunkStart);
            // An empty table means no file is stored after chunkStart in this disk group.
            if (table.Rows.Count <= 0)
            {
                return null;
            }

            // The outer query selects a single column, so cell [0][0] is that stored date.
            return Convert.ToDateTime(table.Rows[0][0]);
        }

        public List<S3AnalysisChunkStatus> GetChunksStatusesForJob(long jobNum)
        {
            // Reads whole chunk rows but returns only their statuses, in no set order.
            return _dbContext.ExecuteListAs<s3dgachunk, S3AnalysisJobChunk>(_getChunksForJob, jobNum)
                .Select(x => x.ChunkStatus)
                .ToList();
        }

        public List<FileObject2> GetFilesInChunk(long diskGroupNum, DateTime chunkStartIncl, DateTime chunkEndExcl)
        {
            // The range is half-open: a file stored exactly at chunkEndExcl belongs to the next
            // chunk. Results come back in stored-date order.
            return _dbContext.ExecuteListAs<fileobject, FileObject2>(_getFilesInRange, diskGroupNum, chunkStartIncl,
                chunkEndExcl);
        }

        public void InsertOrUpdateBadFile(long jobNum, long fileNum, S3BadFileType errorType, string error)
        {
            // DateFound uses the database clock in UTC, and the same value is reused by the update
            // if the insert fails.
            var badFile = new S3AnalysisBadFile
            {
                FileNum = fileNum,
                JobNum = jobNum,
                DateFound = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime,
                ErrorType = errorType,
                LastError = error
            };
            // Inserts first and falls back to an update only on a duplicate-key error, so each
            // file has at most one bad-file row. Any other database error propagates.
            try
            {
                _dbContext.Insert(badFile.DataObject, false);
            }
            catch (DatabaseException ex) when (ex.ContainsNativeErrorCode(DatabaseExceptionCode.DuplicateKey))
            {
                // Overwrites the existing row for fileNum with the new job, date, type and
                // message. The arguments follow the SET placeholder order, then the WHERE file
                // number.
                _dbContext.Execute(_updateBadFile, jobNum, badFile.DateFound, errorType, error, fileNum);
            }
        }

        public void RemoveBadFile(long fileNum)
        {
            // Deletes by file number alone, so the row is removed whichever job found it.
            _dbContext.Execute(_deleteBadFile, fileNum);
        }

        /// <summary>
        /// Both values are null when the disk group has no files. Files stamped with
        /// BelviZaEmptyTime are left out so they do not become the minimum.
        /// </summary>
        public (DateTime? minDate, DateTime? maxDate) GetMinAndMaxDateStoredByDiskGroup(long diskgroupnum)
        {
            // The query filters to one disk group and groups by it, so it returns zero or one row.
            // FirstOrDefault gives null on zero rows, and both dates then come out null.
            var result = _dbContext.Execute(_getMinAndMaxDateStoredByDiskGroup, diskgroupnum).FirstOrDefault();
            DateTime? minDate = result?.GetSqlMinColumn<DateTimeColumn>(fileobject.Columns.DATESTORED)?.Value;
            DateTime? maxDate = result?.GetSqlMaxColumn<DateTimeColumn>(fileobject.Columns.DATESTORED)?.Value;
            return (minDate, maxDate);
        }

        public bool HasFilesOnDay(long diskGroupNum, DateTime day)
        {
            // Rebuilds the day from its year, month and day only, dropping the time. A day value
            // of 14:30 becomes the range from that midnight to the next midnight.
            var dayStart = new DateTime(day.Year, day.Month, day.Day, 0, 0, 0, 0);
            var dayEnd = dayStart.AddDays(1);
            // The query is capped at one row, so this is an existence test: any file stored in the
            // half-open day range returns true.
            return _dbContext.ExecuteAs<fileobject>(_getFileFromDay, diskGroupNum, dayStart, dayEnd) != null;
        }

        /// <summary>
        /// Same paging pattern as GetAllActiveJobs: at most 1000 rows, most recently found first,
        /// plus the full count. An Unknown errorType or BelviZaEmptyTime on either date disables
        /// that filter.
        /// </summary>
        public (ElementList table, long totalRows) GetFilesToRepair(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            // Follows the same rows-then-count steps as GetAllActiveJobs, over bad-file rows.
            ElementList table = new ElementList();
            var baseQuery = ConstructFilesToRepairColumnsQuery(diskGroupNum, errorType, fromDate, toDate);
            var filesList = _dbContext.Execute(baseQuery.Compile()).ToList();
            // Each row carries the bad-file, file and disk group objects. Path, size and stored
            // date come from the file row; error details and date found come from the bad-file
            // row.
            table.AddRange(filesList
                .Select(ado =>
                    (badFile: ado.GetDataObject<s3dgabadfile>(null),
                        file: ado.GetDataObject<fileobject>(null),
                        diskGroup: ado.GetDataObject<diskgroup>(null)))
                .Select(data => new S3AnalysisBadFileModel
                {
                    DateStored = data.file.datestored,
                    ErrorInfo = data.badFile.lasterror,
                    ErrorType = (S3BadFileType)data.badFile.errortype,
                    FileNumber = data.badFile.filenum,
                    FilePath = data.file.filepath,
                    FileSize = data.file.filesize,
                    ProblemDate = data.badFile.datefound,
                    DiskGroupName = data.diskGroup.diskgroupname,
                    DiskGroupNumber = data.file.diskgroupnum
                }.BackingElement));

            // The count uses the same joins and filters without the 1000-row cap.
            var baseCountQuery = ConstructFilesToRepairCountQuery(diskGroupNum, errorType, fromDate, toDate);
            long totalRows = _dbContext.Execute(baseCountQuery.Compile()).First()
                .GetSqlCount(s3dgabadfile.Columns.FILENUM).GetValueOrDefault();

            return (table, totalRows);
        }

        private DynamicQuery ConstructFilesToRepairColumnsQuery(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            var query = ConstructFilesToRepairQueryBody(diskGroupNum, errorType, fromDate, toDate);
            // All file columns are selected because the model reads the file's path, size and
            // stored date.
            var columns = DynamicSelect.Columns(s3dgabadfile.Columns.All, fileobject.Columns.All,
                diskgroup.Columns.DISKGROUPNAME).From<s3dgabadfile>().End;
            query.Add(columns);
            query.Add(Where.MAXROWCOUNT(1000).End);
            // The most recently found problems come first.
            query.Add(Order.DescendingBy.Column(s3dgabadfile.Columns.DATEFOUND).End);

            return query;
        }

        private DynamicQuery ConstructFilesToRepairCountQuery(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            var query = ConstructFilesToRepairQueryBody(diskGroupNum, errorType, fromDate, toDate);

            var columns = DynamicSelect.Columns(
                    FunctionExtensions.SQLCountOf(s3dgabadfile.Columns.FILENUM))
                .From<s3dgabadfile>().End;
            query.Add(columns);

            return query;
        }

        private DynamicQuery ConstructFilesToRepairQueryBody(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            var query = new DynamicQuery();
            // Joins bad file to file by file number, then file to disk group. The disk group
            // filter below therefore tests the file's disk group.
            query.Add(InnerJoin.With<fileobject>().On.Column(s3dgabadfile.Columns.FILENUM).Equals
                .Column(fileobject.Columns.FILENUM).End);
            query.Add(InnerJoin.With<diskgroup>().On.Column(fileobject.Columns.DISKGROUPNUM).Equals
                .Column(diskgroup.Columns.DISKGROUPNUM).End);
            if (diskGroupNum > 0)
            {
                var diskGroupWhere = Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value.End;
                diskGroupWhere.AddParameters(diskGroupNum);
                query.Add(diskGroupWhere, Connector.And);
            }

            if (errorType != S3BadFileType.Unknown)
            {
                var errorTypeWhere = Where.Column(s3dgabadfile.Columns.ERRORTYPE).Equals.Value.End;
                errorTypeWhere.AddParameters(errorType);
                query.Add(errorTypeWhere, Connector.And);
            }

            if (fromDate != BelviZaEmptyTime.Value)
            {
                var fromDateWhere = Where.Column(s3dgabadfile.Columns.DATEFOUND).GreaterThanEquals.Value.End;
                // Uses the start of fromDate's day, so any time of day on fromDate is widened to
                // midnight and included.
                fromDateWhere.AddParameters(fromDate.Date);
                query.Add(fromDateWhere, Connector.And);
            }

            if (toDate != BelviZaEmptyTime.Value)
            {
                var toDateWhere = Where.Column(s3dgabadfile.Columns.DATEFOUND).LessThan.Value.End;
                // Compares against the next midnight with a strict less-than, so the whole of
                // toDate's day is included. A toDate of 15:00 becomes the test < the following day
                // at 00:00.
                toDateWhere.AddParameters(toDate.Date.AddDays(1));
                query.Add(toDateWhere, Connector.And);
            }

            return query;
        }

        public (ElementList table, long totalRows) GetFilesRepaired(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate, Func<long, string> repairUserNameCallback)
        {
            // Follows the same rows-then-count steps, over repair history rows.
            ElementList table = new ElementList();
            var baseQuery = ConstructFilesRepairedColumnsQuery(diskGroupNum, errorType, fromDate, toDate);
            var repairsList = _dbContext.Execute(baseQuery.Compile()).ToList();
            // repairUserNameCallback is invoked once per returned row, up to 1000 times, while the
            // rows are mapped. It turns each stored user number into a display name.
            table.AddRange(repairsList
                .Select(ado =>
                    (repair: ado.GetDataObject<s3dgarepairhist>(null),
                        file: ado.GetDataObject<fileobject>(null),
                        diskGroup: ado.GetDataObject<diskgroup>(null)))
                .Select(data => new S3AnalysisRepairHistoryModel
                {
                    ErrorType = (S3BadFileType)data.repair.errortype,
                    FileNumber = data.repair.filenum,
                    ProblemDate = data.repair.datefound,
                    DiskGroupName = data.diskGroup.diskgroupname,
                    DiskGroupNumber = data.file.diskgroupnum,
                    RepairDate = data.repair.daterepaired,
                    RepairUserName = repairUserNameCallback(data.repair.usernum),
                    RepairUserNum = data.repair.usernum
                }.BackingElement));

            var baseCountQuery = ConstructFilesRepairedCountQuery(diskGroupNum, errorType, fromDate, toDate);
            long totalRows = _dbContext.Execute(baseCountQuery.Compile()).First()
                .GetSqlCount(s3dgarepairhist.Columns.FILENUM).GetValueOrDefault();

            return (table, totalRows);
        }

        private DynamicQuery ConstructFilesRepairedColumnsQuery(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            var query = ConstructFilesRepairedQueryBody(diskGroupNum, errorType, fromDate, toDate);
            // From the file table, only DISKGROUPNUM is selected, which is the one file field the
            // model reads.
            var columns = DynamicSelect.Columns(s3dgarepairhist.Columns.All, fileobject.Columns.DISKGROUPNUM,
                diskgroup.Columns.DISKGROUPNAME).From<s3dgarepairhist>().End;
            query.Add(columns);
            query.Add(Where.MAXROWCOUNT(1000).End);
            // The most recent repairs come first.
            query.Add(Order.DescendingBy.Column(s3dgarepairhist.Columns.DATEREPAIRED).End);

            return query;
        }

        private DynamicQuery ConstructFilesRepairedCountQuery(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            var query = ConstructFilesRepairedQueryBody(diskGroupNum, errorType, fromDate, toDate);

            var columns = DynamicSelect.Columns(
                    FunctionExtensions.SQLCountOf(s3dgarepairhist.Columns.FILENUM))
                .From<s3dgarepairhist>().End;
            query.Add(columns);

            return query;
        }

        private DynamicQuery ConstructFilesRepairedQueryBody(long diskGroupNum, S3BadFileType errorType,
            DateTime fromDate, DateTime toDate)
        {
            var query = new DynamicQuery();
            // Same join chain as the files-to-repair body, starting from the repair history table.
            query.Add(InnerJoin.With<fileobject>().On.Column(s3dgarepairhist.Columns.FILENUM).Equals
                .Column(fileobject.Columns.FILENUM).End);
            query.Add(InnerJoin.With<diskgroup>().On.Column(fileobject.Columns.DISKGROUPNUM).Equals
                .Column(diskgroup.Columns.DISKGROUPNUM).End);
            if (diskGroupNum > 0)
            {
                var diskGroupWhere = Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value.End;
                diskGroupWhere.AddParameters(diskGroupNum);
                query.Add(diskGroupWhere, Connector.And);
            }

            if (errorType != S3BadFileType.Unknown)
            {
                var errorTypeWhere = Where.Column(s3dgarepairhist.Columns.ERRORTYPE).Equals.Value.End;
                errorTypeWhere.AddParameters(errorType);
                query.Add(errorTypeWhere, Connector.And);
            }

            if (fromDate != BelviZaEmptyTime.Value)
            {
                // The date filters here test the repair date, not the date the problem was found.
                // They use the same midnight-to-next-midnight widening as the files-to-repair
                // filters.
                var fromDateWhere = Where.Column(s3dgarepairhist.Columns.DATEREPAIRED).GreaterThanEquals.Value.End;
                fromDateWhere.AddParameters(fromDate.Date);
                query.Add(fromDateWhere, Connector.And);
            }

            if (toDate != BelviZaEmptyTime.Value)
            {
                var toDateWhere = Where.Column(s3dgarepairhist.Columns.DATEREPAIRED).LessThan.Value.End;
                toDateWhere.AddParameters(toDate.Date.AddDays(1));
                query.Add(toDateWhere, Connector.And);
            }

            return query;
        }

        public List<long> GetItemnumsForFile(long fileNum)
        {
            // The query is DISTINCT on item number, so an item with several pages on the same file
            // appears once.
            return _dbContext.Execute(_getDocumentsFromFile, fileNum)
                .Select(ado => ado.GetDataObject<itemdatapage>(null).itemnum)
                .ToList();
        }

        public void MarkBadS3FileRepaired(long fileNum, long userNum)
        {
            // The read, delete and history insert are grouped in one transaction that is committed
            // only at the end.
            using (DatabaseTransaction transaction = _dbContext.BeginTransaction())
            {
                var badFile = _dbContext.ExecuteAs<s3dgabadfile, S3AnalysisBadFile>(_getBadFileById, fileNum);
                if (badFile == null)
                {
                    // Throwing here leaves the using block before Commit, so neither the delete
                    // nor the insert is reached.
                    throw new ArgumentException(string.Format("Bad file record for file {0} not found.", fileNum));
                }

                // Goes through the same delete query that RemoveBadFile exposes publicly.
                RemoveBadFile(fileNum);
                // Carries the original found date, error type and job number over into the repair
                // row. Only the repair time and the user are new.
                var repairHistory = new S3RepairHistory
                {
                    DateFound = badFile.DateFound,
                    DateRepaired = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime,
                    ErrorType = badFile.ErrorType,
                    FileNum = badFile.FileNum,
                    JobNum = badFile.JobNum,
                    UserNum = userNum
                };
                // Uses the extension Insert for the history row, unlike the direct DataObject
                // inserts elsewhere in this class.
                DataAccessExtensions.Insert<s3dgarepairhist>(_dbContext, repairHistory);
                transaction.Commit();
            }
        }

        public void TransitionJobToHistory(S3AnalysisJobHistory historyEntry)
        {
            // Sets JobEnded on the caller's object before the transaction starts, so the caller
            // sees the end time even if a later step throws.
            historyEntry.JobEnded = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            using (DatabaseTransaction transaction = _dbContext.BeginTransaction())
            {
                // Chunks are deleted before the job row they belong to, and the history row is
                // inserted last. Commit follows all three steps.
                _dbContext.Execute(_deleteChunksForJob, historyEntry.JobNum);
                _dbContext.Execute(_deleteJob, historyEntry.JobNum);
                _dbContext.Insert(historyEntry.DataObject, false);
                transaction.Commit();
            }
        }

        public List<S3AnalysisJobHistory> GetHistoryForDiskGroup(long diskGroupNum)
        {
            // Returns every history row for the disk group, with no row cap.
            return _dbContext.ExecuteListAs<s3dgajobhist, S3AnalysisJobHistory>(_getJobHistoryForDiskGroup, diskGroupNum);
        }

        public (ElementList table, long totalRows) GetHistoryEntriesMatchingFilter(S3AnalysisHistoryFilterModel filter)
        {
            // Same rows-then-count steps, driven by the filter object's Set flags instead of
            // sentinel values.
            ElementList table = new ElementList();
            var baseQuery = ConstructHistoryEntryColumnsQuery(filter);
            var historyList = _dbContext.Execute(baseQuery.Compile()).ToList();
            // DiskGroupNumber is read from the joined disk group row, which is why DISKGROUPNUM is
            // selected from diskgroup below.
            table.AddRange(historyList
                .Select(ado =>
                    (hist: ado.GetDataObject<s3dgajobhist>(null),
                        diskGroup: ado.GetDataObject<diskgroup>(null)))
                .Select(data => new S3AnalysisHistoryModel
                {
                    JobNumber = data.hist.s3dgajobnum,
                    AnalysisType = (S3AnalysisType)data.hist.analysistype,
                    Completion = (S3AnalysisJobCompletionStatus)data.hist.completionstatus,
                    DiskGroupName = data.diskGroup.diskgroupname,
                    DiskGroupNumber = data.diskGroup.diskgroupnum,
                    StartCriterion = data.hist.startcriteria,
                    EndCriterion = data.hist.endcriteria,
                    FilesAnalyzed = data.hist.filesprocessed,
                    JobStarted = data.hist.jobstarted,
                    JobEnded = data.hist.jobended,
                    ProblemsFound = data.hist.badfilesfound,
                    SizeDownloaded = data.hist.kbytesdownloaded
                }.BackingElement));

            var baseCountQuery = ConstructHistoryEntryCountQuery(filter);
            long totalRows = _dbContext.Execute(baseCountQuery.Compile()).First()
                .GetSqlCount(s3dgajobhist.Columns.S3DGAJOBNUM).GetValueOrDefault();

            return (table, totalRows);
        }

        private DynamicQuery ConstructHistoryEntryColumnsQuery(S3AnalysisHistoryFilterModel filter)
        {
            var query = ConstructHistoryEntryQueryBody(filter);
            var columns = DynamicSelect.Columns(s3dgajobhist.Columns.All, diskgroup.Columns.DISKGROUPNUM,
                diskgroup.Columns.DISKGROUPNAME).From<s3dgajobhist>().End;
            query.Add(columns);
            query.Add(Where.MAXROWCOUNT(1000).End);
            // The highest job numbers come first.
            query.Add(Order.DescendingBy.Column(s3dgajobhist.Columns.S3DGAJOBNUM).End);

            return query;
        }

        private DynamicQuery ConstructHistoryEntryCountQuery(S3AnalysisHistoryFilterModel filter)
        {
            var query = ConstructHistoryEntryQueryBody(filter);

            var columns = DynamicSelect.Columns(
                    FunctionExtensions.SQLCountOf(s3dgajobhist.Columns.S3DGAJOBNUM))
                .From<s3dgajobhist>().End;
            query.Add(columns);

            return query;
        }

        private DynamicQuery ConstructHistoryEntryQueryBody(S3AnalysisHistoryFilterModel filter)
        {
            var query = new DynamicQuery();
            query.Add(InnerJoin.With<diskgroup>().On.Column(s3dgajobhist.Columns.DISKGROUPNUM).Equals
                .Column(diskgroup.Columns.DISKGROUPNUM).End);
            // Each filter applies only when its Set flag is true, so a default value such as 0 can
            // still be filtered on when flagged.
            if (filter.DiskGroupNumSet)
            {
                var diskGroupWhere = Where.Column(s3dgajobhist.Columns.DISKGROUPNUM).Equals.Value.End;
                diskGroupWhere.AddParameters(filter.DiskGroupNum);
                query.Add(diskGroupWhere, Connector.And);
            }

            if (filter.CompletionStatusSet)
            {
                var completionWhere = Where.Column(s3dgajobhist.Columns.COMPLETIONSTATUS).Equals.Value.End;
                completionWhere.AddParameters(filter.CompletionStatus);
                query.Add(completionWhere, Connector.And);
            }

            // Same containment test as the active-job date filter: the job's criteria range must
            // include FileDate.
            if (filter.FileDateSet)
            {
                var minDateWhere = Where.Column(s3dgajobhist.Columns.STARTCRITERIA).LessThanEquals.Value.End;
                minDateWhere.AddParameters(filter.FileDate);
                query.Add(minDateWhere, Connector.And);

                var maxDateWhere = Where.Column(s3dgajobhist.Columns.ENDCRITERIA).GreaterThanEquals.Value.End;
                maxDateWhere.AddParameters(filter.FileDate);
                query.Add(maxDateWhere, Connector.And);
            }

            return query;
        }

        public List<S3AnalysisRule> GetAllRules()
        {
            // Returns all rules in ascending rule-number order, with no filter.
            return _dbContext.ExecuteListAs<s3dgarule, S3AnalysisRule>(_getRules);
        }

        public List<long> GetDiskGroupNumsForRule(long ruleNum)
        {
            // Maps each link row to its disk group number, in ascending order.
            return _dbContext.Execute(_getRulexDgForRule, ruleNum)
                .Select(ado => ado.GetDataObject<s3dgarulexdg>(null).diskgroupnum)
                .ToList();
        }

        /// <summary>
        /// The static queries are built once per type and shared by all instances. Values are
        /// supplied at execution in placeholder order. This one takes one status and serves both
        /// the Queued and the Done lookups.
        /// </summary>
        private static IQuery _getJobsByProcessingStatus = Select.From<s3dgajob>()
            .Where.Column(s3dgajob.Columns.PROCESSINGSTATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Two status placeholders joined by OR; GetAllJobsNeedingProcessing passes Prepared then
        /// InProgress.
        /// </summary>
        private static IQuery _getJobsByProcessingStatus2 = Select.From<s3dgajob>()
            .Where.Column(s3dgajob.Columns.PROCESSINGSTATUS).Equals.Value
            .Or.Column(s3dgajob.Columns.PROCESSINGSTATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// First placeholder is the new status; second is the job number.
        /// </summary>
        private static IModifierQuery _updateJobProcessingStatus = Update<s3dgajob>.Set.Column(s3dgajob.Columns.PROCESSINGSTATUS)
                .Equals.Value
                .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Done is a constant in the SQL, and the completion status is the only SET placeholder.
        /// The Cancelled guard in the WHERE keeps cancelled jobs unchanged.
        /// </summary>
        private static IModifierQuery _updateJobCompletion = Update<s3dgajob>.Set.Column(s3dgajob.Columns.PROCESSINGSTATUS)
                .Equals.ConstantValue(S3AnalysisJobProcessingStatus.Done)
                .Column(s3dgajob.Columns.COMPLETIONSTATUS).Equals.Value
                .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value.And
                .Column(s3dgajob.Columns.COMPLETIONSTATUS).NotEquals.ConstantValue(S3AnalysisJobCompletionStatus.Cancelled)
            .EndQuery;

        /// <summary>
        /// Both status values are constants, so the only parameter is the IN list. Rows whose
        /// completion is Running are excluded from the update.
        /// </summary>
        private static IModifierQuery _cancelJobs = Update<s3dgajob>.Set.Column(s3dgajob.Columns.PROCESSINGSTATUS)
                .Equals.ConstantValue(S3AnalysisJobProcessingStatus.Done)
                .Column(s3dgajob.Columns.COMPLETIONSTATUS).Equals.ConstantValue(
                    S3AnalysisJobCompletionStatus.Cancelled)
                .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).In.Values.And
                .Column(s3dgajob.Columns.COMPLETIONSTATUS).NotEquals.ConstantValue(S3AnalysisJobCompletionStatus.Running)
            .EndQuery;

        /// <summary>
        /// Binds the IN list of job numbers for RequeueJobs.
        /// </summary>
        private static IQuery _getJobsHistoriesByJobNums = Select.From<s3dgajobhist>()
            .Where.Column(s3dgajobhist.Columns.S3DGAJOBNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Sets only the last-activity time; the processing status is not touched.
        /// </summary>
        private static IModifierQuery _updateJobHeartbeat = Update<s3dgajob>.Set.Column(s3dgajob.Columns.LASTACTIVITY)
                .Equals.Value
                .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// InProgress is a constant. The two value placeholders, last activity then job started,
        /// come before the job-number placeholder.
        /// </summary>
        private static IModifierQuery _updateJobStatusAndHeartbeat = Update<s3dgajob>.Set.Column(s3dgajob.Columns.PROCESSINGSTATUS)
                .Equals.ConstantValue(S3AnalysisJobProcessingStatus.InProgress)
                .Column(s3dgajob.Columns.LASTACTIVITY).Equals.Value
                .Column(s3dgajob.Columns.JOBSTARTED).Equals.Value
                .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Stores the error text for the job. The text is the first placeholder and the job number
        /// the second.
        /// </summary>
        private static IModifierQuery _updateJobLastError = Update<s3dgajob>.Set.Column(s3dgajob.Columns.LASTERROR)
                .Equals.Value
                .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        private static IQuery _getJob = Select.From<s3dgajob>()
            .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects the full history row for one job number; it is used by GetHistoryEntryForJobNum.
        /// </summary>
        private static IQuery _getBadFileCountForS3AnalysisJobQuery = Select.From<s3dgajobhist>()
            .Where.Column(s3dgajobhist.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        private static IQuery _getS3AnalysisJobByIdQuery = Select.From<s3dgajob>()
            .Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Has no status condition, so finished jobs still present in the job table are included.
        /// </summary>
        private static IQuery _getJobsForDiskGroup = Select.From<s3dgajob>()
            .Where.Column(s3dgajob.Columns.DISKGROUPNUM).Equals.Value
            .EndQuery;

        private static IQuery _getChunk = Select.From<s3dgachunk>()
            .Where.Column(s3dgachunk.Columns.S3DGACHUNKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Orders by end criteria descending so the latest-ending chunk comes first for
        /// GetLastChunkEnd.
        /// </summary>
        private static IQuery _getLastChunk = Select.From<s3dgachunk>()
            .Where.Column(s3dgachunk.Columns.S3DGAJOBNUM).Equals.Value
            .OrderDescendingBy.Column(s3dgachunk.Columns.ENDCRITERIA)
            .EndQuery;

        /// <summary>
        /// Date placeholder first, then disk group, with ascending stored-date order so the
        /// earliest match comes first.
        /// </summary>
        private static IQuery _getFirstFileForChunk = Select.From<fileobject>()
            .Where.Column(fileobject.Columns.DATESTORED).GreaterThanEquals.Value
            .And.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
            .OrderAscendingBy.Column(fileobject.Columns.DATESTORED)
            .EndQuery;

        /// <summary>
        /// Incomplete is a constant, so the job number is the only parameter.
        /// </summary>
        private static IQuery _getIncompleteChunksForJob = Select.From<s3dgachunk>()
            .Where.Column(s3dgachunk.Columns.S3DGAJOBNUM).Equals.Value
            .And.Column(s3dgachunk.Columns.CHUNKSTATUS).Equals.ConstantValue(S3AnalysisChunkStatus.Incomplete)
            .OrderAscendingBy.Column(s3dgachunk.Columns.STARTCRITERIA)
            .EndQuery;

        private static IModifierQuery _updateChunkStatus = Update<s3dgachunk>.Set.Column(s3dgachunk.Columns.CHUNKSTATUS)
                .Equals.Value
                .Where.Column(s3dgachunk.Columns.S3DGACHUNKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Completed is a constant. Four counter placeholders come before the chunk-number
        /// placeholder.
        /// </summary>
        private static IModifierQuery _updateChunkForCompletion = Update<s3dgachunk>.Set.Column(s3dgachunk.Columns.CHUNKSTATUS)
                .Equals.ConstantValue(S3AnalysisChunkStatus.Completed)
                .Column(s3dgachunk.Columns.FILESPROCESSED).Equals.Value
                .Column(s3dgachunk.Columns.BADFILESFOUND).Equals.Value
                .Column(s3dgachunk.Columns.KBYTESDOWNLOADED).Equals.Value
                .Column(s3dgachunk.Columns.MISSINGCHECKSUMS).Equals.Value
                .Where.Column(s3dgachunk.Columns.S3DGACHUNKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Four SUMs over all chunks of one job, with no grouping, giving a single row.
        /// </summary>
        private static IQuery _getJobTotalsFromChunks = Select.Columns(
                FunctionExtensions.SQLSumOf(s3dgachunk.Columns.FILESPROCESSED),
                FunctionExtensions.SQLSumOf(s3dgachunk.Columns.BADFILESFOUND),
                FunctionExtensions.SQLSumOf(s3dgachunk.Columns.KBYTESDOWNLOADED),
                FunctionExtensions.SQLSumOf(s3dgachunk.Columns.MISSINGCHECKSUMS))
            .From<s3dgachunk>()
            .Where.Column(s3dgachunk.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        private static IQuery _getChunksForJob = Select.From<s3dgachunk>()
            .Where.Column(s3dgachunk.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Disk group, then inclusive start, then exclusive end, matching GetFilesInChunk's
        /// argument order.
        /// </summary>
        private static IQuery _getFilesInRange = Select.From<fileobject>()
            .Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(fileobject.Columns.DATESTORED).GreaterThanEquals.Value
            .And.Column(fileobject.Columns.DATESTORED).LessThan.Value
            .OrderAscendingBy.Column(fileobject.Columns.DATESTORED)
            .EndQuery;

        /// <summary>
        /// Rewrites every bad-file field except the file number, which is the WHERE key.
        /// </summary>
        private static IModifierQuery _updateBadFile = Update<s3dgabadfile>.Set.Column(s3dgabadfile.Columns.S3DGAJOBNUM)
                .Equals.Value
                .Column(s3dgabadfile.Columns.DATEFOUND).Equals.Value
                .Column(s3dgabadfile.Columns.ERRORTYPE).Equals.Value
                .Column(s3dgabadfile.Columns.LASTERROR).Equals.Value
                .Where.Column(s3dgabadfile.Columns.FILENUM).Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteBadFile = Delete<s3dgabadfile>.Where.Column(s3dgabadfile.Columns.FILENUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Rows stamped with BelviZaEmptyTime are excluded before MIN and MAX are taken. Grouping
        /// by the single filtered disk group yields at most one row.
        /// </summary>
        private static IQuery _getMinAndMaxDateStoredByDiskGroup = Select
            .Columns(fileobject.Columns.DISKGROUPNUM, FunctionExtensions.SQLMinOf(fileobject.Columns.DATESTORED),
                FunctionExtensions.SQLMaxOf(fileobject.Columns.DATESTORED))
            .From<fileobject>()
            .Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(fileobject.Columns.DATESTORED).GreaterThan.ConstantValue(BelviZaEmptyTime.Value)
            .GroupBy.Column(fileobject.Columns.DISKGROUPNUM)
            .EndQuery;

        /// <summary>
        /// The one-row cap lets HasFilesOnDay stop at the first match.
        /// </summary>
        private static IQuery _getFileFromDay = Select.From<fileobject>()
            .Where.Column(fileobject.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(fileobject.Columns.DATESTORED).GreaterThanEquals.Value
            .And.Column(fileobject.Columns.DATESTORED).LessThan.Value
            .And.MAXROWCOUNT(1)
            .EndQuery;

        /// <summary>
        /// Links a file to item pages that share its disk group, logical platter and file path.
        /// DISTINCT leaves one row per item number.
        /// </summary>
        private static IQuery _getDocumentsFromFile = Select
            .Distinct.Columns(itemdatapage.Columns.ITEMNUM)
            .From<fileobject>()
            .InnerJoin<itemdatapage>()
            .On.Column(fileobject.Columns.DISKGROUPNUM).Equals.Column(itemdatapage.Columns.DISKGROUPNUM).And
                .Column(fileobject.Columns.LOGICALPLATTERNUM).Equals.Column(itemdatapage.Columns.LOGICALPLATTERNUM).And
                .Column(fileobject.Columns.FILEPATH).Equals.Column(itemdatapage.Columns.FILEPATH)
            .Where.Column(fileobject.Columns.FILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Looks up a bad-file row by file number, which is also the key the insert-or-update and
        /// delete queries use.
        /// </summary>
        private static IQuery _getBadFileById = Select.From<s3dgabadfile>()
            .Where.Column(s3dgabadfile.Columns.FILENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every chunk of the job at once; it runs inside TransitionJobToHistory's
        /// transaction.
        /// </summary>
        private static IModifierQuery _deleteChunksForJob = Delete<s3dgachunk>.Where.Column(s3dgachunk.Columns.S3DGAJOBNUM)
            .Equals.Value
            .EndQuery;

        private static IModifierQuery _deleteJob = Delete<s3dgajob>.Where.Column(s3dgajob.Columns.S3DGAJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns all history for one disk group, unordered.
        /// </summary>
        private static IQuery _getJobHistoryForDiskGroup = Select.From<s3dgajobhist>()
            .Where.Column(s3dgajobhist.Columns.DISKGROUPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Has no parameters; the result is ordered by rule number.
        /// </summary>
        private static IQuery _getRules = Select.From<s3dgarule>()
            .OrderAscendingBy.Column(s3dgarule.Columns.S3DGARULENUM)
            .EndQuery;

        /// <summary>
        /// One placeholder, the rule number. Disk groups come back in ascending order.
        /// </summary>
        private static IQuery _getRulexDgForRule = Select.From<s3dgarulexdg>()
            .Where.Column(s3dgarulexdg.Columns.S3DGARULENUM).Equals.Value
            .OrderAscendingBy.Column(s3dgarulexdg.Columns.DISKGROUPNUM)
            .EndQuery;
    }
}
