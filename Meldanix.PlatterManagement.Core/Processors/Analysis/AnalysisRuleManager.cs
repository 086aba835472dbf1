using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Turns the active analysis rules into queued AnalysisJobs for each disk group range the rule
    /// is linked to.
    /// </summary>
    internal class AnalysisRuleManager : IAnalysisRuleManager
    {
        public void EvaluateRules(IPMSessionContext context, CancellationToken cancelToken)
        {
            IAnalysisDataAccess dataAccess = context.Factory.GetAnalysisDataAccess();
            List<AnalysisRule> rules = dataAccess.GetActiveAnalysisRules();
            if (!rules.Any())
            {
                context.Logger.FileTab.Write("No rules to evaluate");
                return;
            }

            context.Logger.FileTab.Write("Evaluating rules");

            // Rules are sorted by the rank of their analysis type, lowest first. Because
            // queued-job matching accepts any job whose rank is at most the rule's rank, the order
            // decides which rule's job ends up covering a volume.
            rules.Sort(CompareAnalysisRules);
            foreach (AnalysisRule rule in rules)
            {
                // Cancellation is checked both per rule and per disk group range. Jobs inserted
                // before the cancel stay in the queue.
                if (cancelToken.IsCancellationRequested)
                {
                    context.Logger.FileTab.Write("Canceled while evaluating rules");
                    return;
                }

                foreach (AnalysisRuleXDG rulexdg in dataAccess.GetRuleXDGsForRule(rule))
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        context.Logger.FileTab.Write("Canceled while evaluating rules");
                        return;
                    }

                    EvaluateRuleForDiskGroup(context, rule, rulexdg);
                }
            }

            context.Logger.FileTab.Write("Finished evaluating rules");
        }

        /// <summary>
        /// Evaluate a rule against a particular volume range within a disk group and create jobs for
        /// any results found. If it is a volume based rule evalute strictly the platter ids, while
        /// a time based rule will utilize the addtime of the logical platter.
        /// </summary>
        /// <param name="context">This session's context</param>
        /// <param name="rule">The enabled rule being evaluated</param>
		/// <param name="rulexdg">The rulexdg on which the rule is being evaluated</param>
        static void EvaluateRuleForDiskGroup(IPMSessionContext context, AnalysisRule rule, AnalysisRuleXDG rulexdg)
        {
            IDiskgroupDataAccess diskGroupDataAccess = context.Factory.GetDiskgroupDataAccess();
            Diskgroup diskGroup = diskGroupDataAccess.GetDiskgroup(rulexdg.DiskGroupNum);
            long volumeStart = rulexdg.LogicalPlatterNumStart;
            // An end of 0 means open-ended. LastLogicalPlatter - 1 is taken as the last existing
            // volume, and an explicit end is clamped to it. Example: with LastLogicalPlatter 10,
            // an end of 0 or 50 gives 9, and an end of 5 stays 5.
            long volumeEnd = rulexdg.LogicalPlatterNumEnd == 0 ? diskGroup.LastLogicalPlatter - 1 : Math.Min(rulexdg.LogicalPlatterNumEnd, diskGroup.LastLogicalPlatter - 1); // End may be uninitialized here

            // No work to do if the diskset is empty
            if (volumeStart > volumeEnd)
            {
                return;
            }

            // A rule type other than VolumeBased or TimeBased creates no jobs.
            switch (rule.RuleType)
            {
                case AnalysisRuleType.VolumeBased:
                    EvaluateVolumeBasedRuleForDiskGroup(context, rule, diskGroup, volumeStart, volumeEnd);
                    break;
                case AnalysisRuleType.TimeBased:
                    EvaluateTimeBasedRuleForDiskGroup(context, rule, rulexdg.DiskGroupNum, volumeStart, volumeEnd);
                    break;
            }
        }

        /// <summary>
        /// Evaluate a volume based rule against a particular volume range within a disk group and create jobs for
        /// any results found.
        /// 
        /// Normally we would evaluate a date range to find matching volumes that haven't already been processed,
        /// but for volume based rules our range is more limited. No logic is needed for the start of the range,
        /// which means the start remains start, but the end of the range is calculated as (one less than the next
        /// volume index to evaluate - the threshold) because we don't evaluate a volume's data as closed until it
        /// has exceeded the threshold after closing.
        /// </summary>
        /// <param name="context">This session's context</param>
        /// <param name="rule">The rule being evaluated</param>
        /// <param name="diskGroup">The diskgroup on which the rule is being evaluated</param>
        /// <param name="volumeStart">The first volume index in the range</param>
        /// <param name="volumeEnd">The last volume index in the range</param>
        static void EvaluateVolumeBasedRuleForDiskGroup(IPMSessionContext context, AnalysisRule rule, Diskgroup diskGroup, long volumeStart, long volumeEnd)
        {
            // Volumes count as closed only after ClosedVolumeThreshold further volumes exist.
            // Example: LastLogicalPlatter 10 and threshold 2 give 7, so volumes 8 and 9 are not
            // yet eligible.
            long lastClosedVolume = diskGroup.LastLogicalPlatter - 1 - rule.ClosedVolumeThreshold;
            volumeEnd = Math.Min(volumeEnd, lastClosedVolume);

            if (volumeStart > volumeEnd)
            {
                return;
            }

            IAnalysisDataAccess dataAccess = context.Factory.GetAnalysisDataAccess();
            var volumesWithExistingAnalysis = GetVolumesWithQueuedJobs(dataAccess, rule, diskGroup.ID, volumeStart, volumeEnd);
            var volumesWithValidHistory = GetVolumesWithCompletedJobs(dataAccess, rule, diskGroup.ID, volumeStart, volumeEnd);

            for (long lpn = volumeStart; lpn <= volumeEnd; ++lpn)
            {
                // A volume gets a job only if it has neither a matching queued job nor a matching
                // completed analysis. Volume-based rules therefore never recur for a volume once
                // an analysis has completed.
                if (!volumesWithExistingAnalysis.Contains(lpn) && !volumesWithValidHistory.Contains(lpn))
                {
                    AnalysisJob job = new AnalysisJob(rule, diskGroup.ID, lpn);
                    dataAccess.InsertAnalysisJob(job);
                    context.Logger.FileTab.Write($"{rule.RuleName} ({rule.AnalysisRuleNum}): Job created for volume [{job.DiskGroupNum}:{job.LogicalPlatterNum}]");
                }
            }
        }

        /// <summary>
        /// Construct a dictionary which uses logical volume ids for keys and the number of copies created for that volume as values.
        /// </summary>
        static Dictionary<long, long> GetCreatedCopyAmountByVolume(IAnalysisDataAccess dataAccess, long diskGroupNum, long volumeStart, long volumeEnd)
        {
            Dictionary<long, long> copyAmounts = new Dictionary<long, long>();

            // Each copy row is counted once per LogicalPlatterId. A count of exactly 1 enables the
            // looser single-copy matching in the callers.
            var copiesByVolume = dataAccess.GetCopiesInRange(diskGroupNum, volumeStart, volumeEnd)
                                           .GroupBy(platter => platter.LogicalPlatterId)
                                           .Select(logicalPlatterGrouping => new KeyValuePair<long, long>(logicalPlatterGrouping.Key, logicalPlatterGrouping.Count()));

            CollectionUtils.AddRange(copyAmounts, copiesByVolume);
            return copyAmounts;
        }

        /// <summary>
        /// Evaluate an archive time based rule against a particular volume range within a disk group and create jobs for any results found.
        /// 
        /// Because of the need to account for time thresholds, which we can't represent as a range based on volume
        /// id's, each volume is paired with the promote time of the following volume, which is taken as the time
        /// the volume was closed.
        /// 
        /// For each volume that has no matching job in the queue yet:
        ///     The end date is the close time plus the end threshold in days (or now when the end threshold is 0),
        ///     but never later than now.
        ///     The start date is the close time plus the start threshold in days.
        ///     If the start date is not after the end date, the start of the current recurrence period is calculated:
        ///         var days = (defaultEndDate - serverStartDate).Days;
        ///         days = days/recurrenceDays * recurrenceDays;
        ///         serverStartDate = serverStartDate.AddDays(days);
        ///     A job is created unless the volume already has a matching analysis after that date.
        /// </summary>
        static void EvaluateTimeBasedRuleForDiskGroup(IPMSessionContext context, AnalysisRule rule, long diskGroupNum, long volumeStart, long volumeEnd)
        {
            IAnalysisDataAccess dataAccess = context.Factory.GetAnalysisDataAccess();

            // The query runs to volumeEnd + 1 because each volume's close time is the PromoteTime
            // of the next volume. Zip then drops the last volume fetched, and it also drops any
            // volume whose successor is missing.
            IEnumerable<LogicalPlatter> volumesInRange = dataAccess.GetVolumesInRange(diskGroupNum, volumeStart, volumeEnd + 1);
            // Zip and Skip enumerate volumesInRange twice. If the data access returns a lazy
            // query, it runs twice.
            var volumes = volumesInRange.Zip(volumesInRange.Skip(1), (volume, nextVolume) => Tuple.Create(volume, nextVolume.PromoteTime));

            Dictionary<long, DateTime> volumeHistoryDict = GetLastJobByVolumeDict(dataAccess, rule, diskGroupNum, volumeStart, volumeEnd);
            var volumesWithExistingAnalysis = GetVolumesWithQueuedJobs(dataAccess, rule, diskGroupNum, volumeStart, volumeEnd);

            foreach (var volumeCloseTimePair in volumes)
            {
                if (volumesWithExistingAnalysis.Contains(volumeCloseTimePair.Item1.ID))
                {
                    continue;
                }

                // The database clock is read once per volume, so all time comparisons use server
                // time rather than local time.
                DateTime now = dataAccess.GetDatabaseTime();

                // Example with EndThreshold 30 and a close time of day 0: the end is day 30, or
                // now if now comes sooner. With EndThreshold 0 the end is always now.
                DateTime defaultEndDate = rule.EndThreshold == 0 ? now : volumeCloseTimePair.Item2.AddDays(rule.EndThreshold);
                if (defaultEndDate > now)
                {
                    defaultEndDate = now;
                }

                DateTime serverStartDate = volumeCloseTimePair.Item2.AddDays(rule.StartThreshold);
                if (serverStartDate <= defaultEndDate)
                {
                    // The TimeSpan.Days value is whole days, truncated. recurrenceSkip rounds that
                    // value down to a multiple of RecurrenceDays. Example: 75 days with a 30-day
                    // recurrence gives 60, so the period starts at start + 60. When RecurrenceDays
                    // is 0 or less, the skip is 0 and the period start is the start date itself.
                    var days = (defaultEndDate - serverStartDate).Days;

                    var recurrenceSkip = rule.RecurrenceDays > 0
                                       ? (days / rule.RecurrenceDays) * rule.RecurrenceDays
                                       : 0;
                                              
                    var recurrenceStartDate = serverStartDate.AddDays(recurrenceSkip);

                    // A volume with no matching history uses MinValue, so it always gets a job
                    // once its window has opened.
                    var lastCompletedForVolume = volumeHistoryDict.ContainsKey(volumeCloseTimePair.Item1.ID)
                                               ? volumeHistoryDict[volumeCloseTimePair.Item1.ID]
                                               : DateTime.MinValue;

                    // Comparing the last analysis date to the start of the current recurrence period ensures
                    // a new job is only created once per recurrence period.
                    if (lastCompletedForVolume <= recurrenceStartDate)
                    {
                        AnalysisJob job = new AnalysisJob(rule, diskGroupNum, volumeCloseTimePair.Item1.ID);
                        dataAccess.InsertAnalysisJob(job);
                        context.Logger.FileTab.Write($"{rule.RuleName} ({rule.AnalysisRuleNum}): Job created for volume [{job.DiskGroupNum}:{job.LogicalPlatterNum}]");
                    }
                }
            }
        }

        #region Membership Directive Checks

        private static bool MatchesRuleCriteria(AnalysisRule rule, AnalysisHistory hist)
        {
            // A full match requires a whole-volume analysis with PhysicalPlatterNum 0 and
            // CompareCopy 0, the same flags and the same checksum type. The history's analysis
            // type must also rank at or below the rule's type.
            return hist.PhysicalPlatterNum == 0 && hist.CompareCopy == 0 && rule.AnalysisFlags == hist.AnalysisFlags && rule.AnalysisChecksumType == hist.AnalysisChecksumType &&
                CompareAnalysisTypes(hist.AnalysisType, rule.AnalysisType) <= 0;
        }

        private static bool MatchesRuleCriteria(AnalysisRule rule, AnalysisJob job)
        {
            return job.PhysicalPlatterNum == 0 && job.CompareCopy == 0 && job.AnalysisFlags == rule.AnalysisFlags && job.AnalysisChecksumType == rule.AnalysisChecksumType &&
                CompareAnalysisTypes(job.AnalysisType, rule.AnalysisType) <= 0;
        }

        private static bool MatchesRuleCriteriaOnlyOneCopy(AnalysisRule rule, AnalysisHistory hist)
        {
            // When a volume has exactly one copy, only the flags and checksum type are compared.
            // The platter, compare-copy and type-rank checks are skipped.
            return rule.AnalysisFlags == hist.AnalysisFlags && rule.AnalysisChecksumType == hist.AnalysisChecksumType;
        }

        private static bool MatchesRuleCriteriaOnlyOneCopy(AnalysisRule rule, AnalysisJob job)
        {
            return job.AnalysisFlags == rule.AnalysisFlags && job.AnalysisChecksumType == rule.AnalysisChecksumType;
        }

        #endregion

        /// <summary>
        /// Construct a dictionary which uses logical volume ids for keys and values containing the 'last job start' DateTime.
        /// 
        /// This dictionary should be used by rule-processing methods during evaluation, as a way to assure they don't create
        /// duplicate analysis jobs nor analyze logical volumes which haven't elapsed long enough to be processed again.
        /// </summary>
        static Dictionary<long, DateTime> GetLastJobByVolumeDict(IAnalysisDataAccess dataAccess, AnalysisRule rule, long diskGroupNum, long volumeStart, long volumeEnd)
        {
            Dictionary<long, DateTime> start = new Dictionary<long, DateTime>();

            var createdCopyAmount = GetCreatedCopyAmountByVolume(dataAccess, diskGroupNum, volumeStart, volumeEnd);
            IEnumerable<AnalysisHistory> historyRecords = dataAccess.GetHistoryEntriesForDGInRange(diskGroupNum, volumeStart, volumeEnd);

            foreach (var hist in historyRecords)
            {
                long amountOfVolumeCreatedCopies = 0;
                bool isValidRecord = false;

                // Undetermined results are never counted, so volumes whose analysis was
                // inconclusive will be analyzed again.
                if (createdCopyAmount.TryGetValue(hist.LogicalPlatterNum, out amountOfVolumeCreatedCopies)
                    && amountOfVolumeCreatedCopies == 1 
                    && hist.Result != Common.Core.Model.PlatterManagement.AnalysisResult.Undetermined
                    && MatchesRuleCriteriaOnlyOneCopy(rule, hist))
                {
                    isValidRecord = true;
                }

                if (hist.Result != Common.Core.Model.PlatterManagement.AnalysisResult.Undetermined && MatchesRuleCriteria(rule, hist))
                {
                    isValidRecord = true;
                }

                if (isValidRecord)
                {
                    // The latest AnalyzedOn among the matching records is kept for each volume,
                    // whatever order the records come in.
                    var analyzedOn = start.TryGetValue(hist.LogicalPlatterNum, out var prev)
                                   ? (hist.AnalyzedOn > prev ? hist.AnalyzedOn : prev)
                                   : hist.AnalyzedOn;

                    start[hist.LogicalPlatterNum] = analyzedOn;
                }
            }

            return start;
        }

        /// <summary>
        /// Construct a hash set of logical volume ids which already have a completed analysis matching the rule.
        /// </summary>
        static HashSet<long> GetVolumesWithCompletedJobs(IAnalysisDataAccess dataAccess, AnalysisRule rule, long diskGroupNum, long volumeStart, long volumeEnd, bool onlyOnlyCopyExists = false)
        {
            var completedVolumes = new HashSet<long>();

            var createdCopyAmount = GetCreatedCopyAmountByVolume(dataAccess, diskGroupNum, volumeStart, volumeEnd);
            IEnumerable<AnalysisHistory> historyRecords = dataAccess.GetHistoryEntriesForDGInRange(diskGroupNum, volumeStart, volumeEnd);

            foreach (var hist in historyRecords)
            {
                long amountOfVolumeCreatedCopies = 0;

                if (createdCopyAmount.TryGetValue(hist.LogicalPlatterNum, out amountOfVolumeCreatedCopies)
                    && amountOfVolumeCreatedCopies == 1
                    && hist.Result != Common.Core.Model.PlatterManagement.AnalysisResult.Undetermined
                    && MatchesRuleCriteriaOnlyOneCopy(rule, hist))
                {
                    completedVolumes.Add(hist.LogicalPlatterNum);
                }
                else if (hist.Result != Common.Core.Model.PlatterManagement.AnalysisResult.Undetermined && MatchesRuleCriteria(rule, hist))
                {
                    completedVolumes.Add(hist.LogicalPlatterNum);
                }
            }

            return completedVolumes;
        }

        /// <summary>
        /// Construct a hash set of logical volume ids which already have a queued job matching the rule.
        /// </summary>
        static HashSet<long> GetVolumesWithQueuedJobs(IAnalysisDataAccess dataAccess, AnalysisRule rule, long diskGroupNum, long volumeStart, long volumeEnd)
        {
            var queuedVolumes = new HashSet<long>();

            var createdCopyAmount = GetCreatedCopyAmountByVolume(dataAccess, diskGroupNum, volumeStart, volumeEnd);
            IEnumerable<AnalysisJob> queuedJobs = dataAccess.GetAllAnalysisJobsForDGInRange(diskGroupNum, volumeStart, volumeEnd);

            foreach (var job in queuedJobs)
            {
                long amountOfVolumeCreatedCopies = 0;

                // Queued jobs are matched without checking their result, so any matching job
                // blocks a new one whatever state it is in.
                if (createdCopyAmount.TryGetValue(job.LogicalPlatterNum, out amountOfVolumeCreatedCopies) 
                    && amountOfVolumeCreatedCopies == 1 
                    && MatchesRuleCriteriaOnlyOneCopy(rule, job))
                {
                    queuedVolumes.Add(job.LogicalPlatterNum);
                }
                else if (MatchesRuleCriteria(rule, job))
                {
                    queuedVolumes.Add(job.LogicalPlatterNum);
                }
            }

            return queuedVolumes;
        }

        static int CompareAnalysisRules(AnalysisRule x, AnalysisRule y)
        {
            return CompareAnalysisTypes(x.AnalysisType, y.AnalysisType);
        }

        static int CompareAnalysisTypes(Common.Core.Model.PlatterManagement.AnalysisType x, Common.Core.Model.PlatterManagement.AnalysisType y)
        {
            // The difference of the two ranks gives the sign used for ordering and for the "<= 0"
            // rank test. A negative value means x ranks lower than y.
            return AnalysisExtensionMethods.Rank(x) - AnalysisExtensionMethods.Rank(y);
        }
    }
}
