/*
 * Reads and updates workflow timer data for a named data source: the timer row, its execution
 * windows, the queues holding it, the user groups on a queue, and a lifecycle's name and calendar.
 * Both flag-updating methods write lctimer.FLAGS. Only when a row was changed do they record it
 * through LogTimerModified, which updates the timer's repitemtimestamp row or inserts one if none
 * was updated. Lookups return null, an empty string, 0 or an empty sequence when nothing matches.
 * Every method opens its own DatabaseContext from the data source name, and every query except
 * those in UpdateTimerFlagsBit is static and built once.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Data
{
    [
        DependencyInjected(ServiceLifetime.Singleton, typeof(IWFTimerSchedulerConversionDataAccess))
    ]
    internal class WFTimerSchedulerConversionDataAccess : DataAccessBase, IWFTimerSchedulerConversionDataAccess
    {
        /// <summary>
        /// Filters on TIMERNUM only, and GetTimer uses just the first matching row.
        /// </summary>
        private static readonly IQuery _getTimerByIdQuery = Select.From<lctimer>()
            .Where.Column(lctimer.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getLifeCycleNameQuery = Select.Columns(lifecycle.Columns.LIFECYCLENAME)
            .From<lifecycle>()
            .Where
                .Column(lifecycle.Columns.LCNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getLifeCycleCalendarIdQuery = Select.Columns(lcxcalendar.Columns.WCALNUM)
            .From<lcxcalendar>()
            .Where
                .Column(lcxcalendar.Columns.LCNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getExecutionWindowsForTimerQuery = Select.From<lctimerschedule>()
            .Where.Column(lctimerschedule.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns STATENUM values, which GetQueueIdsContainingTimer hands out as queue ids.
        /// </summary>
        private static readonly IQuery _getQueueIdsForTimerIdQuery = Select.Columns(lcstatextimer.Columns.STATENUM)
            .From<lcstatextimer>()
            .Where.Column(lcstatextimer.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Maps a queue's STATENUM to the USERGROUPNUM of each assigned group.
        /// </summary>
        private static readonly IQuery _getUsergroupsAssignedToQueueQuery = Select.Columns(userglcstate.Columns.USERGROUPNUM)
            .From<userglcstate>()
            .Where.Column(userglcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Overwrites the whole FLAGS value. Values bind in order: flags, then timer number.
        /// </summary>
        private static IModifierQuery<lctimer> updateTimerFlagsQuery = Update<lctimer>.Set.Column(lctimer.Columns.FLAGS).Equals.Value
            .Where.Column(lctimer.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Values bind in order: modified date, modified user, flags, item type, item number.
        /// LogTimerModified passes them in that order.
        /// </summary>
        private static IModifierQuery<repitemtimestamp> updateItemTimestampQuery = Update<repitemtimestamp>.Set
            .Column(repitemtimestamp.Columns.LASTMODIFIEDDATE).Equals.Value
            .Column(repitemtimestamp.Columns.LASTMODIFIEDUSERNUM).Equals.Value
            .Column(repitemtimestamp.Columns.FLAGS).Equals.Value
            .Where
                .Column(repitemtimestamp.Columns.REPITEMTYPE).Equals.Value.And
                .Column(repitemtimestamp.Columns.REPITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns null both when no row has this timer number and when the row yields no lctimer
        /// object.
        /// </summary>
        public ITimer GetTimer(string dataSourceName, long timerId)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.DoNotVerify(timerId);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            // FirstOrDefault gives null on an empty result, which is checked before reading the
            // data object.
            var result = context.Execute(_getTimerByIdQuery, timerId).FirstOrDefault();

            if (result == null)
            {
                return null;
            }

            lctimer timerTable = result.GetDataObject<lctimer>();

            if (timerTable != null)
            {
                return new Timer(dataSourceName, timerTable);
            }

            return null;
        }

        /// <summary>
        /// Builds a filled list with one ExecutionWindow per lctimerschedule row for the timer. No
        /// rows gives an empty list.
        /// </summary>
        public IEnumerable<IExecutionWindow> GetExecWndEntriesForTimer(string dataSourceName, long timerId)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.DoNotVerify(timerId);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> results = context.Execute(_getExecutionWindowsForTimerQuery,
                                                      timerId);

            List<IExecutionWindow> retExecWndObjectCollection = new List<IExecutionWindow>();

            foreach (AggregateDataObject aggDataObject in results)
            {
                lctimerschedule execWndDataObject = aggDataObject.GetDataObject<lctimerschedule>();
                IExecutionWindow execWndObject = new ExecutionWindow(dataSourceName, execWndDataObject);

                if (execWndDataObject != null && execWndObject != null)
                {
                    retExecWndObjectCollection.Add(execWndObject);
                }
            }

            return retExecWndObjectCollection;
        }

        /// <summary>
        /// Returns string.Empty rather than null when the lifecycle is not found, so a missing
        /// lifecycle and an empty name look the same to callers.
        /// </summary>
        public string GetLifeCycleName(string dataSourceName, long lifeCycleId)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.DoNotVerify(lifeCycleId);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            var result = context.Execute(_getLifeCycleNameQuery, lifeCycleId).FirstOrDefault();

            // The null-conditional covers the case where FirstOrDefault returned null for an empty
            // result.
            lifecycle lifeCycle = result?.GetDataObject<lifecycle>();

            if (lifeCycle != null)
            {
                return lifeCycle.lifecyclename;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns false when no lctimer row matched, and in that case writes no timestamp.
        /// </summary>
        public bool UpdateTimerFlags(string dataSourceName, long timerId, long flags, long sessionUserID)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.DoNotVerify(timerId);
            Shared.Guard.DoNotVerify(flags);
            Shared.Guard.DoNotVerify(sessionUserID);

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            RepItemTimestampFlags repItemFlags = RepItemTimestampFlags.ModifyItem;

            // Parameters follow the query's placeholder order: the new flags value first, then the
            // timer number.
            long rowsAffected = context.Execute(updateTimerFlagsQuery, flags, timerId);

            if (rowsAffected == 0)
            {
                return false;
            }

            // The change is logged with ModifyItem as the timestamp flags and the acting user as
            // modifier.
            LogTimerModified(dataSourceName, timerId, sessionUserID, repItemFlags);

            return true;
        }

        /// <summary>
        /// Changes a single bit instead of replacing FLAGS: value true applies SetFlag with
        /// flagsBit, and false applies ClearFlag. Unlike UpdateTimerFlags, timerId must be greater
        /// than zero.
        /// </summary>
        public bool UpdateTimerFlagsBit(string dataSourceName, long timerId, long flagsBit, bool value, long sessionUserID)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.VerifyArgumentGreaterThanZero(timerId, nameof(timerId));
            Shared.Guard.DoNotVerify(flagsBit);
            Shared.Guard.DoNotVerify(sessionUserID);

            // The bit is a constant in the query, so both queries are built on each call rather
            // than once as static fields. Only the timer number is passed at execution.
            IModifierQuery<lctimer> setFlagQuery = Update<lctimer>.Set
                .Column(lctimer.Columns.FLAGS).SetFlag.ConstantValue(flagsBit)
                .Where
                    .Column(lctimer.Columns.TIMERNUM).Equals.Value
                .EndQuery;

            IModifierQuery<lctimer> clearFlagQuery = Update<lctimer>.Set
                .Column(lctimer.Columns.FLAGS).ClearFlag.ConstantValue(flagsBit)
                .Where
                    .Column(lctimer.Columns.TIMERNUM).Equals.Value
                .EndQuery;

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            if (value == true)
            {
                if (context.Execute(setFlagQuery, timerId) == 0)
                {
                    return false;
                }
            }
            else
            {
                if (context.Execute(clearFlagQuery, timerId) == 0)
                {
                    return false;
                }
            }

            LogTimerModified(dataSourceName, timerId, sessionUserID, RepItemTimestampFlags.ModifyItem);

            return true;
        }

        /// <summary>
        /// Upserts the timer's repitemtimestamp row. It first tries an update keyed on item type
        /// WFTimer and the item number, inserts a new row only when nothing was updated, and
        /// returns the time it stamped.
        /// </summary>
        private DateTime LogTimerModified(string dataSourceName, long id, long userId, RepItemTimestampFlags flags)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.DoNotVerify(id);
            Shared.Guard.DoNotVerify(userId);
            Shared.Guard.DoNotVerify(flags);

            // The time comes from GetDatabaseTime, and the same value is used by both the update
            // path and the insert path.
            DateTime date = GetDatabaseTime(dataSourceName);

            // Prepared before the update but inserted only if the update touched no row. The
            // created fields then get the system user and BelviZaEmptyTime.Value.
            var item = new repitemtimestamp
            {
                repitemnum = id,
                repitemtype = (long)RepositoryItemType.WFTimer,
                createddate = Meldanix.BelviZaEmptyTime.Value,
                createdusernum = (long)Meldanix.Common.Core.Enumerations.SpecialUserID.System,
                lastmodifieddate = date,
                lastmodifiedusernum = userId,
                flags = (int)flags
            };

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            var numberModifed = context.Execute(updateItemTimestampQuery,
                                                date,
                                                userId,
                                                (long)flags,
                                                (long)RepositoryItemType.WFTimer,
                                                id);

            // Zero rows is taken to mean no timestamp row exists yet for this timer, as with a
            // timer that was never logged before.
            if (numberModifed == 0)
            {
                context.Insert(item, false);
            }

            return date;
        }

        /// <summary>
        /// Returns WCALNUM of the first lcxcalendar row for the lifecycle, or 0 when none exists.
        /// </summary>
        public long GetCalendarIDForLifeCycle(string dataSourceName, long lifeCycleId)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.VerifyArgumentGreaterThanZero(lifeCycleId, nameof(lifeCycleId));

            DatabaseContext context = NewDatabaseContext(dataSourceName);

            AggregateDataObject result = context.Execute(_getLifeCycleCalendarIdQuery, lifeCycleId).FirstOrDefault();

            lcxcalendar calendar = result?.GetDataObject<lcxcalendar>();

            if (calendar != null)
            {
                return calendar.wcalnum;
            }

            return 0;
        }

        /// <summary>
        /// The Select is deferred, so query rows are mapped to state numbers only when the caller
        /// enumerates the result.
        /// </summary>
        public IEnumerable<long> GetQueueIdsContainingTimer(string dataSourceName, long timerId)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.VerifyArgumentGreaterThanZero(timerId, nameof(timerId));

            DatabaseContext context = NewDatabaseContext(dataSourceName);
            return context.Execute(_getQueueIdsForTimerIdQuery, timerId)
                .Select(o => o.GetDataObject<lcstatextimer>().statenum);
        }

        /// <summary>
        /// Same deferred shape: each enumeration maps rows to user group numbers, and a queue with
        /// no groups gives an empty sequence.
        /// </summary>
        public IEnumerable<long> GetUserGroupsAssignedToQueue(string dataSourceName, long queueId)
        {
            Shared.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Shared.Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));

            DatabaseContext context = NewDatabaseContext(dataSourceName);
            return context.Execute(_getUsergroupsAssignedToQueueQuery, queueId)
                .Select(o => o.GetDataObject<userglcstate>().usergroupnum);
        }
    }
}
