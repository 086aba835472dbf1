/*
 * Writes cached script performance statistics into saved per-project-version stats for one data
 * source. StartAutomatedReport creates a timer that first fires after one minute and then every
 * minute. Its callback calls the parameterless ReportStatisticsUpdates, and the overridden
 * overload here merges each update into the stats of the project version that owns its operation
 * ID. Dispose stops the timer before base disposal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Core.Unity;
using Meldanix.Core.Unity.Metrics;
using Meldanix.Logging;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class CoreScriptPerformanceMetricsService : CachingScriptPerformanceMetricsService
    {
        #region Construction and destruction

        public CoreScriptPerformanceMetricsService(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed) { return; }

                StopAutomatedReport();
            }
            finally { base.Dispose(disposing); }
            IsDisposed = true;
        }

        #endregion Construction and destruction

        #region Automated reports

        public void StartAutomatedReport()
        {
            // A second call does nothing while a timer exists. The check is not locked.
            if (Timer != null) { return; }

            Timer = new Timer(Timer_Callback, null, TimeSpan.FromMinutes(1),
                TimeSpan.FromMinutes(1));
        }

        public void StopAutomatedReport()
        {
            if (Timer == null) { return; }

            // Timer.Dispose(WaitHandle) signals the handle once pending callbacks have finished.
            // The wait is capped at one second, after which the timer reference is dropped
            // regardless.
            using (var waitHandle = new AutoResetEvent(false))
            {
                Timer.Dispose(waitHandle);
                waitHandle.WaitOne(TimeSpan.FromSeconds(1));
            }
            Timer = null;
        }

        #endregion Automated reports

        #region ScriptPerformanceMetricsService

        protected override void ReportStatisticsUpdates(ICollection<StatisticsUpdate> updates)
        {
            foreach (StatisticsUpdate update in updates)
            {
                ReportStatisticsUpdate(update);
            }
        }

        #endregion ScriptPerformanceMetricsService

        #region private

        private readonly string _dataSourceName;

        private Timer Timer { get; set; }
        private bool IsDisposed { get; set; }

        public string DataSourceName
        {
            get { return (_dataSourceName); }
        }

        #region Timer handler

        private void Timer_Callback(Object state)
        {
            try
            {
                // Exceptions are logged rather than rethrown, because an unhandled exception on a
                // timer thread would end the process.
                ReportStatisticsUpdates();
            }
            catch (Exception exception)
            {
                ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        #endregion Timer handler

        private void ReportStatisticsUpdate(StatisticsUpdate update)
        {
            var projectVersion = Project.GetProjectVersionByOperationID(DataSourceName
                , update.OperationId);
            // Updates whose operation ID resolves to no project version are dropped without being
            // saved.
            if (projectVersion == null) { return; }
            ProjectStats statistics = ProjectStats.GetStatsForProjectVersion(DataSourceName, projectVersion);
            // The average duration is converted to whole milliseconds with rounding, so 12.6 ms is
            // stored as 13.
            statistics.MergeExecutions(update.ExecutionCount, System.Convert.ToInt64(update.AverageExecutionDuration.TotalMilliseconds));
            statistics.MergeExceptionCounts( update.ExceptionCount );
            statistics.Save();
        }

        #endregion private
    }
}
