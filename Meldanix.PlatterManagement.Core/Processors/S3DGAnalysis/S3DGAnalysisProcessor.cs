/*
 * Runs the four S3 disk group analysis parts in a fixed order, passing over them until cancelled:
 * rule processing, job preparation, job processing, then job cleanup. Each pass adds up what the
 * parts report as processed. A pass in which no part reports work waits for the idle delay before
 * the next pass. Setting OnePass ends the loop after the first pass and records that in
 * AbortedBecauseOnePass. The total across all passes is returned.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Meldanix.PlatterManagement.Processors;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Localization;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
    /// <summary>
    /// A class to process S3 disk group analysis jobs
    /// </summary>
    internal class S3DGAnalysisProcessor : IQueueProcessor
    {
        /// <summary>
        /// 10000 ms, ten seconds between idle passes.
        /// </summary>
        private const int IdlePollingDelayMs = 10000;
        private readonly IPMSessionContext _context;
        private readonly List<IS3DGProcessingPart> _processingParts;
        
        internal S3DGAnalysisProcessor(IPMSessionContext context)
        {
            // The list order is the execution order within a pass.
            _context = context;
            // Prepare internal processing parts
            _processingParts = new List<IS3DGProcessingPart>()
            {
                context.Factory.S3DGAnalysis.GetRuleProcessingPart(),
                context.Factory.S3DGAnalysis.GetJobPreparationPart(),
                context.Factory.S3DGAnalysis.GetJobProcessingPart(),
                context.Factory.S3DGAnalysis.GetJobCleanupPart()
            };
        }

        /// <summary>
        /// When set, ProcessQueue exits after one pass whether or not work was found; an idle pass
        /// still waits out the delay first.
        /// </summary>
        internal bool OnePass { get; set; }

        /// <summary>
        /// Set only on the OnePass exit, so it is not set when cancellation ends the loop.
        /// </summary>
        internal bool AbortedBecauseOnePass { get; set; }

        public long ProcessQueue(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
        {
            _context.Logger.FileTab.Write("Started processing.");

            long totalProcessed = 0;
            // Logs "No more work" once per change from busy to idle. A busy pass sets this flag,
            // the next idle pass logs and clears it, and later idle passes log nothing. An idle
            // first pass logs nothing.
            bool shouldLogFinishingMessage = false;
            while (!cancelToken.IsCancellationRequested)
            {
                bool didWork = false;
                foreach (var process in _processingParts)
                {
                    // The empty reports reset the progress text before and after each part.
                    progress?.Report("");
                    long processed = process.PerformProcessing(progress, cancelToken);
                    // Only a positive count marks the pass as busy and adds to the total; zero or
                    // negative counts do neither.
                    if (processed > 0)
                    {
                        totalProcessed += processed;
                        didWork = true;
                    }
                    progress?.Report("");
                    // Skips the remaining parts of this pass; the check below then leaves the
                    // outer loop.
                    if (cancelToken.IsCancellationRequested) break;
                }

                if (cancelToken.IsCancellationRequested) break;
                
                if (didWork)
                {
                    // Let next pass determine if the system is "out of work"
                    // It reduces occurrences of redundant writes to the log notifying there is no work.
                    shouldLogFinishingMessage = true;
                }
                else
                {
                    if (shouldLogFinishingMessage)
                    {
                        _context.Logger.FileTab.Write("No more work found in queue.");
                        shouldLogFinishingMessage = false;
                    }

                    progress?.Report(Strings.GetString("STR_S3DGANALYSIS_WAITINGFORWORK"));
                    // The delay is given the cancellation token.
                    ProcessingUtil.Delay(IdlePollingDelayMs, cancelToken);
                }

                if (OnePass)
                {
                    // Stop doing work
                    AbortedBecauseOnePass = true;
                    break;
                }
            }

            _context.Logger.FileTab.Write($"Ended processing. Total work processed: {totalProcessed}");
            // The sum of every part's positive counts over all passes.
            return totalProcessed;
        }
    }
}
