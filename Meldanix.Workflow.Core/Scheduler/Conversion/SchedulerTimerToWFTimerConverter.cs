/*
 * Converts a fixed list of workflow timers one at a time and records each outcome in a shared
 * ConversionReport. Convert walks the IDs in order, checks for cancellation before each one and
 * counts the timers that ConvertTimer reports as converted. ConvertTimer skips IDs that are
 * missing, not flagged by HasBeenConvertedToSchedulerTimer or not scheduler timers, and writes the
 * reason to the report. For the others it deletes the scheduler tasks that use the timer and
 * clears a flag bit in the data store. A missing lifecycle configuration right throws and ends the
 * whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Scheduler.Conversion
{
    public class SchedulerTimerToWFTimerConverter
    {
        private readonly Session _session;
        /// <summary>
        /// Copied from the input once, so later changes to the caller's sequence do not change
        /// which timers are processed or the total shown in progress.
        /// </summary>
        private readonly long[] _timerIds;
        private readonly AdminAPI _api;
        private readonly ConversionReport _report;
        /// <summary>
        /// Zero-based index of the timer in progress, shared with ConvertTimer so progress reports
        /// can show position out of the total.
        /// </summary>
        private int _processedCount;
        private readonly IWFTimerSchedulerConversionDataAccess _dataAccess;

        public SchedulerTimerToWFTimerConverter(Session session, ConversionReport report, IEnumerable<long> timerIdsToConvert)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(report);
            Guard.DoNotVerify(timerIdsToConvert);
            _session = session;
            _report = report;
            _timerIds = timerIdsToConvert.ToArray();
            _api = new AdminAPI(_session);
            _dataAccess = ServiceProvider.GetRequiredService<IWFTimerSchedulerConversionDataAccess>();
        }

        public long Convert(CancellationToken cancellation, IProgress<TimerConversionProgressInfo> progress)
        {
            Guard.DoNotVerify(progress);
            var context = new WFTimerToSchedulerTaskConverterContext(_session);
            _report.WriteLevel1Heading(Strings.GetString(StringResourceKeys.STR_RC_TIMERCONV_TO_LEGACY_TYPE));

            _processedCount = 0;
            long convertedTimerCount = 0;

            foreach (long timerId in _timerIds)
            {
                // Checked before each timer, so cancelling stops the loop between timers; work
                // already done on earlier timers stays in place.
                cancellation.ThrowIfCancellationRequested();

                if (ConvertTimer(context, timerId, progress))
                {
                    _report.WriteLine(Strings.GetString(StringResourceKeys.STR_RC_TIMER_CONVERTED));
                    convertedTimerCount++;
                }

                // Each timer's section ends with a blank line, whatever its outcome.
                _report.WriteLine();
                _processedCount++;
            }

            return convertedTimerCount;
        }

        private bool ConvertTimer(WFTimerToSchedulerTaskConverterContext context, long timerId, IProgress<TimerConversionProgressInfo> progress)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(timerId);
            Guard.DoNotVerify(progress);
            ITimer timer = ServiceProvider.GetRequiredService<ITimerProvider>().GetTimer(_session.DataSourceName, timerId);

            if (timer is null)
            {
                _report.WriteLine(Strings.GetString(StringResourceKeys.STR_RC_UNABLE_CONVTIMER_NOT_EXISTS, timerId));
                return false;
            }

            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            // Unlike the other checks, this one throws instead of returning false, so it stops the
            // loop and no further timers are handled.
            if (!permissionService.CanConfigureLifeCycle(_session, timer.LifeCycleID))
            {
                throw new Exception(
                    $"Unable to convert timer {timerId}, the user does not have configuration rights to the containing life cycle");
            }

            if (!timer.HasBeenConvertedToSchedulerTimer)
            {
                _report.WriteLine(Strings.GetString(StringResourceKeys.STR_RC_UNABLE_CONVTIMER_WASNOTLEGACY, timerId));
                return false;
            }

            string lifeCycleName = context.GetLifeCycleName(timer.LifeCycleID);

            _report.WriteLevel2Heading($"[{timer.ID}] {timer.Name} ({Strings.GetString(StringResourceKeys.STR_RC_LIFECYCLE)}: [{timer.LifeCycleID}] {lifeCycleName})");

            if (progress != null)
            {
                // Reports a one-based position: with two timers already processed this reports 3
                // of the total. Timers rejected by earlier checks send no progress update.
                progress.Report(new TimerConversionProgressInfo(_processedCount + 1, _timerIds.Length, timer.Name));
            }

            // Runs before the IsSchedulerTimer check, so a timer rejected by that check has still
            // had its tasks deleted.
            _api.DeleteAllTasksUsingWorkflowTimer(timerId, null);

            if (!timer.IsSchedulerTimer)
            {
                _report.WriteLine(Strings.GetString(StringResourceKeys.STR_RC_TIMERNOTCONV_ALREADY_CLASSICTIMER));
                return false;
            }

            // Clears this flag bit for the timer; a false result is treated as a timer that no
            // longer exists.
            if (!_dataAccess.UpdateTimerFlagsBit(_session.DataSourceName, timerId, 0x4000000L, false, _session.User.ID))
            {
                _report.WriteLine(Strings.GetString(StringResourceKeys.STR_RC_UNABLE_CONVTIMER_NOT_EXISTS2));
                return false;
            }

            return true;
        }
    }
}
