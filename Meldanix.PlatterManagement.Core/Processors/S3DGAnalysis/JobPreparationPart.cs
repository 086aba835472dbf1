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
  /// <summary>
  /// Splits a job's day range into chunks of at most ChunkSize files, each bounded by whole
  /// seconds.
  /// </summary>
  class JobPreparationPart : IS3DGProcessingPart, IS3DGAdHocProcessingPart
  {
    /// <summary>
    /// A chunk aims for this many files; its real size depends on where DateStored values fall.
    /// </summary>
    internal const int DefaultChunkSize = 10_000;

    private readonly IPMSessionContext _context;
    private readonly IJobLockManager _jobLockManager;
    private readonly IS3AnalysisDataAccess _dataAccess;
    
    internal int ChunkSize { get; set; } = DefaultChunkSize;

    public JobPreparationPart(IPMSessionContext context)
    {
      _context = context;
      
      _jobLockManager = _context.Factory.GetJobLockManager();
      _dataAccess = _context.Factory.GetS3AnalysisDataAccess();
    }
    
    public long PerformProcessing(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      progress?.Report(Strings.GetString("STR_S3DGA_PREPARINGJOBS"));

      int jobsPrepared = 0;

      foreach (var job in _dataAccess.GetAllJobsNeedingPreparation())
      {
        if (cancelToken.IsCancellationRequested)
        {
          break;
        }
        
        try
        {
          using (var jobLock = _jobLockManager.TryAcquireLock(_context, JobLockKey.MakeS3AnalysisJobPreparationKey(job.JobNum)))
          {
            if (jobLock == null)
            {
              // Skip this due to lack of ability to acquire lock
              continue;
            }

            // Job settings may have changed by the time we pick up the lock
            var jobToProcess = _dataAccess.RefreshJob(job);

            // Only PendingStart jobs are prepared, which keeps preparation from running twice.
            if (jobToProcess != null && jobToProcess.ProcessingStatus == S3AnalysisJobProcessingStatus.PendingStart)
            {
              if (ProcessJob(jobToProcess, progress, cancelToken))
                jobsPrepared++;
            }
          }
        }
        catch (Exception ex)
        {
          _context.Logger.LogError(ex);
        }
      }

      return jobsPrepared;
    }

    public bool ProcessJob(S3AnalysisJob job, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      progress?.Report(Strings.GetString("STR_S3DGA_PREPARINGJOB1", job.JobNum));

      // Criteria are widened to whole days, e.g. 2 to 3 becomes 2 00:00:00.000 to 3 23:59:59.999.
      var startCriteria = job.StartCriteria.StartOfDay();
      var endCriteria = job.EndCriteria.EndOfDay();
      if (startCriteria > endCriteria)
      {
        _context.Logger.LogError($"Invalid criteria ({startCriteria}, {endCriteria}) for S3 Analysis Job {job.JobNum}");
        return false;
      }

      var potentialChunkStart = startCriteria;

      // If this job has already created chunks, then start at the end of the last one
      var lastProcessedFileDate = _dataAccess.GetLastChunkEnd(job.JobNum);
      // Preparation can resume after cancellation: chunking restarts at the second after the last
      // stored chunk end.
      if (lastProcessedFileDate.HasValue)
      {
        potentialChunkStart = lastProcessedFileDate.Value.StartOfNextSecond();
      }

      while (potentialChunkStart <= endCriteria)
      {
        if (cancelToken.IsCancellationRequested)
        {
          return false;
        }

        var firstFileInChunk = _dataAccess.GetFirstFileFromDateTimeOnward(potentialChunkStart, job.DiskGroupNum);
        // A null first file or one past the range ends chunking normally, and the job still moves
        // to Processing.
        if (firstFileInChunk == null || firstFileInChunk.DateStored > endCriteria)
        {
          // We have either processed all the files or the rest of the files are later than the requested date range
          break;
        }

        var chunkEnd = GetChunkEnd(firstFileInChunk, potentialChunkStart, endCriteria);

        _dataAccess.InsertChunk(new S3AnalysisJobChunk
        {
          JobNum = job.JobNum,
          StartCriteria = potentialChunkStart,
          EndCriteria = chunkEnd.StartOfSecond(),
          ChunkStatus = S3AnalysisChunkStatus.NotStarted,
        });

        var nextIterationStart = chunkEnd.StartOfNextSecond();
        // Guards against an endless loop if a chunk end would not move the start forward.
        if (nextIterationStart <= potentialChunkStart)
        {
          _context.Logger.LogError($"Error: Criteria stuck at {startCriteria} when preparing S3 Analysis Job {job.JobNum}");
          return false;
        }

        potentialChunkStart = nextIterationStart;
      }
      
      // Reached only when the whole range is chunked; a cancel leaves the job PendingStart, to
      // resume later.
      _dataAccess.UpdateProcessingStatus(job.JobNum, S3AnalysisJobProcessingStatus.Processing);
      return true;
    }

    /// <summary>
    /// Picks the DateStored of about the ChunkSize-th file from chunkStart, capped at endCriteria.
    /// </summary>
    internal DateTime GetChunkEnd(FileObject2 firstFileInChunk, DateTime chunkStart, DateTime endCriteria)
    {
      var lastDate = _dataAccess.GetLastDatestoredForChunk(firstFileInChunk.DiskGroupNum, chunkStart, ChunkSize);
      if (!lastDate.HasValue)
      {
        // Fall back on collecting only the first entry directory if we can't find the last date stored of a full chunk
        return firstFileInChunk.DateStored;
      }

      if (lastDate.Value > endCriteria)
      {
        // The found date is past the criteria, then just use the criteria
        return endCriteria;
      }
      
      return lastDate.Value;
    }
  }
}
