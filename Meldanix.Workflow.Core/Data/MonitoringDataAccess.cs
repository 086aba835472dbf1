/*
 * Reads workflow log tables for one data source to count recent activity around a queue: how often
 * ad hoc task lists reached it, and which states documents came from or went to. Each method
 * checks its arguments, opens a new database context through the base class, and runs one of three
 * static queries with positional values. Each result row becomes one dictionary entry, keyed by an
 * object looked up from the row's number and holding that row's count. Task lists are resolved
 * through the service locator and queues through the injected queue provider, which is the only
 * instance state.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Data
{
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IMonitoringDataAccess))]
    internal class MonitoringDataAccess : DataAccessBase, IMonitoringDataAccess
    {
        /// <summary>
        /// Turns the state numbers returned by both queue queries into queue objects. It is set
        /// once in the constructor and shared by every call on this singleton.
        /// </summary>
        private readonly IQueueProvider _queueProvider;

        // SELECT TASKLIST.TASKLISTNUM,COUNT(TASKLIST.TASKLISTNUM) 
        // FROM TASKLIST 
        // INNER JOIN WFTRANSACTIONLOG on WFTRANSACTIONLOG.OBJECTNUM = TASKLIST.TASKLISTNUM
        // WHERE LOGDATE >= @p0 
        // AND WFTRANSACTIONLOG.STATENUM = @p1 
        // AND WFTRANSACTIONLOG.OBJECTTYPE = @p2
        private static readonly IQuery _getAdhocTasksPerformedQuery = Select
           .Columns(tasklist.Columns.TASKLISTNUM, tasklist.Columns.TASKLISTNUM.SQLCountOf())
           .From<tasklist>()
           .InnerJoin<wftransactionlog>()
           .On.Column(wftransactionlog.Columns.OBJECTNUM)
           .Equals.Column(tasklist.Columns.TASKLISTNUM)
           .Where.Column(wftransactionlog.Columns.LOGDATE).GreaterThanEquals.Value
           .And.Column(wftransactionlog.Columns.STATENUM).Equals.Value
           .And.Column(wftransactionlog.Columns.OBJECTTYPE).Equals.Value
           .EndQuery;

        // SELECT LCSTATE.STATENUM,COUNT(LCSTATE.STATENUM) 
        // FROM LCSTATE
        // INNER JOIN WFLOG on LCSTATE.STATENUM = WFLOG.STATENUM
        // WHERE EXITTIME >= @p0 
        // AND WFLOG.STATENUMTO = @p1
        private static readonly IQuery _getDocumentSourceQueuesQuery = Select
           .Columns(lcstate.Columns.STATENUM, lcstate.Columns.STATENUM.SQLCountOf())
           .From<lcstate>()
           .InnerJoin<wflog>()
           .On.Column(wflog.Columns.STATENUM)
           .Equals.Column(lcstate.Columns.STATENUM)
           .Where.Column(wflog.Columns.EXITTIME).GreaterThanEquals.Value
           .And.Column(wflog.Columns.STATENUMTO).Equals.Value
           .EndQuery;

        // SELECT LCSTATE.STATENUM,COUNT(LCSTATE.STATENUM) 
        // FROM LCSTATE
        // INNER JOIN WFLOG on LCSTATE.STATENUM = WFLOG.STATENUMTO
        // WHERE EXITTIME >= @p0 
        // AND WFLOG.STATENUM = @p1
        private static readonly IQuery _getDocumentDestQueuesQuery = Select
           .Columns(lcstate.Columns.STATENUM, lcstate.Columns.STATENUM.SQLCountOf())
           .From<lcstate>()
           .InnerJoin<wflog>()
           .On.Column(wflog.Columns.STATENUMTO)
           .Equals.Column(lcstate.Columns.STATENUM)
           .Where.Column(wflog.Columns.EXITTIME).GreaterThanEquals.Value
           .And.Column(wflog.Columns.STATENUM).Equals.Value
           .EndQuery;

        public MonitoringDataAccess(IQueueProvider queueProvider)
        {
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));

            _queueProvider = queueProvider;
        }

       Dictionary<ITaskList, long> IMonitoringDataAccess.GetAdhocTasksPerformed(string dataSourceName, long queueID, DateTime minTime)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
            Guard.DoNotVerify(minTime);

            // If the query returns no rows, the caller gets this empty dictionary, not null.
            var results = new Dictionary<ITaskList, long>();

            var context = NewDatabaseContext(dataSourceName);
            var checklistResults = context.Execute(_getAdhocTasksPerformedQuery,
                minTime, queueID, Convert.ToInt64(ObjectType.AdhocTask));

            foreach (var result in checklistResults)
            {
                var taskListNum = result.GetDataObject<tasklist>().tasklistnum;
                // A null count becomes 0 instead of throwing.
                var logCount = result.GetSqlCount(tasklist.Columns.TASKLISTNUM).GetValueOrDefault();
                // The task list provider is resolved again for each row. Dictionary.Add throws if
                // two rows yield equal keys, so the rows must map to distinct task lists.
                var taskList = ServiceProvider.GetRequiredService<ITaskListProvider>().GetTaskList(dataSourceName, taskListNum);
                results.Add(taskList, logCount);
            }

            return results;
        }

       /// <summary>
       /// Joins on WFLOG.STATENUM and filters on WFLOG.STATENUMTO, so each row names a state that
       /// documents left on their way into queueID, with exit time at or after minTime. Example: a
       /// row with state 5 and count 2 becomes the entry queue 5 → 2.
       /// </summary>
       Dictionary<IQueue, long> IMonitoringDataAccess.GetDocumentSourceQueues(string dataSourceName, long queueID, DateTime minTime)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
            Guard.DoNotVerify(minTime);

            var results = new Dictionary<IQueue, long>();

            var context = NewDatabaseContext(dataSourceName);
            var queueResults = context.Execute(_getDocumentSourceQueuesQuery, minTime, queueID);

            foreach (var result in queueResults)
            {
                var queueNum = result.GetDataObject<lcstate>().statenum;
                var logCount = result.GetSqlCount(lcstate.Columns.STATENUM).GetValueOrDefault();
                // The queue returned by the provider becomes the key, so Add throws if two rows
                // resolve to an equal queue.
                var queue = _queueProvider.GetQueue(dataSourceName, queueNum);
                results.Add(queue, logCount);
            }

            return results;
        }

        Dictionary<IQueue, long> IMonitoringDataAccess.GetDocumentDestinationQueues(string dataSourceName, long queueID, DateTime minTime)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
            Guard.DoNotVerify(minTime);

            var results = new Dictionary<IQueue, long>();

            var context = NewDatabaseContext(dataSourceName);
            var queueResults = context.Execute(_getDocumentDestQueuesQuery, minTime, queueID);

            foreach (var result in queueResults)
            {
                var queueNum = result.GetDataObject<lcstate>().statenum;
                var logCount = result.GetSqlCount(lcstate.Columns.STATENUM).GetValueOrDefault();
                var queue = _queueProvider.GetQueue(dataSourceName, queueNum);
                results.Add(queue, logCount);
            }

            return results;
        }
    }
}
