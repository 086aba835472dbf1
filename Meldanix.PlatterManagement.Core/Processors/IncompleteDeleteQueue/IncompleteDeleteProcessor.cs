/*
 * Drains the incomplete delete queue one platter at a time. It counts queue entries first and
 * returns 0 when there are none. Otherwise it walks the platters that have entries and takes a
 * per-platter job lock, so only one worker handles a platter. The deletes themselves are handed to
 * the platter processor from the factory. Successful deletes are summed and returned, and the
 * queue is counted again at the end to log what remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Processors;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
    /// <summary>
    /// Implementation of <see cref="IQueueProcessor" />
    /// </summary>
    internal class IncompleteDeleteProcessor : IQueueProcessor
    {
        private IPMSessionContext _context;
        private IIncompleteDeleteDataAccess _idda;
        internal IncompleteDeleteProcessor(IPMSessionContext context)
        {
            // Works on a clone of the context tagged with "Incomplete Delete - ", and the data
            // access below is drawn from that clone rather than the caller's context.
            _context = context.Clone("Incomplete Delete - ");
            _idda = _context.Factory.GetIncompleteDeleteDataAccess();
        }

        /// <inheritdoc />
        public long ProcessQueue(IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
        {
            long processedItems = 0;
            IJobLockManager lockManager = _context.Factory.GetJobLockManager();

            // With zero entries no platters are fetched and no locks are taken.
            long numItems = _idda.GetIncompleteDeleteEntryCount();
            if (numItems == 0)
            {
                _context.Logger.FileTab.Write("No entries to process");
                return 0;
            }

            _context.Logger.FileTab.Write(string.Format("Processing entries: {0} in queue", numItems));

            
            int currentStep = 0;
            // The progress message shows the step against a total taken with Count() on this
            // sequence, for example step 3 of 5 platters.
            IEnumerable<PhysicalPlatter> platterIdentifiers = _idda.GetPlattersWithIncompleteDeleteItems();
            foreach (PhysicalPlatter platter in platterIdentifiers)
            {
                // Cancellation is checked before each platter, and items already processed on
                // earlier platters stay counted.
                if (cancelToken.IsCancellationRequested) break;

                currentStep++;
                progress?.Report(new TaskProgressInfo(Strings.GetString("STR_PM_PROCESSING_FILES_ON_PLATTER", platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, currentStep, platterIdentifiers.Count())));

                var key = JobLockKey.MakeIncompleteDeleteQueueKey(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                // A null lock means the platter is held elsewhere. A granted lock is disposed when
                // the block ends.
                using (var platterLock = lockManager.TryAcquireLock(_context, key))
                {
                    if (platterLock == null)
                    {
                        // Just keep going - another thread/process is working on it
                        continue;
                    }

                    _context.Logger.FileTab.SetData(platter.LastUsedDrive, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                    _context.Logger.FileTab.Write($"Processing platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}]");

                    ProcessPlatterResult result = _context.Factory.IncompleteDelete.GetPlatterProcessor().ProcessPlatter(platter, cancelToken);
                    // Only successes are added: 10 attempted with 2 failed adds 8.
                    processedItems += (result.AttemptedItems - result.FailedItems);

                    // The platter processor also watches the token, so on cancellation this result
                    // may cover only part of the platter.
                    if (cancelToken.IsCancellationRequested)
                    {
                        _context.Logger.FileTab.Write($"Canceled while processing platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}]: attempted to delete {result.AttemptedItems} files, failed to delete {result.FailedItems}");
                    }
                    else
                    {
                        _context.Logger.FileTab.Write($"Finished processing platter [{platter.DiskgroupId}:{platter.LogicalPlatterId}:{platter.ID}]: attempted to delete {result.AttemptedItems} files, failed to delete {result.FailedItems}");
                    }
                }
            }

            // The recount includes entries that failed and entries on platters skipped because
            // their lock was held.
            numItems = _idda.GetIncompleteDeleteEntryCount();
            // Clears the per-platter file data, so the summary line is not tagged with the last
            // platter.
            _context.Logger.FileTab.SetData(""); // Clear thread specific log data
            if (cancelToken.IsCancellationRequested)
            {
                _context.Logger.FileTab.Write(string.Format("Canceled while processing entries: {0} processed successfully, {1} remaining in queue", processedItems, numItems));
            }
            else
            {
                _context.Logger.FileTab.Write(string.Format("Finished processing entries: {0} processed successfully, {1} remaining in queue", processedItems, numItems));
            }
            // Returns the number of successful deletes, not the number of entries remaining.
            return processedItems;
        }
    }
}
