/*
 * Hands each job that is waiting for processing to the job processor and adds up the chunks it
 * completes. An exception from one job is logged and stored as that job's last error, and the loop
 * continues with the next job. Cancellation stops the loop before the next job.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
  class JobProcessingPart : IS3DGProcessingPart
  {
    private readonly IPMSessionContext _context;
    private readonly IS3AnalysisDataAccess _dataAccess;
    private readonly IAnalysisJobProcessor _jobProcessor;
    
    public JobProcessingPart(IPMSessionContext context)
    {
      _context = context;
      
      _dataAccess = _context.Factory.GetS3AnalysisDataAccess();
      _jobProcessor = new AnalysisJobProcessor(_context, _dataAccess);
    }

    // Constructor for testing to inject mocks
    internal JobProcessingPart(IPMSessionContext context, IAnalysisJobProcessor jobProcessor)
    {
      _context = context;

      _dataAccess = _context.Factory.GetS3AnalysisDataAccess();
      _jobProcessor = jobProcessor;
    }

    public long PerformProcessing(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      progress?.Report(Strings.GetString("STR_S3DGA_PROCESSINGJOBS"));

      long chunksProcessed = 0;

      // There is no job-level lock here; exclusive access comes from the per-chunk locks inside
      // the job processor.
      foreach (var prepJob in _dataAccess.GetAllJobsNeedingProcessing())
      {
        if (cancelToken.IsCancellationRequested)
        {
          break;
        }

        try
        {
          // A cancelled job returns the chunks it finished so far, and these still add to the
          // total.
          chunksProcessed += _jobProcessor.ProcessJob(prepJob, progress, cancelToken);
        }
        catch (Exception ex)
        {
          _context.Logger.LogError(ex);
          _dataAccess.UpdateJobLastError(prepJob.JobNum, ex.Message);
        }
      }

      return chunksProcessed;
    }
  }
}
