/*
 * Reads and writes the analysis tables: queued analysis jobs, analysis history with per-file
 * failure details, analysis rules, analysis task settings, and the item pages, batches and
 * platters an analysis run checks. All work goes through one DatabaseContext, using the static
 * query objects declared at the bottom of the class. A job's life runs through InsertAnalysisJob,
 * then GetRunnableAnalysisJobs, then CompleteAnalysisJob or AbortAnalysisJob. The write paths that
 * touch several tables share SetAssociatedDGEncMigJobsAnalyzed, so encryption-migration jobs are
 * flagged inside the same transaction that stores the result. Methods that build joined tuples are
 * iterators, so their queries run only when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Extensions;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
    /// <summary>
    /// Implements IAnalysisDataAccess as a thin layer over the database context. Every query is a
    /// static field built once when the type is initialized and shared by all instances. Callers
    /// pass arguments in the same order as the query's Value placeholders.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AnalysisDataAccess : IAnalysisDataAccess
    {
        /// <summary>
        /// The only state an instance holds. The context is also where transactions are started, so
        /// every call made through it inside a using block joins that transaction.
        /// </summary>
        private DatabaseContext _dbContext;

        /// <summary>
        /// Stores the context without checking it. A null context only fails later, on the first
        /// call that reaches the database.
        /// </summary>
        public AnalysisDataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        /// <summary>
        /// Takes the time from the database server rather than the local clock, so timestamps
        /// written by different hosts share one clock. The offset is dropped and only the DateTime
        /// part is kept.
        /// </summary>
        public DateTime GetDatabaseTime()
        {
            return _dbContext.GetDatabaseDateTimeOffset().DateTime;
        }

        /// <summary>
        /// Stamps TimeQueued with database time before inserting the underlying data object. The
        /// return value is the job's AnalysisJobNum as it stands after the insert.
        /// </summary>
        public long InsertAnalysisJob(AnalysisJob job)
        {
            job.TimeQueued = GetDatabaseTime();
            _dbContext.Insert(job.DataObject);
            return job.AnalysisJobNum;
        }

        /// <summary>
        /// True when at least one row with this job number was deleted. False when no such job
        /// exists.
        /// </summary>
        public bool DeleteAnalysisJob(long analysisJobNum)
        {
            return _dbContext.Execute(_deleteAnalysisJob, analysisJobNum) > 0;
        }

        /// <summary>
        /// Runnable means the DISABLED column is 0. Jobs put on hold by HoldAnalysisJob are left
        /// out.
        /// </summary>
        public IEnumerable<AnalysisJob> GetRunnableAnalysisJobs()
        {
            return _dbContext.ExecuteListAs<analysisjob, AnalysisJob>(_selectRunnableAnalysisJobs);
        }

        /// <summary>
        /// Counts runnable jobs with a SQL COUNT. It returns 0 when no row comes back or the count
        /// value is null.
        /// </summary>
        public long GetRunnableAnalysisJobCount()
        {
            return _dbContext
                .Execute(_selectRunnableAnalysisJobCount)
                .FirstOrDefault()
                ?.GetSqlCount(analysisjob.Columns.ANALYSISJOBNUM)
                ?? 0;
        }

        /// <summary>
        /// Looks up one job by its number. What comes back when no row matches is decided by
        /// ExecuteAs.
        /// </summary>
        public AnalysisJob GetAnalysisJob(long analysisjobNum)
        {
            return _dbContext.ExecuteAs<analysisjob, AnalysisJob>(_selectJobByID, analysisjobNum);
        }

        /// <summary>
        /// Streams the distinct file paths stored on one volume, sorted ascending, through an open
        /// data reader. The caller owns the returned object and must dispose it to release the
        /// reader.
        /// </summary>
        public IDisposableResults<itemdatapage> GetFilesByVolume(long diskGroupNum, long logicalPlatterNum)
        {
            return new DisposableResults<itemdatapage>(
                _dbContext.ExecuteDataReader(_selectDistinctFilesByVolume, diskGroupNum, logicalPlatterNum));
        }

        /// <summary>
        /// Counts distinct FILEPATH values on the volume with COUNT DISTINCT, which matches the row
        /// count GetFilesByVolume would stream. It returns 0 when no row or count comes back.
        /// </summary>
        public long GetUniqueFileCountByVolume(long diskGroupNum, long logicalPlatterNum)
        {
            return _dbContext
                .Execute(_selectDistinctFileCountByVolume, diskGroupNum, logicalPlatterNum)
                .FirstOrDefault()
                ?.GetSqlDistinctCount(itemdatapage.Columns.FILEPATH)
                ?? 0;
        }

        /// <summary>
        /// Returns every item data page on the volume whose FILEPATH equals the given path exactly.
        /// It returns an empty list when nothing matches.
        /// </summary>
        public List<itemdatapage> GetPagesReferencingFile(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            return _dbContext.ExecuteList<itemdatapage>(_selectAllPagesReferencingFile, diskGroupNum, logicalPlatterNum, filePath);
        }

        /// <summary>
        /// Stores a finished run and removes its job as one unit: the history row, then each
        /// failed-file detail, then the job delete, then the migration flags. Any false result
        /// returns before Commit, so the transaction is disposed uncommitted.
        /// </summary>
        public bool CompleteAnalysisJob(AnalysisJob job, AnalysisHistory historyItem, IEnumerable<AnalysisHistoryDetails> failedFiles)
        {
            using (var transaction = _dbContext.BeginTransaction())
            {
                // The history row must be inserted first, because its AnalysisHistoryNum is copied
                // into each detail row below.
                if (!_dbContext.Insert(historyItem.DataObject))
                {
                    return false;
                }

                foreach (var detailRecord in failedFiles)
                {
                    // Links each detail to the history row just inserted. This mutates the
                    // caller's detail objects.
                    detailRecord.AnalysisHistoryNum = historyItem.AnalysisHistoryNum;
                    if (!_dbContext.Insert(detailRecord))
                    {
                        return false;
                    }
                }

                // Fails the whole completion if the job row is already gone, for example after an
                // earlier completion or delete.
                if (!DeleteAnalysisJob(job.AnalysisJobNum))
                {
                    return false;
                }

                // Runs before Commit so the migration-job flags are only kept if the history and
                // job changes are kept too.
                SetAssociatedDGEncMigJobsAnalyzed(historyItem);

                transaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// Stores a history row and its failure details in one transaction, but leaves the analysis
        /// job in place. AbortAnalysisJob uses it this way. Failures return before Commit, the same
        /// as in CompleteAnalysisJob.
        /// </summary>
        public bool RecordAnalysisResult(AnalysisHistory historyItem, IEnumerable<AnalysisHistoryDetails> failedFiles)
        {
            using (var transaction = _dbContext.BeginTransaction())
            {
                if (!_dbContext.Insert(historyItem.DataObject))
                {
                    return false;
                }

                foreach (var detailRecord in failedFiles)
                {
                    detailRecord.AnalysisHistoryNum = historyItem.AnalysisHistoryNum;
                    if (!_dbContext.Insert(detailRecord.DataObject))
                    {
                        return false;
                    }
                }

                SetAssociatedDGEncMigJobsAnalyzed(historyItem);

                transaction.Commit();
            }

            return true;
        }

        /// <summary>
        /// Marks encryption-migration jobs as analyzed, but only for a Passed or Warning result.
        /// Any other result changes nothing. Both update queries only touch rows whose ANALYZEVALID
        /// is still 0, so repeating the call has no further effect.
        /// </summary>
        private void SetAssociatedDGEncMigJobsAnalyzed(AnalysisHistory historyItem)
        {
            if (historyItem.Result == AnalysisResult.Passed || historyItem.Result == AnalysisResult.Warning)
            {
                // CompareCopy of 0 means one copy was checked. With PhysicalPlatterNum also 0, the
                // run covered the volume as a whole, so every migration job of the volume is
                // flagged.
                if (historyItem.CompareCopy == 0)
                {
                    if (historyItem.PhysicalPlatterNum == 0)
                    {
                        _dbContext.Execute(_setDGEncMigJobsAnalyzedByVolume, historyItem.DiskGroupNum, historyItem.LogicalPlatterNum);
                    }
                    else
                    {
                        // A run on one physical platter flags only the migration job for that disk
                        // group, volume and platter.
                        _dbContext.Execute(_setDGEncMigJobAnalyzedByPlatter, historyItem.DiskGroupNum, historyItem.LogicalPlatterNum, historyItem.PhysicalPlatterNum);
                    }
                }
                else
                {
                    // When a compare copy is set, both platters were checked, so both get flagged.
                    // Example: disk group 3, volume 10, PhysicalPlatterNum 2, CompareCopy 5
                    // updates the rows for platters 2 and 5.
                    _dbContext.Execute(_setDGEncMigJobAnalyzedByPlatter, historyItem.DiskGroupNum, historyItem.LogicalPlatterNum, historyItem.PhysicalPlatterNum);
                    _dbContext.Execute(_setDGEncMigJobAnalyzedByPlatter, historyItem.DiskGroupNum, historyItem.LogicalPlatterNum, historyItem.CompareCopy);
                }
            }
        }

        /// <summary>
        /// Records a failed attempt without removing the job, so it stays queued with its last
        /// attempt time and abort reason. The job update runs outside any transaction and before
        /// the optional history write. The bool from RecordAnalysisResult is not passed back to the
        /// caller.
        /// </summary>
        public void AbortAnalysisJob(AnalysisJob job, AnalysisAbortReason reason, AnalysisHistory historyItem = null, IEnumerable<AnalysisHistoryDetails> failedFiles = null)
        {
            job.LastAttempt = GetDatabaseTime();
            job.LastAbortReason = reason;
            _dbContext.Update(job);
            // A caller that passes a history item must also pass a failed-files sequence, because
            // RecordAnalysisResult enumerates it.
            if (historyItem != null)
            {
                RecordAnalysisResult(historyItem, failedFiles);
            }
        }

        /// <summary>
        /// Sets DISABLED to 1. If the job is already held it returns true without writing. For a
        /// job number that does not exist the update matches no rows and the method returns false.
        /// </summary>
        public bool HoldAnalysisJob(long jobID)
        {
            var job = _dbContext.ExecuteAs<analysisjob>(_selectJobByID, jobID);
            if (job != null && job.disabled == 1)
            {
                return true;
            }
            return _dbContext.Execute(_holdAnalysisJob, jobID) > 0;
        }

        /// <summary>
        /// The reverse of HoldAnalysisJob: DISABLED goes back to 0, and a job that is already
        /// released returns true without a write.
        /// </summary>
        public bool ReleaseAnalysisJobHold(long jobID)
        {
            var job = _dbContext.ExecuteAs<analysisjob>(_selectJobByID, jobID);
            if (job != null && job.disabled == 0)
            {
                return true;
            }
            return _dbContext.Execute(_releaseAnalysJob, jobID) > 0;
        }

        /// <summary>
        /// Returns each history row paired with its disk group name. A diskgroupnum of 0 ignores
        /// the range and returns history for all disk groups, newest ANALYZEDON first. Otherwise
        /// the volume range is inclusive at both ends. The inner join drops history rows whose disk
        /// group no longer exists.
        /// </summary>
        public IEnumerable<Tuple<AnalysisHistory, string>> GetAnalysisHistory(long diskgroupnum, long volumerangelow, long volumerangehigh)
        {
            IEnumerable<AggregateDataObject> results;

            if (diskgroupnum == 0)
            {
                results = _dbContext.Execute(_getLatestAnalysisHistoryEntries);
            }
            else
            {
                results = _dbContext.Execute(_getAnalysisHistoryEntries, diskgroupnum, volumerangelow, volumerangehigh);
            }
            // This is an iterator, so nothing is queried until the caller starts enumerating. Each
            // joined row is split back into its history part and its disk group part.
            foreach (AggregateDataObject dataObject in results)
            {
                var historyRecord = new AnalysisHistory(dataObject.GetDataObject<analysishist>());
                var diskgroup = dataObject.GetDataObject<diskgroup>();
                yield return new Tuple<AnalysisHistory, string>(historyRecord, diskgroup.diskgroupname);
            }
        }

        /// <summary>
        /// Reads the whole job-and-disk-group join into a list on the first MoveNext, then yields
        /// one tuple per row. Jobs without a matching disk group are not returned.
        /// </summary>
        public IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueue()
        {
            List<AggregateDataObject> results = _dbContext.Execute(_selectAllAnalysisJobsWithDGName).ToList();
            foreach (AggregateDataObject joinedObject in results)
            {
                var job = new AnalysisJob(joinedObject.GetDataObject<analysisjob>());
                var diskgroup = joinedObject.GetDataObject<diskgroup>();
                yield return new Tuple<AnalysisJob, string>(job, diskgroup.diskgroupname);

            }
        }

        /// <summary>
        /// The enum value of jobState is compared with the DISABLED column, so each state stands
        /// for one DISABLED value.
        /// </summary>
        public IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueueWithState(AnalysisJobState jobState)
        {
            List<AggregateDataObject> results = _dbContext.Execute(_selectAnalysisJobsWithStateWithDGName, (long)jobState).ToList();
            foreach (AggregateDataObject joinedObject in results)
            {
                var job = new AnalysisJob(joinedObject.GetDataObject<analysisjob>());
                var diskgroup = joinedObject.GetDataObject<diskgroup>();
                yield return new Tuple<AnalysisJob, string>(job, diskgroup.diskgroupname);
            }
        }

        /// <summary>
        /// Filters by disk group, an inclusive volume range and the jobState value held in
        /// DISABLED. The overload below takes no state argument and applies no state filter.
        /// </summary>
        public IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueueInVolumeRange(long diskGroupNum, long logicalPlatterRangeStart, long logicalPlatterRangeEnd, AnalysisJobState jobState)
        {
            List<AggregateDataObject> results = _dbContext.Execute(_selectAllAnalysisJobsWithDGNameInStateInVolumeRange, diskGroupNum, logicalPlatterRangeStart, logicalPlatterRangeEnd, (long)jobState).ToList();
            foreach (AggregateDataObject joinedObject in results)
            {
                var job = new AnalysisJob(joinedObject.GetDataObject<analysisjob>());
                var diskgroup = joinedObject.GetDataObject<diskgroup>();
                yield return new Tuple<AnalysisJob, string>(job, diskgroup.diskgroupname);
            }
        }

        /// <summary>
        /// Same inclusive range filter as the overload above, but returns jobs in every state.
        /// </summary>
        public IEnumerable<Tuple<AnalysisJob, string>> GetAutoAnalysisQueueInVolumeRange(long diskGroupNum, long logicalPlatterRangeStart, long logicalPlatterRangeEnd)
        {          
            List<AggregateDataObject> results = _dbContext.Execute(_selectAllAnalysisJobsWithDGNameInVolumeRange, diskGroupNum, logicalPlatterRangeStart, logicalPlatterRangeEnd).ToList();
            foreach (AggregateDataObject joinedObject in results)
            {
                var job = new AnalysisJob(joinedObject.GetDataObject<analysisjob>());
                var diskgroup = joinedObject.GetDataObject<diskgroup>();
                yield return new Tuple<AnalysisJob, string>(job, diskgroup.diskgroupname);
            }
        }

        /// <summary>
        /// Returns created, not deleted physical platters of one volume, leaving out the listed
        /// platter numbers, in DISKSEARCHORDER order. The exclusions are wrapped in an InClauseList
        /// to fill the NOT IN placeholder.
        /// </summary>
        public List<PhysicalPlatter> GetCreatedPlattersExcludingIDs(long diskGroupNum, long logicalPlatterNum, IEnumerable<long> plattersToExclude)
        {
            var results = _dbContext.Execute(_selectCreatedPlattersExcludingIDs, diskGroupNum, logicalPlatterNum, new InClauseList(plattersToExclude));

            return results.Select(ado => new PhysicalPlatter(ado.GetDataObject<physicalplatter>())).ToList();
        }

        /// <summary>
        /// Collects the batch numbers of the volume's pages whose batch is not yet Archived in
        /// either the archived queue or the parsed queue. The HashSet merges a batch found in both
        /// queues into one entry.
        /// </summary>
        public HashSet<long> GetUncommittedBatchesForVolume(long diskGroupNum, long logicalPlatterNum)
        {
            var uncommittedBatches = new HashSet<long>();
            var uncommittedAQs = _dbContext.Execute(_selectUncommittedAQBatchNumsByVolume, diskGroupNum, logicalPlatterNum).Select(ado => ado.GetDataObject<archivedqueue>().batchnum);
            uncommittedBatches.AddRange(uncommittedAQs);
            var uncommittedPQs = _dbContext.Execute(_selectUncommittedPQBatchNumsByVolume, diskGroupNum, logicalPlatterNum).Select(ado => ado.GetDataObject<parsedqueue>().batchnum);
            uncommittedBatches.AddRange(uncommittedPQs);
            return uncommittedBatches;
        }

        /// <summary>
        /// Returns the batch number of a page holding this file path on the volume, or null when no
        /// page matches.
        /// </summary>
        public long? GetBatchNumForFile(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            return _dbContext.ExecuteAs<itemdatapage>(_selectBatchNumForFile, diskGroupNum, logicalPlatterNum, filePath)?.batchnum;
        }

        /// <summary>
        /// Active rules are those with DISABLED equal to 0.
        /// </summary>
        public List<AnalysisRule> GetActiveAnalysisRules()
        {
            return _dbContext.ExecuteListAs<analysisrule, AnalysisRule>(_selectAllActiveAnalysisRules);
        }

        /// <summary>
        /// Returns the disk-group links stored for one rule, matched by its AnalysisRuleNum.
        /// </summary>
        public IEnumerable<AnalysisRuleXDG> GetRuleXDGsForRule(AnalysisRule rule)
        {
            return _dbContext.ExecuteListAs<analysisrulexdg, AnalysisRuleXDG>(_selectAllRuleXDGsForRule, rule.AnalysisRuleNum);
        }

        /// <summary>
        /// Volume bounds are inclusive, and results are sorted by volume number. Projection to
        /// LogicalPlatter is deferred until the caller enumerates.
        /// </summary>
        public IEnumerable<LogicalPlatter> GetVolumesInRange(long diskGroupNum, long volumeStart, long volumeEnd)
        {
            var results = _dbContext.Execute(_selectAllLogicalPlattersInRange, diskGroupNum, volumeStart, volumeEnd);
            return results.Select(ado => new LogicalPlatter(ado.GetDataObject<logicalplatter>()));
        }

        /// <summary>
        /// Returns physical copies that are created and not deleted for volumes in the inclusive
        /// range. Unlike GetCreatedPlattersExcludingIDs, no ordering is requested.
        /// </summary>
        public IEnumerable<PhysicalPlatter> GetCopiesInRange(long diskGroupNum, long volumeStart, long volumeEnd)
        {
            var results = _dbContext.Execute(_selectAllCreatedPhysicalPlattersInRange, diskGroupNum, volumeStart, volumeEnd);
            return results.Select(ado => new PhysicalPlatter(ado.GetDataObject<physicalplatter>()));
        }

        /// <summary>
        /// Unlike GetAnalysisHistory, there is no join and no disk group name, and a disk group of
        /// 0 is not treated as a wildcard.
        /// </summary>
        public IEnumerable<AnalysisHistory> GetHistoryEntriesForDGInRange(long diskGroupNum, long volumeStart, long volumeEnd)
        {
            return _dbContext.ExecuteListAs<analysishist, AnalysisHistory>(_selectAllHistoryEntriesForDGInRange, diskGroupNum, volumeStart, volumeEnd);
        }

        public IEnumerable<AnalysisJob> GetAllAnalysisJobsForDGInRange(long diskGroupNum, long volumeStart, long volumeEnd)
        {
            return _dbContext.ExecuteListAs<analysisjob, AnalysisJob>(_selectAllAnalysisJobsForDGInRange, diskGroupNum, volumeStart, volumeEnd);
        }

        public List<AnalysisHistoryDetails> GetDetailsForHistoryEntry(long dgAnalysisHistNum)
        {
            return _dbContext.ExecuteListAs<analysishistdetails, AnalysisHistoryDetails>(_getAnalysisHistoryDetailsByHistoryID, dgAnalysisHistNum);
        }

        /// <summary>
        /// Runs the same query as GetDetailsForHistoryEntry and only differs in its declared return
        /// type.
        /// </summary>
        public IEnumerable<AnalysisHistoryDetails> GetDetailsForHistoryEntryEnumerable(long dgAnalysisHistNum)
        {
            return _dbContext.ExecuteListAs<analysishistdetails, AnalysisHistoryDetails>(_getAnalysisHistoryDetailsByHistoryID, dgAnalysisHistNum);
        }

        public AnalysisHistory GetHistoryEntryByID(long dgAnalysisHistNum)
        {
            return _dbContext.ExecuteAs<analysishist, AnalysisHistory>(_getAnalysisHistoryEntryByID, dgAnalysisHistNum);
        }

        /// <summary>
        /// Works as a compare-and-set. The report number changes only if the row still holds
        /// oldReportNum. Example: reportNum 7, oldReportNum 0, history 42 updates row 42 only while
        /// its REPORTNUM is 0, and returns false if another writer already changed it.
        /// </summary>
        public bool SetAnalysisReportNum(long reportNum, long oldReportNum, long dgAnalysisHistNum)
        {
            return _dbContext.Execute(_setAnalysisReportNum, reportNum, oldReportNum, dgAnalysisHistNum) > 0;
        }

        /// <summary>
        /// The lookup result goes straight into the configuration object whether or not a row was
        /// found.
        /// </summary>
        public AnalysisTaskConfiguration GetAnalysisTask(long taskID)
        {
            var result = _dbContext.ExecuteAs<analysistask>(_getAnalysisTaskByTaskNum, taskID);
            return new AnalysisTaskConfiguration(result);
        }

        /// <summary>
        /// Upsert inside one transaction. An existing task row gets only Parallelism and Flags
        /// rewritten, while a missing one is inserted from the configuration's data object under
        /// the given task number.
        /// </summary>
        public void UpdateAnalysisTask(long taskID, AnalysisTaskConfiguration analysisTask)
        {
            using (var transaction = _dbContext.BeginTransaction())
            {
                var taskRecord = _dbContext.ExecuteAs<analysistask>(_getAnalysisTaskByTaskNum, taskID);
                if (taskRecord != null)
                {
                    _dbContext.Execute(_updateAnalysisTask, analysisTask.Parallelism, analysisTask.Flags, taskID);
                }
                else
                {
                    // Assigning the key here makes the inserted row match the taskID that later
                    // lookups use.
                    analysisTask.DataObject.schedtasknum = taskID;
                    _dbContext.Insert(analysisTask.DataObject);
                }
                transaction.Commit();
            }
        }

        public void DeleteAnalysisTask(long schedTaskNum)
        {
            _dbContext.Execute(_deleteAnalysisTask, schedTaskNum);
        }

        /// <summary>
        /// Returns each distinct item number that has pages with this file path on the volume, in
        /// ascending order.
        /// </summary>
        public List<long> GetItemnumsForFile(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            var records = _dbContext.Execute(_selectItemnumsForFile, diskGroupNum, logicalPlatterNum, filePath);
            return records.Select(ado => ado.GetDataObject<itemdatapage>().itemnum).ToList();
        }

        /// <summary>
        /// Jobs that have not been put on hold; DISABLED 0 is the runnable state.
        /// </summary>
        private static IQuery _selectRunnableAnalysisJobs = Select
            .From<analysisjob>()
            .Where.Column(analysisjob.Columns.DISABLED).Equals.ConstantValue(0)
            .EndQuery;

        private static IQuery _selectRunnableAnalysisJobCount = Select
            .Columns(analysisjob.Columns.ANALYSISJOBNUM.SQLCountOf())
            .From<analysisjob>()
            .Where.Column(analysisjob.Columns.DISABLED).Equals.ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// DISTINCT on FILEPATH alone means a file spread over many pages appears once.
        /// </summary>
        private static IQuery _selectDistinctFilesByVolume = Select
            .Distinct.Columns(itemdatapage.Columns.FILEPATH)
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .OrderAscendingBy.Column(itemdatapage.Columns.FILEPATH)
            .EndQuery;

        private static IQuery _selectDistinctFileCountByVolume = Select
            .Columns(itemdatapage.Columns.FILEPATH.SQLDistinctCountOf())
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .EndQuery;

        private static IQuery _selectAllPagesReferencingFile = Select
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .EndQuery;

        private static IQuery _selectJobByID = Select
            .From<analysisjob>()
            .Where.Column(analysisjob.Columns.ANALYSISJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the job by its number. The row count from this delete is what DeleteAnalysisJob
        /// turns into its result.
        /// </summary>
        private static IModifierQuery<analysisjob> _deleteAnalysisJob = Delete<analysisjob>
            .Where.Column(analysisjob.Columns.ANALYSISJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The NOT IN placeholder takes a list value, so it is filled with an InClauseList rather
        /// than a single number.
        /// </summary>
        private static IQuery _selectCreatedPlattersExcludingIDs = Select
            .From<physicalplatter>()
            .Where.Column(physicalplatter.Columns.PLATTERCREATED).Equals.ConstantValue(1)
            .And.Column(physicalplatter.Columns.PLATTERDELETED).Equals.ConstantValue(0)
            .And.Column(physicalplatter.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(physicalplatter.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(physicalplatter.Columns.PHYSICALPLATTERNUM).NotIn.Values
            .OrderAscendingBy.Column(physicalplatter.Columns.DISKSEARCHORDER)
            .EndQuery;

        /// <summary>
        /// Joins queue rows to the volume's pages by batch number. Any status other than Archived
        /// counts as uncommitted.
        /// </summary>
        private static IQuery _selectUncommittedAQBatchNumsByVolume =
            Select.
                Distinct.Columns(archivedqueue.Columns.BATCHNUM)
                .From<archivedqueue>()
                .InnerJoin<itemdatapage>()
                .On.Column(archivedqueue.Columns.BATCHNUM).Equals.Column(itemdatapage.Columns.BATCHNUM)
                .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(archivedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Archived)
                .EndQuery;

        /// <summary>
        /// The same rule as the archived-queue query, applied to the parsed queue.
        /// </summary>
        private static IQuery _selectUncommittedPQBatchNumsByVolume =
            Select.
                Distinct.Columns(parsedqueue.Columns.BATCHNUM)
                .From<parsedqueue>()
                .InnerJoin<itemdatapage>()
                .On.Column(parsedqueue.Columns.BATCHNUM).Equals.Column(itemdatapage.Columns.BATCHNUM)
                .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(parsedqueue.Columns.STATUS).NotEquals.ConstantValue(BatchStatus.Archived)
                .EndQuery;

        private static IQuery _selectBatchNumForFile = Select
            .Columns(itemdatapage.Columns.BATCHNUM)
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Both LOGICALPLATTERNUM bounds are inclusive. A low bound of 5 and a high bound of 5
        /// select volume 5 only.
        /// </summary>
        private static readonly IQuery _getAnalysisHistoryEntries = Select
            .Columns(analysishist.Columns.All, diskgroup.Columns.DISKGROUPNAME)
            .From<analysishist>()
            .InnerJoin<diskgroup>()
            .On.Column(analysishist.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
            .Where.Column(analysishist.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(analysishist.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(analysishist.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
            .EndQuery;

        /// <summary>
        /// Has no filter at all. It is used when no disk group is given and returns the history of
        /// every disk group, newest first.
        /// </summary>
        private static readonly IQuery _getLatestAnalysisHistoryEntries = Select
            .Columns(analysishist.Columns.All, diskgroup.Columns.DISKGROUPNAME)
            .From<analysishist>()
            .InnerJoin<diskgroup>()
            .On.Column(analysishist.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
            .OrderDescendingBy.Column(analysishist.Columns.ANALYZEDON)
            .EndQuery;

        private static readonly IQuery _getAnalysisHistoryDetailsByHistoryID = Select
            .From<analysishistdetails>()
            .Where.Column(analysishistdetails.Columns.ANALYSISHISTNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getAnalysisHistoryEntryByID = Select
            .From<analysishist>()
            .Where.Column(analysishist.Columns.ANALYSISHISTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The inner join keeps only jobs whose disk group row exists, so the name is always filled
        /// in for the tuple.
        /// </summary>
        private static readonly IQuery _selectAllAnalysisJobsWithDGName = Select
            .Columns(analysisjob.Columns.All, diskgroup.Columns.DISKGROUPNAME)
            .From<analysisjob>()
            .InnerJoin<diskgroup>()
            .On.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
            .EndQuery;

        private static readonly IQuery _selectAnalysisJobsWithStateWithDGName = Select
            .Columns(analysisjob.Columns.All, diskgroup.Columns.DISKGROUPNAME)
            .From<analysisjob>()
            .InnerJoin<diskgroup>()
            .On.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
            .Where.Column(analysisjob.Columns.DISABLED).Equals.Value
            .EndQuery;

        private static readonly IQuery _selectAllAnalysisJobsWithDGNameInVolumeRange = Select
            .Columns(analysisjob.Columns.All, diskgroup.Columns.DISKGROUPNAME)
            .From<analysisjob>()
            .InnerJoin<diskgroup>()
            .On.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
            .Where.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(analysisjob.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(analysisjob.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
            .EndQuery;

        private static readonly IQuery _selectAllAnalysisJobsWithDGNameInStateInVolumeRange = Select
            .Columns(analysisjob.Columns.All, diskgroup.Columns.DISKGROUPNAME)
            .From<analysisjob>()
            .InnerJoin<diskgroup>()
            .On.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Column(diskgroup.Columns.DISKGROUPNUM)
            .Where.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(analysisjob.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(analysisjob.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
                .And.Column(analysisjob.Columns.DISABLED).Equals.Value
            .EndQuery;

        private static IQuery _selectAllActiveAnalysisRules = Select
            .From<analysisrule>()
            .Where.Column(analysisrule.Columns.DISABLED).Equals.ConstantValue(0)
            .EndQuery;

        private static IQuery _selectAllRuleXDGsForRule = Select
            .From<analysisrulexdg>()
            .Where.Column(analysisrulexdg.Columns.ANALYSISRULENUM).Equals.Value
            .EndQuery;

        private static IQuery _selectAllLogicalPlattersInRange = Select
            .From<logicalplatter>()
            .Where.Column(logicalplatter.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(logicalplatter.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(logicalplatter.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
            .OrderAscendingBy.Column(logicalplatter.Columns.LOGICALPLATTERNUM)
            .EndQuery;

        private static IQuery _selectAllCreatedPhysicalPlattersInRange = Select
            .From<physicalplatter>()
            .Where.Column(physicalplatter.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(physicalplatter.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(physicalplatter.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
                .And.Column(physicalplatter.Columns.PLATTERCREATED).Equals.ConstantValue(1)
                .And.Column(physicalplatter.Columns.PLATTERDELETED).Equals.ConstantValue(0)
            .EndQuery;

        private static IQuery _selectAllAnalysisJobsForDGInRange = Select
            .From<analysisjob>()
            .Where.Column(analysisjob.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(analysisjob.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(analysisjob.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
            .EndQuery;

        private static IQuery _selectAllHistoryEntriesForDGInRange = Select
            .From<analysishist>()
            .Where.Column(analysishist.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(analysishist.Columns.LOGICALPLATTERNUM).GreaterThanEquals.Value
                .And.Column(analysishist.Columns.LOGICALPLATTERNUM).LessThanEquals.Value
            .EndQuery;

        /// <summary>
        /// Only rows still at ANALYZEVALID 0 are changed, so a second call for the same platter
        /// updates nothing.
        /// </summary>
        private static IModifierQuery<dgencrmigrationjob> _setDGEncMigJobAnalyzedByPlatter = Update<dgencrmigrationjob>
            .Set.Column(dgencrmigrationjob.Columns.ANALYZEVALID).Equals.ConstantValue(1)
            .Where.Column(dgencrmigrationjob.Columns.ANALYZEVALID).Equals.ConstantValue(0)
                .And.Column(dgencrmigrationjob.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(dgencrmigrationjob.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(dgencrmigrationjob.Columns.PHYSICALPLATTERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Without a platter condition, this flags every migration job of the volume at once.
        /// </summary>
        private static IModifierQuery<dgencrmigrationjob> _setDGEncMigJobsAnalyzedByVolume = Update<dgencrmigrationjob>
            .Set.Column(dgencrmigrationjob.Columns.ANALYZEVALID).Equals.ConstantValue(1)
            .Where.Column(dgencrmigrationjob.Columns.ANALYZEVALID).Equals.ConstantValue(0)
                .And.Column(dgencrmigrationjob.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(dgencrmigrationjob.Columns.LOGICALPLATTERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The first Value is the new report number. The second must match the current one for the
        /// row to change.
        /// </summary>
        private static IModifierQuery<analysishist> _setAnalysisReportNum = Update<analysishist>
            .Set.Column(analysishist.Columns.REPORTNUM).Equals.Value
            .Where.Column(analysishist.Columns.REPORTNUM).Equals.Value
                .And.Column(analysishist.Columns.ANALYSISHISTNUM).Equals.Value
            .EndQuery;

        //Analysis Task configuration access
        private static IQuery _getAnalysisTaskByTaskNum = Select
            .From<analysistask>()
            .Where.Column(analysistask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Rewrites just the two tunable columns. Other task columns keep their stored values.
        /// </summary>
        private static IModifierQuery<analysistask> _updateAnalysisTask = Update<analysistask>
            .Set.Column(analysistask.Columns.PARALLELISM).Equals.Value
                .Column(analysistask.Columns.FLAGS).Equals.Value
            .Where.Column(analysistask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes by scheduled task number. DeleteAnalysisTask does not report how many rows were
        /// affected.
        /// </summary>
        private static IModifierQuery<analysistask> _deleteAnalysisTask = Delete<analysistask>
            .Where.Column(analysistask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        //Queuing Control
        private static IModifierQuery<analysisjob> _holdAnalysisJob = Update<analysisjob>
            .Set.Column(analysisjob.Columns.DISABLED).Equals.ConstantValue(1)
            .Where.Column(analysisjob.Columns.ANALYSISJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Releasing a job sets DISABLED back to 0, so it is runnable again.
        /// </summary>
        private static IModifierQuery<analysisjob> _releaseAnalysJob = Update<analysisjob>
            .Set.Column(analysisjob.Columns.DISABLED).Equals.ConstantValue(0)
            .Where.Column(analysisjob.Columns.ANALYSISJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// DISTINCT ITEMNUM with ascending order gives each item once, even when the file holds
        /// many of its pages.
        /// </summary>
        private static IQuery _selectItemnumsForFile = Select
            .Distinct.Columns(itemdatapage.Columns.ITEMNUM)
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
            .And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
            .OrderAscendingBy.Column(itemdatapage.Columns.ITEMNUM)
            .EndQuery;
    }
}
