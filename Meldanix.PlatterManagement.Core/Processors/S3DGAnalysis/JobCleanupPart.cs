/*
 * Archives analysis jobs that are waiting for cleanup. For each candidate it takes a per-job
 * cleanup lock, re-reads the job, and only if the job is still PendingCleanup builds a history
 * record. That record combines the job's fields with totals summed over its chunks and is passed
 * to TransitionJobToHistory. A failure on one job is logged and the loop moves on to the next;
 * cancellation stops the loop before the next job.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
  class JobCleanupPart : IS3DGProcessingPart, IS3DGAdHocProcessingPart
  {
    private readonly IPMSessionContext _context;
    private readonly IJobLockManager _jobLockManager;
    private readonly IS3AnalysisDataAccess _dataAccess;

    public JobCleanupPart(IPMSessionContext context)
    {
      _context = context;
      
      _jobLockManager = _context.Factory.GetJobLockManager();
      _dataAccess = _context.Factory.GetS3AnalysisDataAccess();
    }

    public long PerformProcessing(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      progress?.Report(Strings.GetString("STR_S3DGA_CLEANINGUPJOBS"));

      int jobsCleanedUp = 0;

      foreach (var job in _dataAccess.GetAllJobsNeedingCleanup())
      {
        if (cancelToken.IsCancellationRequested)
        {
          break;
        }

        try
        {
          // The lock stops two workers from archiving the same job at once; a null lock means
          // someone else holds it.
          using (var jobLock = _jobLockManager.TryAcquireLock(_context, JobLockKey.MakeS3AnalysisJobCleanupKey(job.JobNum)))
          {
            if (jobLock == null)
            {
              // Skip this due to lack of ability to acquire lock
              continue;
            }

            // Job settings may have changed by the time we pick up the lock
            var jobToProcess = _dataAccess.RefreshJob(job);

            // A null refresh, or a status change since the listing, means the job no longer needs
            // cleanup.
            if (jobToProcess != null && jobToProcess.ProcessingStatus == S3AnalysisJobProcessingStatus.PendingCleanup)
            {
              if (ProcessJob(jobToProcess, progress, cancelToken))
                jobsCleanedUp++;
            }
          }
        }
        catch (Exception ex)
        {
          _context.Logger.LogError(ex);
        }
      }

      return jobsCleanedUp;
    }

    public bool ProcessJob(S3AnalysisJob job, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      progress?.Report(Strings.GetString("STR_S3DGA_CLEANINGUPJOB1", job.JobNum));

      var history = new S3AnalysisJobHistory
      {
        JobNum = job.JobNum,
        DiskGroupNum = job.DiskGroupNum,
        StartCriteria = job.StartCriteria,
        EndCriteria = job.EndCriteria,
        AnalysisType = job.AnalysisType,
        AnalysisFlags = job.AnalysisFlags,
        JobStarted = job.JobStarted,
        CompletionStatus = job.CompletionStatus,
      };

      // Counts come from the chunk rows rather than the job row, because each chunk records its
      // own totals when it completes.
      var combinedTotals = _dataAccess.GetJobTotalsFromChunks(job.JobNum);

      history.FilesProcessed = combinedTotals.FilesProcessed;
      history.BadFilesFound = combinedTotals.BadFilesFound;
      history.KBytesDownloaded = combinedTotals.KBytesDownloaded;
      history.MissingChecksums = combinedTotals.MissingChecksums;

      _dataAccess.TransitionJobToHistory(history);

      // Always reports success; failures show up only as exceptions, which PerformProcessing logs.
      return true;
    }
  }
}
