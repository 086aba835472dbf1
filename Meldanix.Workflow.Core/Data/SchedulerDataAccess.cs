/*
 * Reads and writes scheduler rows for a named data source: timers, the workflow configuration
 * stored per scheduler task, and links between states and timers. Each public method opens a fresh
 * context through NewDatabaseContext(dataSourceName), runs one of the static queries at the bottom
 * of the class, and maps the rows to wrapper objects, tuples or ids. The only state the methods
 * share is those static readonly queries, which are built once and take their parameter when
 * executed. Setting a task's configuration deletes the task's existing rows first and then inserts
 * one new row.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Core.Scheduler;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scheduler.Workflow;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// The class holds no instance fields and every call builds its own context, so one registered
    /// instance serves all callers.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ISchedulerDataAccess))]
    internal class SchedulerDataAccess : DataAccessBase, ISchedulerDataAccess
    {
        public SchedulerDataAccess()
            : base()
        {
        }

        /// <see cref="ISchedulerDataAccess.GetSchedulerTimer"/>
        public ISchedulerTimer GetSchedulerTimer(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(id);

            var result = NewDatabaseContext(dataSourceName)
                .Execute(
                    _getTimerByIdQuery,
                    id)
                .FirstOrDefault();

            // No matching timer row gives null rather than an exception.
            if (result == null)
            {
                return null;
            }

            var timer = result.GetDataObject<lctimer>();
            // A timer that exists but lacks the SchedulerTimer flag also returns null, so callers
            // cannot tell it apart from a missing timer.
            if (timer != null && timer.flags.IsFlagSet(TimerFlags.SchedulerTimer))
            {
                return new SchedulerTimer(dataSourceName, timer);
            }

            return null;
        }

        /// <see cref="ISchedulerDataAccess.GetWFSchedulerTaskConfiguration"/>
        public IWFSchedulerTaskConfiguration GetWFSchedulerTaskConfiguration(string dataSourceName, long taskId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(taskId);

            var result = NewDatabaseContext(dataSourceName)
                .Execute(
                    _getWFTaskConfigurationByIdQuery,
                    taskId)
                .FirstOrDefault();

            if (result == null)
            {
                return null;
            }

            var wfSchedulerTask = result.GetDataObject<wfschedulertask>();
            if (wfSchedulerTask != null)
            {
                return new WFSchedulerTaskConfiguration(wfSchedulerTask);
            }

            return null;
        }

        /// <see cref="ISchedulerDataAccess.SetWFSchedulerTaskConfiguration"/>
        public void SetWFSchedulerTaskConfiguration(string dataSourceName, long taskId, IWFSchedulerTaskConfiguration configuration)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(taskId);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The direct cast accepts only the concrete WFSchedulerTaskConfiguration, and any
            // other implementation of the interface throws InvalidCastException here.
            WFSchedulerTaskConfiguration wfTaskConfiguration = (WFSchedulerTaskConfiguration)configuration;

            // The old rows are removed before the insert so the task ends with a single
            // configuration row. The delete opens its own context, so the delete and the insert
            // run on separate contexts.
            DeleteWFSchedulerTaskConfiguration(dataSourceName, taskId);

            // Only statenum and timernum come from the configuration. The key comes from the
            // taskId argument, so a configuration read for one task can be written under another.
            var newWfSchedulerTask = new wfschedulertask()
            {
                schedtasknum = taskId,
                statenum = wfTaskConfiguration.DataObject.statenum,
                timernum = wfTaskConfiguration.DataObject.timernum
            };

            NewDatabaseContext(dataSourceName).Insert(
                newWfSchedulerTask,
                false);
        }

        /// <see cref="ISchedulerDataAccess.DeleteWFSchedulerTaskConfiguration"/>
        public void DeleteWFSchedulerTaskConfiguration(string dataSourceName, long taskId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(taskId);

            NewDatabaseContext(dataSourceName).Execute(
                _deleteSchedTaskQuery,
                taskId);
        }

        /// <summary>
        /// This overload runs the delete on a context the caller supplies instead of opening a new
        /// one, so it can share that context with the caller's other work.
        /// </summary>
        public void DeleteWFSchedulerTaskConfiguration(DatabaseContext ctx, long taskId)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.DoNotVerify(taskId);

            ctx.Execute(
                _deleteSchedTaskQuery,
                taskId);
        }

        public IEnumerable<Tuple<long, long>> GetAllQueueXTimers(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Results are copied into a list so the query is fully read before the method returns.
            // Item1 is the state number and Item2 the timer number, and an empty table yields an
            // empty list.
            var stateXtimers = new List<Tuple<long, long>>();
            foreach (var result in NewDatabaseContext(dataSourceName).Execute(_getAllQueueXTimers))
            {
                var queueXTimer = result.GetDataObject<lcstatextimer>();
                stateXtimers.Add(new Tuple<long, long>(queueXTimer.statenum, queueXTimer.timernum));
            }

            return stateXtimers;
        }

        public IEnumerable<long> GetQueueIdsForTimer(string dataSourceName, long timerID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Holds the state numbers of every link row whose timer matches timerID, and stays
            // empty when there are none.
            var stateIDs = new List<long>();
            foreach (var result in NewDatabaseContext(dataSourceName).Execute(_getQueueXTimersForTimer, timerID))
            {
                var queueXTimer = result.GetDataObject<lcstatextimer>();
                stateIDs.Add(queueXTimer.statenum);
            }

            return stateIDs;
        }

        #region internal queries

        /// <summary>
        /// These queries are built once per type, and each Value placeholder is filled from the
        /// argument passed to Execute.
        /// </summary>
        private static readonly IQuery _getAllQueueXTimers =
            Select
            .From<lcstatextimer>()
            .EndQuery;

        private static readonly IQuery _getQueueXTimersForTimer =
            Select
            .From<lcstatextimer>()
            .Where.Column(lcstatextimer.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getWFTaskConfigurationByIdQuery =
            Select
            .From<wfschedulertask>()
            .Where.Column(wfschedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getTimerByIdQuery =
            Select.From<lctimer>()
            .Where.Column(lctimer.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every wfschedulertask row whose SCHEDTASKNUM equals the supplied task id, not
        /// just the first.
        /// </summary>
        private static readonly IModifierQuery<wfschedulertask> _deleteSchedTaskQuery =
            Delete<wfschedulertask>.Where
            .Column(wfschedulertask.Columns.SCHEDTASKNUM).Equals.Value
            .EndQuery;

        #endregion
    }
}
