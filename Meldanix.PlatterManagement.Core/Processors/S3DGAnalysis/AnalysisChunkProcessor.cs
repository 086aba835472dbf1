/*
 * Analyzes the files of one job chunk. It fetches the files whose stored dates fall in the chunk's
 * window. For each file it refreshes the job heartbeat, mounts that file's platter when it differs
 * from the one cached in JobState, and runs the job's analyzer, recording any problems as bad
 * files. JobState is shared across the chunks of a job, so the mounted platter and the heartbeat
 * time carry over between chunks. A cancelled chunk returns false and is not marked complete.
 */
using System;
using System.Linq;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Types;
using System.Threading;
using Meldanix.Localization;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
  class AnalysisChunkProcessor : IAnalysisChunkProcessor
  {
    /// <summary>
    /// Minimum number of seconds between heartbeat writes to the data store.
    /// </summary>
    internal const int HeartbeatThresholdSeconds = 60;

    private readonly IPMSessionContext _context;
    private readonly IS3AnalysisDataAccess _dataAccess;
    private readonly IAccessProvider _accessProvider;

    public AnalysisChunkProcessor(IPMSessionContext context, IS3AnalysisDataAccess dataAccess)
    {
      _context = context;
      _dataAccess = dataAccess;
      
      // Fetched once and reused for every platter mount.
      _accessProvider = _context.Factory.GetAccessProvider();
    }

    public bool ProcessChunk(JobState jobState, S3AnalysisJobChunk chunk, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      progress?.Report(Strings.GetString("STR_S3DGA_PROCESSINGWORKFORJOB1", jobState.Job.JobNum));

      _context.Logger.FileTab.Write("Begin analyzing chunk {0} of job {1}", chunk.ChunkNum, chunk.JobNum);

      var startCriteria = chunk.StartCriteria;
      // Chunk ends are stored truncated to the second, so the upper bound moves to the next whole
      // second; an end of 10:15:30 becomes 10:15:31, which takes in a file stored at 10:15:30.7.
      var endCriteria = chunk.EndCriteria.StartOfNextSecond();
      var filesInChunk = _dataAccess.GetFilesInChunk(jobState.Job.DiskGroupNum, startCriteria, endCriteria);

      long filesProcessed = 0;
      long bytesDownloaded = 0;
      long badFilesFound = 0;

      foreach (var file in filesInChunk)
      {
        // Checked before each file, so a cancelled chunk returns without calling CompleteChunk.
        if (cancelToken.IsCancellationRequested)
        {
          return false;
        }

        // Runs before the mount and the analysis, so the heartbeat keeps advancing while a long
        // file list is worked through.
        UpdateJobHeartbeat(jobState, _dataAccess);
        EnsureCorrectPlatterState(jobState, file);

        var (successful, downloadedBytes, flaggedAsBad) = ProcessFile(jobState, file);

        if (!successful)
          filesProcessed++;   // An unsuccessful result may indicate we had an issue ensuring we had data
        bytesDownloaded += downloadedBytes;
        if (flaggedAsBad)
          badFilesFound++;
      }

      _context.Logger.FileTab.Write("Analyzed {0} files for chunk {1} (job {2})", filesInChunk.Count, chunk.ChunkNum, chunk.JobNum);
      // Records the total file count from the query together with the accumulated counters; this
      // is reached only after every file has been visited.
      _dataAccess.CompleteChunk(chunk.ChunkNum, filesInChunk.Count, filesProcessed, bytesDownloaded, badFilesFound);

      return true;
    }

    internal void EnsureCorrectPlatterState(JobState jobState, FileObject2 file)
    {
      // Remounts only when no platter is cached or the file lives on a different logical platter,
      // so a run of files from one platter shares a single mount.
      if (jobState.PlatterState == null || jobState.PlatterState.PlatterID.LogicalPlatterNum != file.LogicalPlatterNum)
      {
        var volumeAccess = _accessProvider.GetVolumeAccess(jobState.Job.DiskGroupNum, file.LogicalPlatterNum);
        var mounting = _context.Factory.GetMounting();
        var dgID = new DGPlatterID(volumeAccess.GetVolumeID(), 1L);
        var mountedPlatter = mounting.MountSpecificPlatter(volumeAccess, dgID, false);
        if (mountedPlatter == null)
        {
          throw new PlatterManagementException("Cannot mount platter " + dgID.ToLogString());
        }

        var platterManagementDataCache = _context.Factory.GetPlatterManagementDataCache();
        var s3Provider = platterManagementDataCache.S3ConfigCache.GetProviderForPlatter(_context, dgID);

        // Replaces the cached state as a whole, so the volume access, the mount and the S3
        // provider all refer to the same platter.
        jobState.PlatterState = new PlatterState() { PlatterID = dgID, VolumeAccess = volumeAccess, MountedPlatter = mountedPlatter, Provider = s3Provider };
      }
    }

    internal (bool successful, long downloadedBytes, bool flaggedAsBad) ProcessFile(JobState jobState, FileObject2 file)
    {
      var platterAccess = jobState.PlatterState.MountedPlatter.PlatterAccess;

      try
      {
        // Exceptions from the analysis are caught below and recorded as a ProcessingError bad
        // file, so one failing file does not stop the chunk.
        var (flags, problemDescription) = jobState.Analyzer.AnalyzeFile(_context, file, platterAccess, jobState.PlatterState.Provider);

        if (flags == S3BadFileType.None)
        {
          // A clean result clears any bad-file record stored for this file.
          _dataAccess.RemoveBadFile(file.Num);
          return (true, 0, false);    // Successful, no bytes counted here, no bad file
        }

        _context.Logger.FileTab.Write("Analysis found problem with file {0}: {1} - {2}", file.Num, flags, problemDescription);
        _dataAccess.InsertOrUpdateBadFile(jobState.Job.JobNum, file.Num, flags, problemDescription);
      }
      catch (Exception ex)
      {
        _context.Logger.LogError(ex);
        _dataAccess.InsertOrUpdateBadFile(jobState.Job.JobNum, file.Num, S3BadFileType.ProcessingError, ex.Message);
      }

      return (false, 0, false);
    }

    internal static void UpdateJobHeartbeat(JobState jobState, IS3AnalysisDataAccess dataAccess)
    {
      // The lock stops callers that share this JobState from both writing the heartbeat within one
      // interval.
      lock (jobState.HeartbeatLock)
      {
        var now = DateTime.Now;
        // LastHeartbeatUpdate starts at DateTime.MinValue, so the first call always writes. After
        // that, a call 45 seconds later skips and a call 60 seconds later writes.
        if ((now - jobState.LastHeartbeatUpdate).TotalSeconds >= HeartbeatThresholdSeconds)
        {
          dataAccess.UpdateJobHeartbeat(jobState.Job.JobNum);
          jobState.LastHeartbeatUpdate = DateTime.Now;
        }
      }
    }
  }

  internal class JobState
  {
    public S3AnalysisJob Job { get; set; }
    public IS3FileAnalyzer Analyzer { get; set; }
    public PlatterState PlatterState { get; set; }
    public object HeartbeatLock { get; } = new object();
    public DateTime LastHeartbeatUpdate { get; set; }
  }

  internal class PlatterState
  {
    public DGPlatterID PlatterID { get; set; }
    public PlatterManagement.Core.PlatterAccess.IDGVolumeAccess VolumeAccess { get; set; }
    public IMountedPlatterAccess MountedPlatter { get; set; }
    public S3Provider Provider { get; set; }
  }
}
