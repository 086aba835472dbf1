using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.MedicalRecords;
using static Meldanix.Data.FunctionExtensions;
using static Meldanix.Data.Update<FenteLor.mrrelevantdatejob>;

namespace Meldanix.Core.MedicalRecords.Data
{
    // <summary>
    // Data access for Medical Records relevant date jobs
    class RelevantDateJobDataAccess : DataAccessBase, IProcessingChunkDataAccessor
    {
        #region Querys and Modifiers
        /// <summary>
        /// Jobs come back in ascending job number, the order in which they were numbered.
        /// </summary>
        private static IQuery _getRelevantJobListByTaskID = Select
            .From<mrrelevantdatejob>()
            .Where
            .Column(mrrelevantdatejob.Columns.SCHEDTASKNUM).Equals.Value
            .OrderAscendingBy.Column(mrrelevantdatejob.Columns.RELDATEJOBNUM)
            .EndQuery;

        /// <summary>
        /// The status value is supplied by the caller; GetRelevantDateJobListForDocumentType passes
        /// 3, the same value that _markAllJobsCompleteByDocumentType writes. MAXROWCOUNT(1) limits
        /// the result to the lowest-numbered matching job, so the list holds zero or one entry.
        /// </summary>
        private static IQuery _getRelevantJobListByTaskIDandDocType = Select
            .From<mrrelevantdatejob>()
            .Where.MAXROWCOUNT(1)
            .And.Column(mrrelevantdatejob.Columns.SCHEDTASKNUM).Equals.Value
            .And.Column(mrrelevantdatejob.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(mrrelevantdatejob.Columns.STATUS).Equals.Value
            .OrderAscendingBy.Column(mrrelevantdatejob.Columns.RELDATEJOBNUM)
            .EndQuery;

        /// <summary>
        /// Status is a parameter, so one query serves both the Paused and the Scheduled lookup.
        /// </summary>
        private static IQuery _getNextRelevantJobByTaskIDAndStatus = Select
            .From<mrrelevantdatejob>()
            .Where.MAXROWCOUNT(1)
            .And.Column(mrrelevantdatejob.Columns.SCHEDTASKNUM).Equals.Value
            .And.Column(mrrelevantdatejob.Columns.STATUS).Equals.Value
            .OrderAscendingBy.Column(mrrelevantdatejob.Columns.RELDATEJOBNUM)
            .EndQuery;

        /// <summary>
        /// Both the job number and the document type must match, so a job number paired with the
        /// wrong type deletes nothing.
        /// </summary>
        private static IModifierQuery<mrrelevantdatejob> _deleteRelevantJob = Meldanix.Data.Delete<mrrelevantdatejob>
            .Where.Column(mrrelevantdatejob.Columns.RELDATEJOBNUM).Equals.Value
                        .And.Column(mrrelevantdatejob.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every job of the task, whatever its status, not only scheduled ones.
        /// </summary>
        private static IModifierQuery<mrrelevantdatejob> _deleteRelevantJobByTaskID = Meldanix.Data.Delete<mrrelevantdatejob>
            .Where.Column(mrrelevantdatejob.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Sets status 3 on every job of the task and document type, whatever its current status,
        /// including jobs already cancelled.
        /// </summary>
        private static IModifierQuery<mrrelevantdatejob> _markAllJobsCompleteByDocumentType = Meldanix.Data.Update<mrrelevantdatejob>
            .Set.Column(mrrelevantdatejob.Columns.STATUS).Equals.ConstantValue(3L)
            .Where.Column(mrrelevantdatejob.Columns.SCHEDTASKNUM).Equals.Value
            .And.Column(mrrelevantdatejob.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The result is read as the item data maximum; GetMaxDocumentIDForDocumentType converts it
        /// to long.
        /// </summary>
        private static readonly IQuery _selectMaxDocumentIDForDocumentType = Select
            .Columns(FunctionExtensions.SQLMaxOf(itemdata.Columns.ITEMNUM))
            .From<itemdata>()
            .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// When GetIDRanges is called with minDocID &lt;= 0, this value minus one becomes its
        /// exclusive lower bound, so the smallest ID is still inside the first range.
        /// </summary>
        private static readonly IQuery _selectMinDocumentIDForDocumentType = Select
            .Columns(FunctionExtensions.SQLMinOf(itemdata.Columns.ITEMNUM))
            .From<itemdata>()
            .Where.Column(itemdata.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        // ParameterInfo.Default.DataType signifies an Integer datatype, needed to resolve "no value supplied for parameter.0.0" for Oracle
        private static readonly CompiledOperation _insertMissingClinicalMetaData = new CompiledOperation(
            @"INSERT INTO dranerel.clinicalmetadata(itemnum, relevantdate, flags) 
              SELECT dranerel.itemdata.itemnum, dranerel.itemdata.itemdate, 0 FROM 
              dranerel.itemdata WHERE dranerel.itemdata.itemtypenum = ? and dranerel.itemdata.itemnum > ? and dranerel.itemdata.itemnum <= ?
              AND NOT EXISTS (SELECT dranerel.clinicalmetadata.itemnum FROM dranerel.clinicalmetadata WHERE dranerel.clinicalmetadata.itemnum = dranerel.itemdata.itemnum)",
              new[] { new ParameterInfo(DataType.Default, 0), new ParameterInfo(DataType.Default, 0), new ParameterInfo(DataType.Default, 0) }
        );

        // ParameterInfo.Default.DataType signifies an Integer datatype, needed to resolve "no value supplied for parameter.0.0" for Oracle
        private static readonly CompiledOperation _getRelevantDateItemChunkIDsMSSQL = new CompiledOperation(
            @"SELECT itemdata.itemnum, itemdata.itemtypenum FROM 
              (SELECT ROW_NUMBER() OVER(ORDER BY dranerel.itemdata.itemnum) AS RowNR, dranerel.itemdata.itemnum, dranerel.itemdata.itemtypenum 
              FROM dranerel.itemdata WHERE dranerel.itemdata.itemtypenum = ? AND dranerel.itemdata.itemnum > ?) AS itemdata 
              WHERE RowNR % ? = 0",
              new[] { new ParameterInfo(DataType.Default, 0), new ParameterInfo(DataType.Default, 0), new ParameterInfo(DataType.Default, 0) }
        );

        // ParameterInfo.Default.DataType signifies an Integer datatype, needed to resolve "no value supplied for parameter.0.0" for Oracle
        private static readonly CompiledOperation _getRelevantDateItemChunkIDsOracle = new CompiledOperation(
            @"SELECT itemnum, itemtypenum FROM 
              (SELECT dranerel.itemdata.itemnum, dranerel.itemdata.itemtypenum, ROW_NUMBER() OVER(ORDER BY dranerel.itemdata.itemnum) rn 
              FROM dranerel.itemdata WHERE dranerel.itemdata.itemtypenum = ? AND dranerel.itemdata.itemnum > ? ORDER BY itemnum) 
              WHERE MOD(rn, ?) = 0",
              new[] { new ParameterInfo(DataType.Default, 0), new ParameterInfo(DataType.Default, 0), new ParameterInfo(DataType.Default, 0) }
        );
        #endregion

        // <summary>
        // Initializes a new instance of the data access object.
        // <param name="dataSourceName">the data source name.</param>
        internal RelevantDateJobDataAccess(string dataSourceName) : base(dataSourceName) { }

        // <summary>
        // Gets the relevant date job list based on the Task ID. 
        // </summary>
        // <param name="taskID">The tasknum to search of the mrrelevantdatejob.</param>
        // <returns>The relevant date job for the task identifier.</returns>
        internal RelevantDateJobList GetRelevantDateJobList(long taskID)
        {
            // An empty list is returned when the task has no jobs.
            var jobs = new RelevantDateJobList();
            jobs.AddRange(
                _getRelevantJobListByTaskID.ExecuteList(NewDataOperation(), taskID)
                    .Convert(ado => new RelevantDateJob(DataSourceName, ado.GetDataObject<mrrelevantdatejob>()))
            );

            return jobs;
        }

        // <summary>
        // Gets the relevant date job list based on the Task ID and document type. 
        // </summary>
        // <param name="taskID">The tasknum to search of the mrrelevantdatejob.</param>
        // <returns>The relevant date job for the task identifier.</returns>
        internal RelevantDateJobList GetRelevantDateJobListForDocumentType(long taskID, long docTypeID)
        {
            var jobs = new RelevantDateJobList();
            jobs.AddRange(
                _getRelevantJobListByTaskIDandDocType.ExecuteList(NewDataOperation(), taskID, docTypeID, 3L)
                    .Convert(ado => new RelevantDateJob(DataSourceName, ado.GetDataObject<mrrelevantdatejob>()))
            );

            return jobs;
        }

        // <summary>
        // Gets the next relevant date job that is paused or scheduled. 
        // </summary>
        // <param name="taskID">The tasknum to search of the mrrelevantdatejob.</param>
        // <returns>The relevant date job for the task identifier.</returns>
        internal RelevantDateJob GetNextRelevantDateJob(long taskID)
        {
            // Get first job the may have been suspended No state changes, really not sure when this would happen. Future proofing for Hotfix.
            AggregateDataObject retval = _getNextRelevantJobByTaskIDAndStatus.Execute(NewDataOperation(), taskID, (long)RelevantDateJobStatus.Paused);

            // Paused jobs are resumed before any Scheduled job is started. Within each status the
            // lowest RELDATEJOBNUM comes first.
            if (retval == null)
            {
                // Get next job scheduled to be processed
                retval = _getNextRelevantJobByTaskIDAndStatus.Execute(NewDataOperation(), taskID, (long)RelevantDateJobStatus.Scheduled);
                // Null means the task has no Paused or Scheduled job left.
                if (retval == null) { return null; }
            }

            return new RelevantDateJob(DataSourceName, retval.GetDataObject<mrrelevantdatejob>());
        }

        // <summary>
        // Gets the maximum document ID for the specified document type. 
        // </summary>
        // <param name="documentTypeID">The ID of the specified document type.</param>
        // <returns>The maximum doc ID for the specified document type.</returns>
        internal long GetMaxDocumentIDForDocumentType(long documentTypeID)
        {
            return Convert.ToInt64(_selectMaxDocumentIDForDocumentType.Execute(NewDataOperation(), documentTypeID).GetSqlMax(itemdata.Columns.ITEMNUM));
        }

        // <summary>
        // Gets the minimum document ID for the specified document type. 
        // </summary>
        // <param name="documentTypeID">The ID of the specified document type.</param>
        // <returns>The minimum doc ID for the specified document type.</returns>
        internal long GetMinDocumentIDForDocumentType(long documentTypeID)
        {
            return Convert.ToInt64(_selectMinDocumentIDForDocumentType.Execute(NewDataOperation(), documentTypeID).GetSqlMin(itemdata.Columns.ITEMNUM));
        }

        // <summary>
        // Inserts missing metadata (needed for queuing purposes) for the for the specified document type. 
        // </summary>
        // <param name="documentTypeID">The ID of the specified document type.</param>
        // <returns>The rows affected</returns>
        internal long InsertMissingClinicalMetaDataForDocumentType(long documentTypeID, long minDocID, long maxDocID)
        {
            // The range is (minDocID, maxDocID]: the lower ID is excluded and the upper is
            // included, matching the bounds list built by GetIDRanges. NOT EXISTS skips items that
            // already have a row, so running the same range again inserts nothing new.
            return NewDataOperation().ExecuteNonQuery(_insertMissingClinicalMetaData, documentTypeID, minDocID, maxDocID);
        }

        // <summary>
        // Gets the item IDs for the specified DocType.
        // </summary>
        // <param name="docTypeID">The Doc Type ID for the specified document type.</param>
        // <param name="minDocID">The min documnt ID for the specific Job.</param>
        // <param name="chunkSize">The number of documents to process for this job.</param>
        // <returns>The lower bound followed by the upper bounds of the ID ranges.</returns>
        public IList<long> GetIDRanges(long docTypeID, long minDocID, long chunkSize)
        {
            // The capacity is the chunk size, not the number of bounds. Convert.ToInt32 throws if
            // chunkSize exceeds int.MaxValue, and the List constructor throws if it is negative.
            IList<long> retList = new List<long>(Convert.ToInt32(chunkSize));

            // First chunk will only have the Min of the range.  The others will represent the upper bound of the range
            // The idea is to create a list of upper bounds to be splitting at the database
            if (minDocID <= 0)
            {
                /* If this is the 1st job, there is a chance the Minimum Doc Id may not be in the chunk ranges since
                 * the query below is based on RowNum.  If the Min Doc Id does not fall on the boundry, we're missing 
                 * that 1st Doc Id, therefore we decrement the Minimum by 1. Note this is not an issue with recently 
                 * imported docs as the "Add the ID to the queue" work will use logic below and be in the first chunk and
                 * properly serve up the range for job and will always result in 1 job for the time being.  Future proofed
                 * for if this algorithm changes.
                 */
                minDocID = GetMinDocumentIDForDocumentType(docTypeID) - 1;
            }

            // The first entry is an exclusive lower bound, because the chunk query matches itemnum
            // > minDocID. Each later entry is an inclusive upper bound. For example, with minDocID
            // 100, item IDs 101..350 and chunkSize 100, the rows numbered 100 and 200 are
            // returned, so the list is [100, 200, 300]. IDs after the last full multiple of
            // chunkSize (301..350 here) add no bound to the list.
            retList.Add(minDocID);

            // Any provider other than Oracle gets the SQL Server syntax.
            CompiledOperation queryToUse = (DatabaseProvider.Oracle == Database.Properties.DatabaseProvider)
                ? _getRelevantDateItemChunkIDsOracle
                : _getRelevantDateItemChunkIDsMSSQL;

            // The parameters bind in order: document type, exclusive lower ID, then the modulus
            // used to pick every chunkSize-th row. A chunkSize of zero makes the modulus fail in
            // the database.
            using (var sqlReader = NewDataOperation().ExecuteReader(queryToUse, docTypeID, minDocID, chunkSize))
            {
                while (sqlReader.Read())
                    retList.Add(Convert.ToInt64(sqlReader.GetValue(0)));
            }

            return retList;
        }

        // <summary>
        // Marks all Jobs within a task as complete. 
        // Scenerio:  This will only be used if a disposition query fails or if a
        //            cancel is initiated while the Job is scheduled (not running)
        //            because a cancel on a running job marks it complete.
        // <param name="taskID">The Task ID.</param>
        // <param name="documentTypeID">The document type ID.</param>
        internal void MarkAllJobsAsComplete(long taskID, long documentTypeID)
        {
            _markAllJobsCompleteByDocumentType.Execute(NewDataOperation(), taskID, documentTypeID);
        }

        // <summary>
        // Deletes any scheduld jobs from within the task.
        // <param name="taskID">The tasknum to search of the mrrelevantdatejob.</param>
        internal bool DeleteScheduledJobs(long taskID)
        {
            // any non-descript data operation is fine to use here since we are deleting by query
            long rowsAffected = _deleteRelevantJobByTaskID.Execute(NewDataOperation(), taskID);

            // True when at least one row was removed; false when the task had no jobs.
            return rowsAffected > 0L;

        }

        // <summary>
        // Saves the relevant date job list.
        // <params name="relevantDateJobs">The list of chunks.</param>
        internal void SaveRelevantDateJobList(RelevantDateJobList jobList)
        {
            // All jobs are saved under one transaction scope. If any Save throws, Commit is
            // skipped, so the list is not committed as a whole.
            using (var scope = ObtainTransactionScope())
            {
                jobList.SafeForEach((job) =>
                {
                    Save(job);
                });

                // Commit transaction
                scope.Commit();
            }
        }

        // <summary>
        // Updates the relevant job.
        // Scenerio: This will only be used to cancel a job that has not completed.
        // <params name="job">The mrrelevantdatejob object.</param>
        internal void UpdateJob(mrrelevantdatejob job)
        {
            // The row is matched by job number alone, so the job's other columns do not narrow
            // which row is written.
            WhereClause where = new WhereClause();
            where.Add(mrrelevantdatejob.Columns.RELDATEJOBNUM, job.reldatejobnum);
            NewDataOperation().Update(job, where);
        }

        // <summary>
        // Cleans up the job if the worker stops for any reason
        // Scenerio: Since only 1 machine should be able to process (cancel or reset) a job due to his funcitons work under a global (machine) lock, it would not matter which machine pulled the job 
        //           nor the hostname of the machine
        // <params name="job">The mrrelevantdatejob object.</param>
        internal void CancelJobIfRunning(long jobID)
        {
            // Running steps are cancelled before the job row, so the job is never marked Cancelled
            // while its steps are still in progress.
            RelevantDateJobStepDataAccess relevantDateJobStepDataAccess = new RelevantDateJobStepDataAccess(DataSourceName);
            // Cancels all Job Steps that are currently in progress
            relevantDateJobStepDataAccess.CancelJobStepsIfRunning(jobID);
            _cancelRunningJob.Execute(NewDataOperation(), jobID);
        }

        // Cancels Job.  Need to include status of < 3 because if the worker does not determine in time that the job has been cancelled
        // we should cancel it if it is running (multiple machine check).  However, if it is no longer running (completed or cancelled),
        // we should not overwrite that status
        private static IModifierQuery<mrrelevantdatejob> _cancelRunningJob = Meldanix.Data.Update<mrrelevantdatejob>
            .Set.Column(mrrelevantdatejob.Columns.STATUS).Equals.ConstantValue((long)RelevantDateJobStatus.Cancelled)
            .Where.Column(mrrelevantdatejob.Columns.RELDATEJOBNUM).Equals.Value
            .And
            .BeginScope
            .Column(mrrelevantdatejob.Columns.STATUS).Equals.ConstantValue((long)RelevantDateJobStatus.Scheduled)
            .Or
            .Column(mrrelevantdatejob.Columns.STATUS).Equals.ConstantValue((long)RelevantDateJobStatus.Paused)
            .Or
            .Column(mrrelevantdatejob.Columns.STATUS).Equals.ConstantValue((long)RelevantDateJobStatus.Processing)
            .EndScope
            .EndQuery;

    }
}
