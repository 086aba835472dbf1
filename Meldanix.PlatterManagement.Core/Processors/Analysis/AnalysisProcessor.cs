/*
 * Runs one pass of the analysis queue. If it gets the rule-processing lock, the rule manager first
 * evaluates rules, using a cloned context with its own log prefix. It then works through the
 * runnable jobs, taking a per-volume lock for each and running a volume analyzer with the
 * configured parallelism. The rule lock is released before the job loop starts. The return value
 * is the number of jobs whose result was not Undetermined.
 */
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Processors;
using Meldanix.Localization;
using System;
using System.Threading;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    internal class AnalysisProcessor : IQueueProcessor
    {
        IPMSessionContext _context;
        AnalysisTaskConfiguration _taskConfiguration;

        internal AnalysisProcessor(IPMSessionContext context, AnalysisTaskConfiguration analysisTaskConfiguration)
        {
            _context = context;
            _taskConfiguration = analysisTaskConfiguration;
        }

        public long ProcessQueue(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
        {
            long successCount = 0;

            IAnalysisDataAccess dataAccess = _context.Factory.GetAnalysisDataAccess();
            IJobLockManager lockManager = _context.Factory.GetJobLockManager();

            // When TryAcquireLock returns null, rule evaluation is skipped and logged, but the
            // queued jobs are still processed below.
            using (JobLock lck = lockManager.TryAcquireLock(_context, JobLockKey.MakeCoreAnalysisRuleKey()))
            {
                if (lck != null)
                {
                    IAnalysisRuleManager arm = _context.Factory.Analysis.GetAnalysisRuleManager();
                    arm.EvaluateRules(_context.Clone("Analysis Rule Processing - "), cancelToken);

                    // A cancel during rule evaluation returns 0 before any job runs; the using
                    // block still releases the rule lock.
                    if (cancelToken.IsCancellationRequested)
                    {
                        return 0;
                    }
                }
                else
                {
                    _context.Logger.FileTab.Write("Skipped rule processing: failed to acquire rule-processing lock");
                }
            }

            // This count only drives the early exit and the log line; the jobs are fetched by a
            // separate query, so the loop may see a different set.
            long runnableJobCount = dataAccess.GetRunnableAnalysisJobCount();
            if (runnableJobCount == 0)
            {
                _context.Logger.FileTab.Write("No jobs to process");
                return 0;
            }
            _context.Logger.FileTab.Write($"Processing jobs: {runnableJobCount} in queue");

            foreach (AnalysisJob job in dataAccess.GetRunnableAnalysisJobs())
            {
                if (cancelToken.IsCancellationRequested)
                {
                    break;
                }

                // The lock key is the disk group plus logical volume, so a job whose volume lock
                // cannot be taken is skipped for this pass and logged.
                JobLockKey key = JobLockKey.MakeCoreAnalysisKey(job.DiskGroupNum, job.LogicalPlatterNum);
                using (JobLock lck = lockManager.TryAcquireLock(_context, key))
                {
                    if (lck != null)
                    {
                        // The job is read again under the lock because the listed copy may be
                        // stale: it may have been deleted or disabled after the list was fetched.
                        AnalysisJob currentJob = dataAccess.GetAnalysisJob(job.AnalysisJobNum);
                        if (currentJob == null)
                        {
                            _context.Logger.FileTab.Write($"Could not process job {job.AnalysisJobNum}: job no longer exists");
                            // continue leaves the using block, so the volume lock is still
                            // disposed.
                            continue;
                        }
                        if (currentJob.Disabled)
                        {
                            _context.Logger.FileTab.Write($"Could not process job {job.AnalysisJobNum}: job was disabled");
                            continue;
                        }

                        if (progress != null)
                        {
                            progress.Report(new TaskProgressInfo($"{Strings.GetString("STR_PM_PROCESSING_ANALYSIS_JOB", currentJob.AnalysisJobNum, currentJob.DiskGroupNum, currentJob.LogicalPlatterNum)}"));
                        }

                        AnalysisJobConfiguration jobConfig = new AnalysisJobConfiguration(_context, currentJob);
                        var analyzer = _context.Factory.Analysis.GetVolumeAnalyzer(jobConfig);
                        // The configured parallelism is converted to int with an explicit cast
                        // before it is passed to the analyzer.
                        VolumeAnalyzerResults results = analyzer.PerformAnalysis(cancelToken, parallelism: (int)_taskConfiguration.Parallelism);
                        // Undetermined adds nothing and any other result adds one; three jobs with
                        // one Undetermined result give successCount 2.
                        successCount += results.Result == Common.Core.Model.PlatterManagement.AnalysisResult.Undetermined ? 0 : 1;
                    }
                    else
                    {
                        _context.Logger.FileTab.Write($"Could not process job {job.AnalysisJobNum}: failed to acquire analysis lock for volume [{job.DiskGroupNum}:{job.LogicalPlatterNum}]");
                    }
                }
            }

            // The queue is counted again so the summary shows what remains, including jobs skipped
            // for locks, disabled state or cancellation.
            runnableJobCount = dataAccess.GetRunnableAnalysisJobCount();
            if (cancelToken.IsCancellationRequested)
            {
                _context.Logger.FileTab.Write($"Canceled while processing jobs: {successCount} processed successfully, {runnableJobCount} remaining in queue");
            }
            else
            {
                _context.Logger.FileTab.Write($"Finished processing jobs: {successCount} processed successfully, {runnableJobCount} remaining in queue");
            }

            return successCount;
        }
    }
}
