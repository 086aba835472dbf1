/*
 * Runs one analysis job by walking its incomplete chunks. Each chunk is guarded by its own lock,
 * so two workers do not process the same chunk at once. Each chunk that has not yet started goes
 * to the chunk processor, along with a JobState shared across the chunks. When no incomplete
 * chunks remain and the run was not cancelled, the job is marked complete. The return value counts
 * the chunks finished in this call.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using System.Linq;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
  class AnalysisJobProcessor : IAnalysisJobProcessor
  {
    private readonly IPMSessionContext _context;
    private readonly IS3AnalysisDataAccess _dataAccess;
    private readonly IJobLockManager _jobLockManager;
    private readonly IAnalysisChunkProcessor _chunkProcessor;

    public AnalysisJobProcessor(IPMSessionContext context, IS3AnalysisDataAccess dataAccess)
      : this(context, dataAccess, new AnalysisChunkProcessor(context, dataAccess))
    {
    }

    internal AnalysisJobProcessor(IPMSessionContext context, IS3AnalysisDataAccess dataAccess, IAnalysisChunkProcessor chunkProcessor)
    {
      _context = context;
      _dataAccess = dataAccess;
      _jobLockManager = _context.Factory.GetJobLockManager();
      _chunkProcessor = chunkProcessor;
    }

    public long ProcessJob(S3AnalysisJob job, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      // One JobState per call, so the mounted platter and the heartbeat time are reused across
      // this job's chunks.
      var jobState = new JobState() { Job = job };
      jobState.Analyzer = GetAnalyzer(job);

      long chunksAnalyzed = 0;
      // The job status and heartbeat are written at most once per call, and only if a chunk is
      // actually started.
      var processingStatusUpdated = false;

      foreach (var identifiedChunk in _dataAccess.GetIncompleteChunksForJob(job.JobNum))
      {
        if (cancelToken.IsCancellationRequested)
        {
          return chunksAnalyzed;
        }
        
        using (var chunkLock = _jobLockManager.TryAcquireLock(_context, JobLockKey.MakeS3AnalysisChunkProcessingKey(identifiedChunk.ChunkNum)))
        {
          if (chunkLock == null)
          {
            // Skipping over this chunk because someone is already actively working on it
            continue;
          }
          
          // Re-read after the lock is held, because another worker may have started or finished
          // the chunk in the meantime; only NotStarted chunks are processed.
          var refreshedChunk = _dataAccess.Refresh(identifiedChunk);
          if (refreshedChunk.ChunkStatus == S3AnalysisChunkStatus.NotStarted)
          {
            if (!processingStatusUpdated)
            {
              _dataAccess.UpdateJobStatusAndHeartbeat(job.JobNum);
              processingStatusUpdated = true;
            }

            // A cancelled chunk returns false and is not counted.
            if (_chunkProcessor.ProcessChunk(jobState, refreshedChunk, progress, cancelToken))
              chunksAnalyzed++;
          }
        }
      }

      if (!cancelToken.IsCancellationRequested)
      {
        // Queried again rather than reusing the first list, because chunks skipped for their
        // locks, or taken by other workers, may still be pending.
        var stillToBeCompleted = _dataAccess.GetIncompleteChunksForJob(job.JobNum);

        if (!stillToBeCompleted.Any())
        {
          _context.Logger.FileTab.Write("Completed analysis job {0} for S3 disk group {1}", job.JobNum, job.DiskGroupNum);
          _dataAccess.UpdateJobCompletion(job.JobNum, S3AnalysisJobCompletionStatus.Complete);
        }
      }
      
      return chunksAnalyzed;
    }

    internal IS3FileAnalyzer GetAnalyzer(S3AnalysisJob job)
    {
      if (job.AnalysisType == S3AnalysisType.MetadataCheck)
      {
        return new S3FileMetadataAnalyzer();
      }

      // Only MetadataCheck is handled; any other type throws before any chunk is touched.
      throw new Exception($"Analysis Mode {(int)job.AnalysisType} not supported");
    }
  }
}
