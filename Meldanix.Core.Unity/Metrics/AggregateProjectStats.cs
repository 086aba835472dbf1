/*
 * Sums per-version project statistics into one total per project. Each Add or AddRange call folds
 * a batch into the running execution and exception counts, keeps the latest update time, and
 * reweights the average execution time by execution count. The first batch sets ProjectID unless
 * it is already non-zero, as it is after Empty.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Unity.Metrics
{
    public class AggregateProjectStats
    {
        internal AggregateProjectStats() { }

        internal AggregateProjectStats(IList<ProjectStats> projectStatsList)
        {
            AddRange(projectStatsList);
        }

        internal void Add(ProjectStats projectStats)
        {
            addStatsToAggregate(new List<ProjectStats> { projectStats });
        }

        internal void AddRange(IList<ProjectStats> projectStatsList)
        {
            addStatsToAggregate(projectStatsList);
        }

        public long ProjectID { get; private set; }
        public System.DateTime UpdateTime { get; private set; }
        public long ExecutionCount { get; private set; }
        public long ExceptionCount { get; private set; }
        public long AverageExecutionTimeMilliseconds { get; private set; }

        private void addStatsToAggregate(IList<ProjectStats> projectStatsList)
        {
            // The list constructor and AddRange both reach this check, so passing either an empty
            // list throws ArgumentException before any value changes.
            if (projectStatsList.Count == 0)
            {
                throw new System.ArgumentException(
                    "Cannot add an empty ProjectStatsList.",
                    "projectStatsList");
            }
            // ProjectID comes from the first entry only; the ProjectID values of later entries are
            // not compared with it.
            if (ProjectID == 0)
            {
                ProjectID = projectStatsList[0].ProjectID;
            }

            // The count from before this batch is kept so the existing average can be weighted by
            // its share of the new total.
            long originalExecutionCount = ExecutionCount;
            foreach (ProjectStats projectStats in projectStatsList)
            {
                if (projectStats.UpdateTime > UpdateTime)
                {
                    UpdateTime = projectStats.UpdateTime;
                }
                ExecutionCount = checked(
                    ExecutionCount +
                    projectStats.ExecutionCount);
                ExceptionCount = checked(
                    ExceptionCount +
                    projectStats.ExceptionCount);
            }

            // When the combined execution count is zero, the average is left as it was, which
            // avoids dividing by zero below.
            if (ExecutionCount != 0)
            {
                // Example: an aggregate of 10 executions averaging 100 ms receives one entry of 30
                // executions averaging 200 ms. ExecutionCount becomes 40, the accumulator starts
                // at 100 × 10/40 = 25, then adds 200/40 × 30 = 150, giving 175.
                double avgAccumulator =
                    AverageExecutionTimeMilliseconds *
                    ((double)originalExecutionCount / ExecutionCount);

                foreach (ProjectStats projectStats in projectStatsList)
                {
                    avgAccumulator +=
                        ((double)projectStats.AverageExecutionTimeMilliseconds / ExecutionCount) *
                        projectStats.ExecutionCount;
                }

                // The cast truncates toward zero, and in a checked context a result outside the
                // long range throws OverflowException.
                AverageExecutionTimeMilliseconds = checked((long)avgAccumulator);
            }
        }

        /// <summary>
        /// Only ProjectID is set; the counts, the average and UpdateTime keep their default values.
        /// </summary>
        internal static AggregateProjectStats Empty(Project project)
        {
            return new AggregateProjectStats
            {
                ProjectID = project.ID
            };
        }
    }
}
