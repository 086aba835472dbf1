using Meldanix.Data.Legacy;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.Applications.DICOM.Data
{
    /// <summary>
    /// Data access for the thumbnail job queue; every returned job has already been locked by this
    /// caller.
    /// </summary>
    internal sealed class DICOMThumbnailRetrievalJobDataAccess : DataAccessBase
    {
        private readonly Session _session;

        internal DICOMThumbnailRetrievalJobDataAccess(Session session) : base(session.DataSourceName)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
        }

        /// <summary>
        /// Attaches this instance's session to the data operation state.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // initially in place for legacy reasons.. 
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Gets the next download job.
        /// </summary>
        /// <returns></returns>
        internal DICOMThumbnailRetrievalJob GetNextJobInProcessOrPending()
        {
            // At most 100 rows; if all are locked by other workers, null is returned even when
            // more jobs exist beyond them.
            DataObjectList<DICOMThumbnailRetrievalJob> jobs = _selectJobsPendingOrInProcess.ExecuteListAs<DataObjectList<DICOMThumbnailRetrievalJob>>(NewDataOperation());

            foreach (var nextJob in jobs)
            {
                // TryLock lets several schedulers share the queue; a job another worker holds is
                // skipped rather than waited on.
                if (nextJob.TryLock())
                {
                    return nextJob;
                }

                Logger.ILogger.LogWithExtraValues(LogLevel.Trace, "trace",
                    $"DICOM Thumbnail job {nextJob.ID} is currently locked. Getting next job...",
                    new Dictionary<string, object> { { "Context", "DICOM Thumbnail Retrieval" } });

            }
            return null;
        }

        /// <summary>
        /// maxErrorDateTime is the back-off cutoff: only jobs whose last completion is earlier are
        /// retried.
        /// </summary>
        internal DICOMThumbnailRetrievalJob GetNextJobInError(DateTime maxErrorDateTime)
        {
            DataObjectList<DICOMThumbnailRetrievalJob> jobs = _selectJobsInError.ExecuteListAs<DataObjectList<DICOMThumbnailRetrievalJob>>(
                NewDataOperation(), maxErrorDateTime);

            foreach (var nextJob in jobs)
            {
                // Expired error jobs are purged as they are met, so the queue shrinks even when
                // nothing gets locked.
                if (nextJob.HasExpired())
                {
                    Delete(nextJob);
                    continue;
                }

                if (nextJob.TryLock())
                {
                    return nextJob;
                }
                Logger.ILogger.LogWithExtraValues(LogLevel.Trace, "trace",
                    $"DICOM Thumbnail job {nextJob.ID} is currently locked. Getting next job...",
                    new Dictionary<string, object> { { "Context", "DICOM Thumbnail Retrieval" } });
            }
            return null;
        }

        /// <summary>
        /// Select the next job in the queue which is not completed or force completed successfully, OR in process.
        /// 
        /// Query Results: This query will pull back jobs which:
        ///   Job Type == DICOM Thumbnail Retrieval
        ///   PROCSTAT is NotStarted, OR InProcess
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _selectJobsPendingOrInProcess =
            Meldanix.Data.StaticQuery.Select
                .From<FenteLor.rrjob>()
                .Where.Column(FenteLor.rrjob.Columns.JOBTYPE).Equals.ConstantValue(DICOMThumbnailRetrievalJob.JOB_TYPE)
                    .And.BeginScope
                        .Column(FenteLor.rrjob.Columns.PROCSTAT).Equals.ConstantValue((long)DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.NotStarted)
                        .Or.Column(FenteLor.rrjob.Columns.PROCSTAT).Equals.ConstantValue((long)DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.InProcess)
                    .EndScope
                .And.MAXROWCOUNT(100)
                .OrderDescendingBy.Column(FenteLor.rrjob.Columns.PROCSTAT)
                .OrderAscendingBy.Column(FenteLor.rrjob.Columns.JOBNUM)
                .EndQuery;

        /// <summary>
        /// Select the next error job in the queue which is ready to requeued.
        /// 
        /// Query Results: This query will pull back jobs which:
        ///   Job Type == DICOM Thumbnail Retrieval
        ///   PROCSTAT is StandardError, OR FatalError
        ///   Date is less than the calculated date
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _selectJobsInError =
            Meldanix.Data.StaticQuery.Select
                .From<FenteLor.rrjob>()
                .Where.Column(FenteLor.rrjob.Columns.JOBTYPE).Equals.ConstantValue(DICOMThumbnailRetrievalJob.JOB_TYPE)
                    .And.BeginScope
                        .Column(FenteLor.rrjob.Columns.PROCSTAT).Equals.ConstantValue((long)DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.StandardError)
                        .Or.Column(FenteLor.rrjob.Columns.PROCSTAT).Equals.ConstantValue((long)DICOMThumbnailRetrievalJob.DICOMThumbnailRetrievalJobStatus.FatalError)
                        .EndScope
                .And.Column(FenteLor.rrjob.Columns.DATECOMPLETED).LessThan.Value  //Do not select jobs which are yet to be ready for requeue, this is a back-off method.
                .And.MAXROWCOUNT(100)
                .OrderAscendingBy.Column(FenteLor.rrjob.Columns.PROCSTAT)
                .OrderAscendingBy.Column(FenteLor.rrjob.Columns.DATECOMPLETED) // Then Recency
                .EndQuery;
    }
}
