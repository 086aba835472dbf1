/*
 * Wraps one unityprojectstats data object that holds execution statistics for a single project
 * version, exposing its columns as properties whose private setters write straight through to that
 * object. Execution and exception counts are merged in with overflow-checked addition and a
 * count-weighted average. Save then stamps the update time if anything changed and hands the
 * wrapper to ProjectStatsDataAccess for the data source it was built with. Static entry points
 * load all of a project's stats, aggregate them into AggregateProjectStats, fetch or create one
 * version's stats, and delete a project's stats.
 */
using Meldanix.Core.Unity.Data;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Unity.Metrics
{
    internal class ProjectStats
    {
        /// <summary>
        /// Every property below reads and writes this object, so replacing it changes what all of
        /// them return.
        /// </summary>
        internal FenteLor.unityprojectstats DataObject;
        //the aggregation is expensive when importing - caching the Avg Execution Time
        private System.TimeSpan _averageExecutionTime = default(System.TimeSpan);

        public long ProjectID
        {
            get { return DataObject.unityprojectnum; }
            private set { DataObject.unityprojectnum = value; }
        }

        public long Version
        {
            get { return DataObject.projectversionnum; }
            private set { DataObject.projectversionnum = value; }
        }

        public System.DateTime UpdateTime
        {
            // SpecifyKind marks the stored value as UTC without shifting it, so it matches the
            // UtcNow value that Save writes, and AggregateProjectStats compares update times of
            // one kind.
            get { return System.DateTime.SpecifyKind(DataObject.updatetime, System.DateTimeKind.Utc); }
            private set { DataObject.updatetime = value; }
        }

        public long ExecutionCount
        {
            get { return DataObject.executioncount; }
            private set { DataObject.executioncount = value; }
        }

        public long ExceptionCount
        {
            get { return DataObject.exceptioncount; }
            private set { DataObject.exceptioncount = value; }
        }

        /// <summary>
        /// Figures out an Average Execution Time from the ProjectStats DataObject.
        /// </summary>
        /// <returns>An average time in <see cref="System.TimeSpan"/></returns>
        public System.TimeSpan AverageExecutionTime
        {
            get
            {
                // Zero doubles as "not yet computed", so an average of zero milliseconds is
                // converted again on every read instead of being cached.
                if (_averageExecutionTime == default(System.TimeSpan))
                {
                    _averageExecutionTime = System.TimeSpan.FromMilliseconds(AverageExecutionTimeMilliseconds);
                }
                return _averageExecutionTime;
            }
        }

        /// <summary>
        /// Figures out an Average Execution Time in Milliseconds from the ProjectStats DataObject.
        /// </summary>
        /// <returns>An average time in milliseconds</returns>
        public long AverageExecutionTimeMilliseconds
        {
            get { return DataObject.avgexecutiontime; }
            private set { DataObject.avgexecutiontime = value; }
        }

        public bool IsNew
        {
            get { return DataObject.IsNew; }
        }

        public string DataSourceName { get; set; }

        /// <summary>
        /// Starts from a new data object; the other constructor wraps a data object that already
        /// exists.
        /// </summary>
        public ProjectStats(string dataSourceName)
        {
            DataSourceName = dataSourceName;
            DataObject = new FenteLor.unityprojectstats();
        }

        public ProjectStats(string dataSourceName, FenteLor.unityprojectstats projectStats)
        {
            DataSourceName = dataSourceName;
            DataObject = projectStats;
        }

        /// <summary>
        /// The average is computed from the old ExecutionCount before that count is increased.
        /// Reversing these two steps would weight the old average by the combined count.
        /// </summary>
        public void MergeExecutions(long count, long averageDuration)
        {
            AverageExecutionTimeMilliseconds =
                calcNewAvgExecutionTime(
                    AverageExecutionTimeMilliseconds,
                    ExecutionCount,
                    averageDuration,
                    count);

            // The checked addition throws OverflowException instead of wrapping to a negative
            // count.
            ExecutionCount = checked(ExecutionCount + count);
        }

        public void MergeExceptionCounts(long count)
        {
            ExceptionCount = checked(ExceptionCount + count);
        }

        #region Static Entry Points
        public void Save()
        {
            // Only a dirty data object gets a fresh UTC update time; the save below runs in either
            // case.
            if (DataObject.IsDirty)
            {
                UpdateTime = System.DateTime.UtcNow;
            }

            // A data access object is created for each save from DataSourceName, so changing that
            // property redirects later saves.
            var dataAccess = new ProjectStatsDataAccess(DataSourceName);
            dataAccess.Save(this);
        }

        public static IEnumerable<ProjectStats> GetAllStatsForProject(Session session, Project project)
        {
            var daStats = new ProjectStatsDataAccess(session);
            return daStats.GetAllStatsForProject(project);
        }
        /// <summary>
        /// This method aggregates all project stats for the specified project together,
        /// providing a single <see cref="Metrics.AggregateProjectStats"/>
        /// </summary>
        public static AggregateProjectStats GetAggregateStatsForProject(Session session, Project project)
        {
            // If the project has no stats rows, the result is an aggregate that still carries the
            // project's ID.
            IList<ProjectStats> projectStatsList = GetAllStatsForProject(session, project).ToList();
            if (projectStatsList == null || projectStatsList.Count == 0)
            {
                return AggregateProjectStats.Empty(project);
            }

            return new AggregateProjectStats(projectStatsList);
        }

        public static ProjectStats GetStatsForProjectVersion(string dataSourceName, ProjectVersion projectVersion)
        {
            var daStats = new ProjectStatsDataAccess(dataSourceName);
            var projectStats = daStats.GetStatsForProjectVersion(projectVersion);
            // If no row exists for the version, a new, unsaved ProjectStats is returned with the
            // version's ID and version number set, so callers never receive null.
            return projectStats
                ?? createEmptyProjectStats(dataSourceName, projectVersion.ID, projectVersion.Version);
        }

        public static ProjectStats GetStatsForProjectVersion(Session session, ProjectVersion projectVersion)
        {
            var daStats = new ProjectStatsDataAccess(session);
            var projectStats = daStats.GetStatsForProjectVersion(projectVersion);
            // Works like the data-source overload, except that the lookup goes through the session
            // and an empty result takes the session's DataSourceName for later saves.
            return projectStats
                ?? createEmptyProjectStats(
                    session.DataSourceName,
                    projectVersion.ID,
                    projectVersion.Version);
        }

        /// <summary>
        /// Deletes the stats stored for the project, through data access bound to the session.
        /// </summary>
        public static void DeleteStatsForProject(Session session, Project project)
        {
            var daStats = new ProjectStatsDataAccess(session);
            daStats.Delete(project);
        }

        #endregion

        #region Convienice Functions
        /// <summary>
        /// Weights each average by its share of the combined count and rounds with Convert.ToInt64,
        /// which rounds to the nearest value with ties to even. Example: oldAvg 100 over 10
        /// executions merged with otherAvg 200 over 30 gives 100 × 10/40 + 200 × 30/40 = 25 + 150 =
        /// 175.
        /// </summary>
        static long calcNewAvgExecutionTime(
            long oldAvg,
            long oldExecutionCount,
            long otherAvg,
            long otherExecutionCount)
        {
            long newExecutionCount = checked(oldExecutionCount + otherExecutionCount);
            double aggregate =
                oldAvg * ((double)oldExecutionCount / newExecutionCount);
            double otherAggregate =
                otherAvg * ((double)otherExecutionCount / newExecutionCount);

            return System.Convert.ToInt64(aggregate + otherAggregate);
        }

        /// <summary>
        /// The private setters write the ID and version straight into the new data object.
        /// </summary>
        static ProjectStats createEmptyProjectStats(string dataSourceName, long id, long version)
        {
            ProjectStats emptyProjectStats = new ProjectStats(dataSourceName);
            emptyProjectStats.ProjectID = id;
            emptyProjectStats.Version = version;
            return emptyProjectStats;
        }
        #endregion
    }
}
