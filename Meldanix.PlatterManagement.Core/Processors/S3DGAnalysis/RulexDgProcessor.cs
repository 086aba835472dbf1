using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using System.Threading;
using Meldanix.Localization;

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
    /// <summary>
    /// Performs analysis for one rule across all S3 Analysis Jobs and S3 Analysis Job History for a single disk group.
    /// </summary>
    /// <remarks>
    /// This rule processor is expected to be given a rule and a dispatcher that it can defer to while it works.
    /// Results are left in the data sources it reads from.
    ///
    /// Glossary of time variables in this file:
    /// - "date" and "day" and specific times of day e.g. endOfDay or midnightTonight
    /// - "age" is how old a file is
    /// - "analysis job" will be fully qualified to distinguish
    ///    - "S3 analysis job" (pending/executing)
    ///    - "S3 analysis job history" (completed)
    ///    - "S3 analysis rule" (configuration data, e.g. what is the age under which we don't consider files)
    /// </remarks>
    internal class RulexDgProcessor : IRulexDgProcessor
    {
        private readonly IPMSessionContext _context;
        private readonly IS3AnalysisDataAccess _dataAccess;

        public RulexDgProcessor(IPMSessionContext context)
        {
            _context = context;
            // S3Analysis data access
            _dataAccess = context.Factory.GetS3AnalysisDataAccess();
        }

        public int ProcessDiskGroup(S3AnalysisRule rule, long diskGroupNum, IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken)
        {
            progress?.Report(Strings.GetString("STR_S3DGA_PROCESSINGRULE2", rule.RuleNum, diskGroupNum));

            // Hand back early if disk group empty
            var (oldestDateStored, recentDateStored) = _dataAccess.GetMinAndMaxDateStoredByDiskGroup(diskGroupNum);
            // Both bounds come back null when the disk group holds no files; returning 0 here
            // skips the log line, which would otherwise be written for every empty group on every
            // pass.
            if (oldestDateStored == null || recentDateStored == null) return 0;   // short-circuits for common case of empty disk group (but avoids _context.Logger.FileTab.Write() call)

            _context.Logger.FileTab.Write($"Evaluating rule {rule.RuleNum} for {oldestDateStored.Value.ToDayString()} to {recentDateStored.Value.ToDayString()} of disk group {diskGroupNum}.");

            // Fetch existing jobs and job history
            var jobHistory = _dataAccess.GetHistoryForDiskGroup(diskGroupNum);
            // Both lists are loaded once per call and then only read, so jobs queued later in this
            // same loop are not in currentJobs; each day is visited once, which is what keeps one
            // day from getting two jobs.
            var currentJobs = _dataAccess.GetActiveJobsForDiskGroup(diskGroupNum);
            // (Don't trust the database for entirely whole-day time values)
            SanitizeDates(jobHistory, currentJobs);
            // Counter variable for return value
            int jobsCreated = 0;
            // Now compute ages in relative time from now
            var onceNow = DateTime.Now;
            // Iterate once for each day in the disk group (starting at newest and work backwards)
            foreach (var dateStored in EachDayDescending(recentDateStored.Value, oldestDateStored.Value))
            {
                // Early break if cancelled
                if (cancelToken.IsCancellationRequested) break;

                // Relative timestamps
                var ageInDays = (long)(onceNow - dateStored).TotalDays;

                // Skip all the rest if age too small (no analysis needed)
                if (ageInDays < rule.AgeThreshold) continue;

                // Stop iterating when old enough
                if (rule.HasStopThreshold && ageInDays >= rule.StopThreshold) break;

                // Ensure at least one file is stored on the day (otherwise no work to do)
                if (!_dataAccess.HasFilesOnDay(diskGroupNum, dateStored)) continue;

                // Perform a presence check for current pending analysis job or unprocessed analysis for the given day
                if (ContainsJobCoveringDay(currentJobs, dateStored)) continue;
                // We have checked Job but NOT JobHistory. Continue with the latter.

                // Check history for most recent analysis
                var mostRecentAnalysis = FindMostRecentAnalysisCoveringDay(jobHistory, dateStored);
                // With no history covering the day, the day has never been analysed, so a first
                // job is queued.
                if (mostRecentAnalysis == null)
                {
                    // No prior analysis, so we assume this is an initial-pass situation and create a job
                    QueueJobForDay(dateStored, rule, diskGroupNum);
                    jobsCreated++;
                    continue;
                }

                // Check history for an analysis after the threshold for the day
                var thresholdDate = dateStored.AddDays(rule.AgeThreshold);
                // Only analyses started on or after dateStored + AgeThreshold count as meeting the
                // rule; an analysis from before the file reached that age does not satisfy it.
                var thresholdAnalysis = FindFirstAnalysisAfterDateCoveringDay(thresholdDate, jobHistory, dateStored);
                if (thresholdAnalysis == null)
                {
                    // The threshold date predates any analysis of the day, so this is our first chance to apply the rule - Create a job
                    QueueJobForDay(dateStored, rule, diskGroupNum);
                    jobsCreated++;
                    continue;
                }

                // If we have a recurrence interval...
                if (rule.HasRecurrenceDays)
                {
                    // How many days have passed since the age threshold?
                    var ageAfterThreshold = ageInDays - rule.AgeThreshold;

                    // Whole recurrence intervals passed since the threshold (int division makes this nice)
                    var daysOverRecurrence = ageAfterThreshold / rule.RecurrenceDays;
                    // Example: AgeThreshold 30, RecurrenceDays 90, age 200 gives ageAfterThreshold
                    // 170, daysOverRecurrence 1 and daysOverThreshold 90, so the current
                    // recurrence began 120 days after the day was stored.
                    var daysOverThreshold = daysOverRecurrence * rule.RecurrenceDays;

                    // Skip another job if not at next recurrence yet
                    if (ageAfterThreshold < rule.RecurrenceDays) continue;

                    // Determine how old a job would need to be to satisfy recurrence interval
                    var recurrenceTime = dateStored.AddDays(rule.AgeThreshold + daysOverThreshold);
                    // Skip another job if recurrence already considered
                    if (mostRecentAnalysis.JobStarted >= recurrenceTime) continue;
                }
                else
                {
                    // Without a recurrence interval, the analysis after the threshold is sufficient
                    continue;
                }

                // If past all pre-job-queueing checks, make another job!
                QueueJobForDay(dateStored, rule, diskGroupNum);
                jobsCreated++;
            }

            return jobsCreated;
        }

        /// <summary>
        /// PM legacy system puts time values into database that are not whole days (yes, really)
        /// Since we consider this to be respective of only day granularity, we want to round off
        /// the time values so we can exclude times of day from comparisons.
        /// </summary>
        /// <param name="jobHistory">List of job history to sanitize</param>
        /// <param name="currentJobs">List of current jobs to sanitize</param>
        private static void SanitizeDates(List<S3AnalysisJobHistory> jobHistory, List<S3AnalysisJob> currentJobs)
        {
            // Either list may be null; the loops that follow do not check for null, so the lists
            // are not touched when null.
            if (jobHistory != null)
            {
                foreach (var analysis in jobHistory)
                {
                    // Start is moved back to the start of its day and end forward to the end of
                    // its day, so a job that covers any part of a day is counted as covering the
                    // whole day in the comparisons against midnight-aligned days.
                    analysis.StartCriteria = analysis.StartCriteria.StartOfDay();
                    analysis.EndCriteria = analysis.EndCriteria.EndOfDay();
                }
            }

            if (currentJobs != null)
            {
                foreach (var job in currentJobs)
                {
                    job.StartCriteria = job.StartCriteria.StartOfDay();
                    job.EndCriteria = job.EndCriteria.EndOfDay();
                }
            }
        }

        /// <summary>
        /// Given a start and ending date, iterate day-by-day from the later to the earlier time
        /// Ignores time portion of times in favor of the whole-day portion.
        /// <example>DateTime.Now will be massaged to have the hours/minutes/seconds ignored.</example>
        /// </summary>
        /// <param name="recent">When to consider the most recent content to have been stored</param>
        /// <param name="oldest">When to consider the oldest content to have been stored</param>
        /// <returns>Enumerable of date-times starting at the value corresponding with <paramref name="recent" />, ending at the value corresponding with <paramref name="oldest" />. Each item will have a time portion exactly corresponding to midnight (TimeSpan.Zero)</returns>
        internal static IEnumerable<DateTime> EachDayDescending(DateTime recent, DateTime oldest)
        {
            // Both bounds are cut down to their dates, so the range always includes the whole
            // first and last days; if recent falls before oldest, nothing is yielded.
            var day = recent.Date;

            while (day.Date >= oldest.Date)
            {
                yield return day;
                day = day.AddDays(-1);
            }
        }

        /// <summary>
        /// Determine if a given day overlaps the start/end times of any job within a list of jobs.
        /// </summary>
        /// <param name="jobs">List of jobs to compare with</param>
        /// <param name="day">day to consider</param>
        /// <returns>True if the day lies between the day of start and day of end of any job in the list</returns>
        private static bool ContainsJobCoveringDay(List<S3AnalysisJob> jobs, DateTime day)
        {
            // day is midnight, so this relies on SanitizeDates having widened EndCriteria to the
            // end of its day; a raw EndCriteria that falls on midnight of the day would still
            // match.
            return jobs.Any(x => x.StartCriteria <= day && x.EndCriteria >= day);
        }

        /// <summary>
        /// Determine if given day overlaps the start/end times of any job within a list of jobs.
        /// </summary>
        /// <param name="history">List of job history to compare with</param>
        /// <param name="day">day to consider</param>
        /// <returns>the job from the list which covers the given day that is the most recent.</returns>
        private static S3AnalysisJobHistory FindMostRecentAnalysisCoveringDay(List<S3AnalysisJobHistory> history, DateTime day)
        {
            // Find the most recent analysis that covers the day
            return history.Where(x => x.StartCriteria <= day && x.EndCriteria >= day)
                .FindMax(x => x.JobStarted);
        }

        /// <summary>
        /// Determine if given day overlaps the start/end times of any after-date job within a list of jobs.
        /// </summary>
        /// <param name="thresholdDate">A date that analyses must occur after</param>
        /// <param name="history">List of job history to compare with</param>
        /// <param name="day">day to consider</param>
        /// <returns>the job from the list which covers the given day that is the oldest after the given date.</returns>
        private static S3AnalysisJobHistory FindFirstAnalysisAfterDateCoveringDay(DateTime thresholdDate, List<S3AnalysisJobHistory> history, DateTime day)
        {
            // Find the earliest analysis that covers the day and happened after the threshold
            return history.Where(x => x.JobStarted >= thresholdDate && x.StartCriteria <= day && x.EndCriteria >= day)
                .FindMin(x => x.JobStarted);
        }

        /// <summary>
        /// Create a job for a day
        /// </summary>
        /// <param name="day">when the job should be concerned with (for when the file was stored, not a "job date" in the legacy sense</param>
        /// <param name="rule">Rule to use for job analysis type/flags</param>
        /// <param name="diskGroupNum">Disk group number to associate job with</param>
        internal void QueueJobForDay(DateTime day, S3AnalysisRule rule, long diskGroupNum)
        {
            // A new job covers exactly one day, with StartCriteria and EndCriteria both set to
            // that same midnight.
            var job = new S3AnalysisJob
            {
                DiskGroupNum = diskGroupNum,
                StartCriteria = day,
                EndCriteria = day,
                AnalysisType = rule.AnalysisType,
                AnalysisFlags = rule.AnalysisFlags,
                ProcessingStatus = S3AnalysisJobProcessingStatus.Queued
            };
            _dataAccess.QueueS3AnalysisJob(job);
            _context.Logger.FileTab.Write($"Rule {rule.RuleNum} created job for date stored {day.ToDayString()} of disk group {diskGroupNum}.");
        }
    }
}
