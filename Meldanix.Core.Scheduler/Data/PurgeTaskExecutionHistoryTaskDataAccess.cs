/*
 * Reads and writes the purge-execution-history configuration row for a scheduler task, keyed by
 * task number. Set replaces a task's row by deleting and then inserting. Get wraps the stored row
 * in a PurgeExecutionHistoryTaskConfiguration, and Delete removes the row.
 */
using System;
using System.Linq;

using Meldanix.Data;
using Meldanix.Core.Scheduler;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.Core.Scheduler.SchedulerTasks;
using Meldanix.Common.Core.Scheduler.Enumerations;

namespace Meldanix.Core.Scheduler.Data
{
    internal class PurgeTaskExecutionHistoryTaskDataAccess
    {
        /// <summary>
        /// Takes the task number as the value passed to Execute.
        /// </summary>
        private static readonly IQuery _getTaskConfigurationQuery = Select.From<schedpurgeexectask>()
            .Where.Column(schedpurgeexectask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;
        
        private readonly DatabaseContext _dbContext;

        public PurgeTaskExecutionHistoryTaskDataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        public PurgeExecutionHistoryTaskConfiguration GetTaskConfiguration(long taskID)
        {
            var queryResultSet = _dbContext.Execute(_getTaskConfigurationQuery, taskID);
            var result = queryResultSet?.FirstOrDefault();
            // A missing row counts as an error rather than giving null; if several rows match,
            // only the first is used.
            if (result == null)
            {
                throw new Exception($"Unable to find configuration for scheduler task: {taskID}");
            }

            var taskConfig = result.GetDataObject<schedpurgeexectask>();

            return new PurgeExecutionHistoryTaskConfiguration(taskConfig);
        }

        public void SetTaskConfiguration(long taskID, PurgeExecutionHistoryTaskConfiguration configuration)
        {
            // Deleting first means this method leaves at most one row per task. The delete and the
            // insert are separate calls, so if the insert fails the task is left with no row.
            DeleteTaskConfiguration(taskID);

            // The purge type enum is stored as its integer value.
            _dbContext.Insert(new schedpurgeexectask
            {
                schedtasknum = taskID,
                workerpoolnum = configuration.TaskGroupID,
                purgetype = (int)configuration.PurgeType
            });
        }

        public void DeleteTaskConfiguration(long taskID)
        {
            _dbContext.Execute(_deleteTaskConfigurationQuery, taskID);
        }

        /// <summary>
        /// Deletes every row whose task number equals the value given to Execute.
        /// </summary>
        public static readonly IModifierQuery<schedpurgeexectask> _deleteTaskConfigurationQuery = Meldanix.Data.Delete<schedpurgeexectask>.Where
            .Column(schedpurgeexectask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;
    }
}
