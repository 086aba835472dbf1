/*
 * Runs every enabled rule against each of its disk groups at most once per calendar day per
 * instance. A single lock ensures only one worker sweeps the rules at a time. An error in one rule
 * is logged and the sweep continues with the next rule. The return value sums what the disk-group
 * processor reports.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
  class RuleProcessingPart : IS3DGProcessingPart
  {
    private readonly IPMSessionContext _context;
    private readonly IJobLockManager _jobLockManager;
    private readonly IS3AnalysisDataAccess _dataAccess;
    private readonly IRulexDgProcessor _rulexDgProcessor;

    /// <summary>
    /// Starts at DateTime.MinValue, so the first call on a new instance always sweeps.
    /// </summary>
    internal DateTime WhenRulesWereLastEvaluated { get; set; }

    public RuleProcessingPart(IPMSessionContext context)
      : this(context, new RulexDgProcessor(context))
    {
    }

    internal RuleProcessingPart(IPMSessionContext context, IRulexDgProcessor rulexDgProcessor)
    {
      _context = context;
      
      _jobLockManager = _context.Factory.GetJobLockManager();
      _dataAccess = _context.Factory.GetS3AnalysisDataAccess();
      _rulexDgProcessor = rulexDgProcessor;
    }
    
    public long PerformProcessing(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
    {
      var today = DateTime.Today;
      // Calendar dates are compared, so a sweep at 23:50 still allows another at 00:05 the next
      // day.
      var lastSweepDay = WhenRulesWereLastEvaluated;
      
      // Making the assumption that we don't need to do this more than once a day
      if (today == lastSweepDay.Date)
      {
        return 0;
      }

      progress?.Report(Strings.GetString("STR_S3DGA_PROCESSINGRULES"));

      using (var lockForRunningRules = _jobLockManager.TryAcquireLock(_context, JobLockKey.MakeSS3AnalysisRuleProcessingKey()))
      {
        if (lockForRunningRules == null)
        {
          // Someone else must be working on it
          return 0;
        }

        int result = 0;
        
        foreach (var rule in _dataAccess.GetAllRules())
        {
          if (cancelToken.IsCancellationRequested)
          {
            break;
          }

          if (rule.Disabled)
          {
            continue;
          }
          try
          {
            foreach (var dgNum in _dataAccess.GetDiskGroupNumsForRule(rule.RuleNum))
            {
              if (cancelToken.IsCancellationRequested)
              {
                // Breaks only the disk-group loop; the outer loop sees the same token and stops
                // before the next rule.
                break;
              }

              result += _rulexDgProcessor.ProcessDiskGroup(rule, dgNum, progress, cancelToken);
            }
          }
          catch (Exception ex)
          {
            _context.Logger.LogError(ex);
          }
        }

        // Set even when cancellation cut the sweep short, so later calls that day return 0. It is
        // not set when the lock was unavailable, so those calls retry.
        WhenRulesWereLastEvaluated = DateTime.Now;
        return result;
      }
    }
  }
}
