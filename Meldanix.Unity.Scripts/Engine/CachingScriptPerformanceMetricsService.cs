/*
 * Collects script performance metrics per operation in a concurrent cache and passes the
 * accumulated statistics to a subclass only when they are drained. ReportMetrics folds each sample
 * into the cached StatisticsUpdate for its operation, keeping an execution count, an exception
 * count and a count-weighted average duration. ReportStatisticsUpdates removes every cached entry
 * and hands the removed entries to the abstract overload. Dispose performs one final drain before
 * the base class is disposed. Merging never edits an entry while it sits in the cache: it removes
 * the entry, changes it, then adds it back, and retries when another caller has stored an entry
 * under the same key in the meantime.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class CachingScriptPerformanceMetricsService
        : ScriptPerformanceMetricsService
    {
        #region CONSTANTS
        /// <summary>
        /// The loop runs while the counter is zero or more, so a value of 3 allows at most four
        /// TryAdd attempts for one sample.
        /// </summary>
        private const int MaximumStatisticsUpdateCacheMergeAttemptsCount = 3;
        #endregion

        #region READ-ONLY FIELDS
        /// <summary>
        /// Keyed by the operation id converted to long, with one accumulated entry per key.
        /// </summary>
        private readonly ConcurrentDictionary<long, StatisticsUpdate> _statisticsUpdateCache = new ConcurrentDictionary<long, StatisticsUpdate>();
        #endregion

        #region CONSTRUCTORS
        protected CachingScriptPerformanceMetricsService()
        {
        }
        #endregion
        #region PROPERTIES
        private ConcurrentDictionary<long, StatisticsUpdate> StatisticsUpdateCache { get { return _statisticsUpdateCache; } }
        private bool IsDisposed { get; set; }
        #endregion

        /// <summary>
        /// base.Dispose sits in finally so the base class is disposed even if the final drain
        /// throws; in that case IsDisposed stays false and a later Dispose call tries the drain
        /// again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed) return;

                ReportStatisticsUpdates();

                StatisticsUpdateCache.Clear();

                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The keys are captured first and each one is then taken with TryRemove, so entries added
        /// after the capture wait for the next call. An entry that a merge has briefly removed is
        /// skipped and is picked up later. When the cache is empty the subclass receives an empty
        /// list.
        /// </summary>
        public void ReportStatisticsUpdates()
        {
            ICollection<long> keys = StatisticsUpdateCache.Keys;
            List<StatisticsUpdate> updates = new List<StatisticsUpdate>(keys.Count);
            foreach (long operationId in keys)
            {
                StatisticsUpdate update;
                if (StatisticsUpdateCache.TryRemove(operationId, out update)) updates.Add(update);
            }
            ReportStatisticsUpdates(updates);
        }

        /// <summary>
        /// Nothing reaches the subclass here; samples wait in the cache until
        /// ReportStatisticsUpdates or Dispose drains it.
        /// </summary>
        public override void ReportMetrics(ScriptPerformanceMetrics metrics)
        {
            MergeMetricsIntoCache(metrics);
        }
        protected abstract void ReportStatisticsUpdates(ICollection<StatisticsUpdate> updates);

        private static long GenerateStatisticsUpdateCacheKey(ScriptPerformanceMetrics metrics)
        {
            return (long)metrics.OperationId;
        }
        private void MergeMetricsIntoCache(ScriptPerformanceMetrics metrics)
        {
            // Each pass either succeeds or carries the update it failed to add into the next pass
            // as pendingMergeUpdate.
            long key = GenerateStatisticsUpdateCacheKey(metrics);
            StatisticsUpdate pendingMergeUpdate = null;
            int remainingAttemptsCount = MaximumStatisticsUpdateCacheMergeAttemptsCount;
            do
            {
                StatisticsUpdate currentUpdate;
                // First pass: the sample is folded into the removed entry, or a new entry is
                // created from it. Retry pass: the sample is already inside pending, so the
                // removed entry, or an empty new one, is taken unchanged and pending is merged
                // into it. Example: the cache holds count 2 and A removes it and makes count 3,
                // while B finds nothing and adds count 1; A's TryAdd then fails, and its retry
                // removes B's entry and stores 1 + 3 = 4.
                currentUpdate = StatisticsUpdateCache.TryRemove(key, out currentUpdate)
                    ? (pendingMergeUpdate != null ? currentUpdate : MergeIntoStatisticsUpdate(currentUpdate, metrics))
                    : (pendingMergeUpdate != null ? new StatisticsUpdate(metrics.OperationId) : CreateStatisticsUpdate(metrics));
                if (pendingMergeUpdate != null) currentUpdate = MergeStatisticsUpdates(currentUpdate, pendingMergeUpdate);
                bool succeeded = StatisticsUpdateCache.TryAdd(key, currentUpdate);
                pendingMergeUpdate = succeeded ? null : currentUpdate;
                // int.MinValue ends the loop after a successful add.
                remainingAttemptsCount = succeeded ? int.MinValue : checked(remainingAttemptsCount - 1);
            } while (remainingAttemptsCount >= 0);
        }
        /// <summary>
        /// A single sample starts an entry with count 1, and its duration is the average.
        /// </summary>
        private static StatisticsUpdate CreateStatisticsUpdate(ScriptPerformanceMetrics metrics)
        {
            return new StatisticsUpdate(metrics.OperationId)
            {
                ExecutionCount = 1,
                AverageExecutionDuration = metrics.ExecutionDuration,
                ExceptionCount = metrics.ExceptionThrown ? 1 : 0
            };
        }
        /// <summary>
        /// The entry is changed in place; the only caller passes an entry it has just removed from
        /// the cache.
        /// </summary>
        private static StatisticsUpdate MergeIntoStatisticsUpdate(StatisticsUpdate update, ScriptPerformanceMetrics metrics)
        {
            update.AverageExecutionDuration = CalculateNewAvgerageDuration(
                update.AverageExecutionDuration, update.ExecutionCount,
                metrics.ExecutionDuration, 1);
            ++update.ExecutionCount;
            if (metrics.ExceptionThrown) ++update.ExceptionCount;
            return update;
        }
        private static StatisticsUpdate MergeStatisticsUpdates(StatisticsUpdate update, StatisticsUpdate other)
        {
            update.AverageExecutionDuration = CalculateNewAvgerageDuration(
                update.AverageExecutionDuration, update.ExecutionCount,
                other.AverageExecutionDuration, other.ExecutionCount);
            update.ExecutionCount += other.ExecutionCount;
            update.ExceptionCount += other.ExceptionCount;
            return update;
        }

        /// <summary>
        /// Each average is weighted by its share of the combined count. Example: 10 ms over 2 runs
        /// plus 40 ms over 1 run gives 10·2/3 + 40·1/3 = 20 ms. The checked sum throws
        /// OverflowException if the counts add up to more than int.MaxValue.
        /// </summary>
        private static TimeSpan CalculateNewAvgerageDuration(TimeSpan average, int count,
            TimeSpan otherAverage, int otherCount)
        {
            int totalCount = checked(count + otherCount);
            double relativeCountMs = average.TotalMilliseconds * (count / (double)totalCount);
            double relativeOtherCountMS = otherAverage.TotalMilliseconds * (otherCount / (double)totalCount);
            return TimeSpan.FromMilliseconds(relativeCountMs + relativeOtherCountMS);
        }

        /// <summary>
        /// The operation id is fixed at construction. A new instance has zero counts and a zero
        /// average, which lets the retry path merge pending data into it unchanged.
        /// </summary>
        protected class StatisticsUpdate
        {
            #region READ-ONLY FIELDS
            private readonly LongID _operationId;
            #endregion

            #region CONSTRUCTORS
            public StatisticsUpdate(LongID operationId)
            {
                _operationId = operationId;
            }
            #endregion
            #region PROPERTIES
            public LongID OperationId { get { return _operationId; } }
            public int ExecutionCount { get; set; }
            public TimeSpan AverageExecutionDuration { get; set; }
            public int ExceptionCount { get; set; }
            #endregion
        }
    }
}
