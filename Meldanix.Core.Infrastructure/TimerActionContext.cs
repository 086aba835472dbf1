/*
 * Reads timer actions, transition-log counts, item status rows and notification candidates through
 * a shared DatabaseContext, and writes back any data object. Each query is built once as a static
 * field and run by passing positional values in the same order as its Value placeholders.
 * Instances come only from Create with an existing context, since the constructor is internal. Row
 * queries are mapped to typed objects with GetDataObject, while the two count methods read a SQL
 * count column off the first returned row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class TimerActionContext : ITimerActionContext
    {
        private Meldanix.Data.DatabaseContext _context;

        internal TimerActionContext(Meldanix.Data.DatabaseContext context)
        {
            _context = context;
        }

        public static ITimerActionContext Create(Meldanix.Data.DatabaseContext context)
        {
            return new TimerActionContext(context);
        }

        /// <summary>
        /// Filters on the primary timer action number, so GetTimerActionByActionID returns one
        /// object, or null when no row matches.
        /// </summary>
        private static IQuery _getTimerActionByActionID =
                Select.From<sptimeraction>()
                .Where.Column(sptimeraction.Columns.SPTIMERACTIONNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Values bind in order: parent type first, then parent number, matching the argument order
        /// of GetTimerActionsByTimerID.
        /// </summary>
        private static IQuery _getTimerActionsByParentTypeAndParentID =
                Select.From<sptimeraction>()
                .Where.Column(sptimeraction.Columns.PARENTTYPE).Equals.Value
                    .And.Column(sptimeraction.Columns.PARENTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Counts log rows for one set action that entered the given step, with the date range
        /// inclusive at both ends; values bind as set action, step, start, end.
        /// </summary>
        private static IQuery _transitionLogInboundDocSetCountForStepForDateRangeCount =
                Select.Columns(transitionlog.Columns.TARGETSTEPNUM.SQLCountOf())
                .From<transitionlog>()
                .Where.Column(transitionlog.Columns.SETACTION).Equals.Value
                    .And.Column(transitionlog.Columns.TARGETSTEPNUM).Equals.Value
                    .And.Column(transitionlog.Columns.LOGDATE).GreaterThanEquals.Value
                    .And.Column(transitionlog.Columns.LOGDATE).LessThanEquals.Value
                .EndQuery;

        /// <summary>
        /// Same shape as the inbound count, but both the filter and the counted column are the
        /// source step, so it counts rows that left the step.
        /// </summary>
        private static IQuery _transitionLogOutboundDocSetCountForStepForDateRangeCount =
                Select.Columns(transitionlog.Columns.SOURCESTEPNUM.SQLCountOf())
                .From<transitionlog>()
                .Where.Column(transitionlog.Columns.SETACTION).Equals.Value
                    .And.Column(transitionlog.Columns.SOURCESTEPNUM).Equals.Value
                    .And.Column(transitionlog.Columns.LOGDATE).GreaterThanEquals.Value
                    .And.Column(transitionlog.Columns.LOGDATE).LessThanEquals.Value
                .EndQuery;

        private static IQuery _getItemDataXStatusByStepID =
                Select.From<itemdataxstatus>()
                .Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The inner joins keep only log rows that have a batchdoclog entry and whose target step
        /// and target set match a current itemdataxstatus row. Distinct collapses repeated rows the
        /// joins can produce, and results come back ordered by batch, then log number.
        /// </summary>
        private static IQuery _getTimeBasedNotifications =
                Select.Distinct.From<transitionlog>()
                .InnerJoin<batchdoclog>().On.Column(transitionlog.Columns.TRANSITIONLOGNUM).Equals.Column(batchdoclog.Columns.TRANSITIONLOGNUM)
                .InnerJoin<itemdataxstatus>().On
                    .BeginScope
                        .Column(transitionlog.Columns.TARGETSTEPNUM).Equals.Column(itemdataxstatus.Columns.STATUSSTEPNUM)
                        .And.Column(transitionlog.Columns.TARGETSETNUM).Equals.Column(itemdataxstatus.Columns.DOCUMENTSETNUM)
                    .EndScope
                .Where.Column(transitionlog.Columns.TARGETSTEPNUM).Equals.Value
                .OrderAscendingBy.Column(transitionlog.Columns.BATCHNUM)
                .OrderAscendingBy.Column(transitionlog.Columns.TRANSITIONLOGNUM)
                .EndQuery;

        public long GetInboundDocSetCountForStepForDateRange(long setAction, long stepId, DateTime startDateTime, DateTime endDateTime)
        {
            // The count is read under TARGETSTEPNUM, which must stay the same column counted in
            // the inbound query or the lookup will not find it.
            return _context.Execute(_transitionLogInboundDocSetCountForStepForDateRangeCount,
                setAction, stepId, startDateTime, endDateTime).FirstOrDefault().GetSqlCount(transitionlog.Columns.TARGETSTEPNUM).Value;
        }

        public IEnumerable<itemdataxstatus> GetItemDataXStatusForStep(long stepId)
        {
            return _context.Execute(_getItemDataXStatusByStepID, stepId)
                .Select(x => x.GetDataObject<itemdataxstatus>());
        }

        public long GetOutboundDocSetCountForStepForDateRange(long setAction, long stepId, DateTime startDateTime, DateTime endDateTime)
        {
            // Reads the count under SOURCESTEPNUM, mirroring the outbound query's counted column.
            return _context.Execute(_transitionLogOutboundDocSetCountForStepForDateRangeCount,
                setAction, stepId, startDateTime, endDateTime).FirstOrDefault().GetSqlCount(transitionlog.Columns.SOURCESTEPNUM).Value;
        }

        public sptimeraction GetTimerActionByActionID(long timerActionID)
        {
            return _context.Execute(_getTimerActionByActionID, timerActionID).FirstOrDefault()?.GetDataObject<sptimeraction>();
        }

        public IEnumerable<sptimeraction> GetTimerActionsByTimerID(long timerActionParentType, long timerID)
        {
            return _context.Execute(_getTimerActionsByParentTypeAndParentID, timerActionParentType, timerID)
                .Select(x => x.GetDataObject<sptimeraction>());
        }

        public IEnumerable<transitionlog> GetTimeBasedNotifications(long stepId)
        {
            return _context.Execute(_getTimeBasedNotifications, stepId)
                .Select(x => x.GetDataObject<transitionlog>());
        }

        /// <summary>
        /// Generic so any DataObject subtype can be saved through the same context; returns the
        /// context's Int64 update result.
        /// </summary>
        public long Update<T>(T dataObject) where T : DataObject
        {
            return _context.Update(dataObject);
        }

        /// <summary>
        /// Takes the time from the database rather than the local clock, so timing checks match the
        /// stored log dates.
        /// </summary>
        public DateTimeOffset GetDataSourceTime()
        {
            return _context.GetDatabaseDateTimeOffset();
        }
    }
}
