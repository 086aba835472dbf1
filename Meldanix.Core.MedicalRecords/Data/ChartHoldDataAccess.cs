/*
 * Reads, counts, completes and deletes user chart hold rows in the mrusercharthold table, using
 * static queries built once per class and run against the session's data source. Each method opens
 * a fresh data operation through NewDataOperation and passes its values in the same order as the
 * query's Value placeholders. Results either map straight into a ChartHoldList or become ChartHold
 * objects built one joined row at a time. The Session captured at construction supplies the data
 * source name, the current user ID for user-scoped lookups and the authorized facilities for admin
 * lookups, and it is handed to every ChartHold factory call.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core.Healthcare;
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// Data access for chart holds, bound to one Session for its whole life; every query runs
    /// through operations created by the DataAccessBase base class against that session's data
    /// source.
    /// </summary>
    internal class ChartHoldDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set once in the constructor; later read for the current user ID, the authorized facility
        /// list, and as the session passed to the ChartHold factory methods.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Hands session.DataSourceName to the base class so every NewDataOperation call targets
        /// that source; a null session fails with a NullReferenceException before the field is set.
        /// </summary>
        internal ChartHoldDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this._session = session;
        }

        /// <summary>
        /// Base-class hook that stores the captured session as the session object of the supplied
        /// state, linking that state to the same session this instance queries with.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = this._session;
        }

        /// <summary>
        /// Deletes rows whose USERCHTHOLDNUM equals the single value; DeleteHold counts success
        /// only when exactly one row is affected.
        /// </summary>
        private static IModifierQuery<mrusercharthold> _deleteHoldQuery = Meldanix.Data.Delete<mrusercharthold>.Where
                .Column(mrusercharthold.Columns.USERCHTHOLDNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes every hold row of one USERNUM, whatever its status, chart or queue type.
        /// </summary>
        private static IModifierQuery<mrusercharthold> _deleteHoldsForUserQuery = Meldanix.Data.Delete<mrusercharthold>.Where
                .Column(mrusercharthold.Columns.USERNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Holds tied to one correction with a status supplied at call time; unlike the counting
        /// queries, status is a Value placeholder, so callers must pass it as the second value.
        /// </summary>
        private static IQuery _getPendingHoldsForDeleteOnDeleteCorrectionQuery = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same shape as the correction query but keyed on DFCYNUM; takes the deficiency ID and
        /// then the status.
        /// </summary>
        private static IQuery _getPendingHoldsForDeleteOnDeleteDeficiencyQuery = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.DFCYNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Every hold on a deficiency, whatever its status; takes only the deficiency ID.
        /// </summary>
        private static IQuery _getAllHoldsForDeleteOnDeleteDeficiencyQuery = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.DFCYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches chart, coding queue, state and queue type exactly; four values in that order.
        /// Used only when a queue or workflow ID is positive.
        /// </summary>
        private static IQuery _getHoldsForDeleteOnReassignQuery = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATENUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Fallback with no queue or state filter, so it returns holds for the chart and queue type
        /// across all queues and states.
        /// </summary>
        private static IQuery _getHoldsForDeleteOnReassignNoQueueIDsQuery = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Looks up holds by a set of IDs through an IN list; callers fill the list slice by slice.
        /// </summary>
        private static IQuery _getHoldsQuery = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.USERCHTHOLDNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Counts the USERCHTHOLDNUM values of pending holds for a user, chart and queue type.
        /// Pending is a constant in the query, so it takes three values.
        /// </summary>
        private static IQuery _getPendingChartHoldCountQuery = Select
                .Columns(mrusercharthold.Columns.USERCHTHOLDNUM.SQLCountOf())
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.USERNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Narrower count that also requires CODINGQUEUENUM and STATENUM to match; takes five
        /// values: user, chart, queue, state, queue type.
        /// </summary>
        private static IQuery _getPendingChartHoldCountForQueueQuery = Select
                .Columns(mrusercharthold.Columns.USERCHTHOLDNUM.SQLCountOf())
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.USERNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATENUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Admin view of pending holds. The inner join on chart drops any hold without a matching
        /// chart row; the left joins keep a hold even when it has no queue, state, correction,
        /// coding note or deficiency. chartxitemdata is joined on either the document deficiency's
        /// item or the coding note's item. The rows are filtered by queue type and by a facility IN
        /// list, oldest HOLDDATE first within each run of the query.
        /// </summary>
        private static IQuery _getPendingHoldsForAdminQuery = Select
                .Columns(chartxitemdata.Columns.ITEMNUM,
                         chartxitemdata.Columns.ITEMTYPENUM,
                         docdeficiency.Columns.DFCYNUM,
                         docdeficiency.Columns.ITEMNUM,
                         docdeficiency.Columns.PHYSASSIGNEDNUM,
                         docdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.DFCYNUM,
                         chartdeficiency.Columns.DFCYTYPE,
                         chartdeficiency.Columns.ITEMTYPENUM,
                         chartdeficiency.Columns.PHYSASSIGNEDNUM,
                         chartdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.EXTDOCTYPENUM,
                         codingnote.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMTYPENUM,
                         lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         chart.Columns.CHTIDNUMBER,
                         chart.Columns.MPINUM,
                         chart.Columns.PTFIRSTNAME,
                         chart.Columns.PTLASTNAME,
                         chart.Columns.MEDRECNUMBER,
                         chart.Columns.ADMITDATE,
                         chart.Columns.DISCHARGEDATE,
                         chart.Columns.FACILITYNUM,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .InnerJoin<chart>().On
                    .Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .LeftOuterJoin<chtcorrection>().On
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                .LeftOuterJoin<codingnote>().On
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Column(codingnote.Columns.CODINGNOTENUM)
                .LeftOuterJoin<chartdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(chartdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<docdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<chartxitemdata>().On
                    .Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).Or
                    .Column(codingnote.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .Where
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
                .And
                    .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
                .And
                    .Column(chart.Columns.FACILITYNUM).In.Values
                .OrderAscendingBy
                    .Column(mrusercharthold.Columns.HOLDDATE)
            .EndQuery;

        /// <summary>
        /// Same as the admin query plus a left join to extdfcydata on the chart deficiency, adding
        /// DFCYOBJECTNAME as the first column; holds without external deficiency data still appear
        /// with that column empty.
        /// </summary>
        private static IQuery _getPendingHoldsWithExternalDeficienciesForAdminQuery = Select
                .Columns(extdfcydata.Columns.DFCYOBJECTNAME,
                         chartxitemdata.Columns.ITEMNUM,
                         chartxitemdata.Columns.ITEMTYPENUM,
                         docdeficiency.Columns.DFCYNUM,
                         docdeficiency.Columns.ITEMNUM,
                         docdeficiency.Columns.PHYSASSIGNEDNUM,
                         docdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.DFCYNUM,
                         chartdeficiency.Columns.DFCYTYPE,
                         chartdeficiency.Columns.ITEMTYPENUM,
                         chartdeficiency.Columns.PHYSASSIGNEDNUM,
                         chartdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.EXTDOCTYPENUM,
                         codingnote.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMTYPENUM,
                         lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         chart.Columns.CHTIDNUMBER,
                         chart.Columns.MPINUM,
                         chart.Columns.PTFIRSTNAME,
                         chart.Columns.PTLASTNAME,
                         chart.Columns.MEDRECNUMBER,
                         chart.Columns.ADMITDATE,
                         chart.Columns.DISCHARGEDATE,
                         chart.Columns.FACILITYNUM,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .InnerJoin<chart>().On
                    .Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .LeftOuterJoin<chtcorrection>().On
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                .LeftOuterJoin<codingnote>().On
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Column(codingnote.Columns.CODINGNOTENUM)
                .LeftOuterJoin<chartdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(chartdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<docdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<chartxitemdata>().On
                    .Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).Or
                    .Column(codingnote.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .LeftOuterJoin<extdfcydata>().On
                    .Column(chartdeficiency.Columns.DFCYNUM).Equals.Column(extdfcydata.Columns.DFCYNUM)
                .Where
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
                .And
                    .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
                .And
                    .Column(chart.Columns.FACILITYNUM).In.Values
                .OrderAscendingBy
                    .Column(mrusercharthold.Columns.HOLDDATE)
            .EndQuery;

        /// <summary>
        /// Pending holds of one user for a queue type, with the same joins and columns as the admin
        /// query but no facility filter; takes the user ID and then the queue type.
        /// </summary>
        private static IQuery _getPendingHoldsForUserQuery = Select
                .Columns(chartxitemdata.Columns.ITEMNUM,
                         chartxitemdata.Columns.ITEMTYPENUM,
                         docdeficiency.Columns.DFCYNUM,
                         docdeficiency.Columns.ITEMNUM,
                         docdeficiency.Columns.PHYSASSIGNEDNUM,
                         docdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.DFCYNUM,
                         chartdeficiency.Columns.DFCYTYPE,
                         chartdeficiency.Columns.ITEMTYPENUM,
                         chartdeficiency.Columns.PHYSASSIGNEDNUM,
                         chartdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.EXTDOCTYPENUM,
                         codingnote.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMTYPENUM,
                         lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         chart.Columns.CHTIDNUMBER,
                         chart.Columns.MPINUM,
                         chart.Columns.PTFIRSTNAME,
                         chart.Columns.PTLASTNAME,
                         chart.Columns.MEDRECNUMBER,
                         chart.Columns.ADMITDATE,
                         chart.Columns.DISCHARGEDATE,
                         chart.Columns.FACILITYNUM,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .InnerJoin<chart>().On
                    .Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .LeftOuterJoin<chtcorrection>().On
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                .LeftOuterJoin<codingnote>().On
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Column(codingnote.Columns.CODINGNOTENUM)
                .LeftOuterJoin<chartdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(chartdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<docdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<chartxitemdata>().On
                    .Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).Or
                    .Column(codingnote.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .Where
                    .Column(mrusercharthold.Columns.USERNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
                .OrderAscendingBy
                    .Column(mrusercharthold.Columns.HOLDDATE)
            .EndQuery;

        /// <summary>
        /// Counts one user's pending holds for a queue type; the user ID comes before the queue
        /// type.
        /// </summary>
        private static IQuery _getPendingHoldsForUserCountQuery = Select
                .Columns(mrusercharthold.Columns.USERCHTHOLDNUM.SQLCountOf())
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.USERNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// User-scoped pending query extended with extdfcydata through the chart deficiency, adding
        /// DFCYOBJECTNAME; same two values as the plain user query.
        /// </summary>
        private static IQuery _getPendingHoldsWithExternalDeficienciesForUserQuery = Select
                .Columns(extdfcydata.Columns.DFCYOBJECTNAME,
                         chartxitemdata.Columns.ITEMNUM,
                         chartxitemdata.Columns.ITEMTYPENUM,
                         docdeficiency.Columns.DFCYNUM,
                         docdeficiency.Columns.ITEMNUM,
                         docdeficiency.Columns.PHYSASSIGNEDNUM,
                         docdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.DFCYNUM,
                         chartdeficiency.Columns.DFCYTYPE,
                         chartdeficiency.Columns.ITEMTYPENUM,
                         chartdeficiency.Columns.PHYSASSIGNEDNUM,
                         chartdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.EXTDOCTYPENUM,
                         codingnote.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMTYPENUM,
                         lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         chart.Columns.CHTIDNUMBER,
                         chart.Columns.MPINUM,
                         chart.Columns.PTFIRSTNAME,
                         chart.Columns.PTLASTNAME,
                         chart.Columns.MEDRECNUMBER,
                         chart.Columns.ADMITDATE,
                         chart.Columns.DISCHARGEDATE,
                         chart.Columns.FACILITYNUM,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .InnerJoin<chart>().On
                    .Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .LeftOuterJoin<chtcorrection>().On
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                .LeftOuterJoin<codingnote>().On
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Column(codingnote.Columns.CODINGNOTENUM)
                .LeftOuterJoin<chartdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(chartdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<docdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<chartxitemdata>().On
                    .Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).Or
                    .Column(codingnote.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .LeftOuterJoin<extdfcydata>().On
                    .Column(chartdeficiency.Columns.DFCYNUM).Equals.Column(extdfcydata.Columns.DFCYNUM)
                .Where
                    .Column(mrusercharthold.Columns.USERNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.QUEUETYPE).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
                .OrderAscendingBy
                    .Column(mrusercharthold.Columns.HOLDDATE)
           .EndQuery;

        /// <summary>
        /// Counts all of a user's holds on a chart, with no status or queue type filter, so
        /// completed holds are included.
        /// </summary>
        private static IQuery _getChartHoldCountForUserQuery = Select
                .Columns(mrusercharthold.Columns.USERCHTHOLDNUM.SQLCountOf())
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.USERNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Holds of a user on a chart with no status filter. It joins the completed deficiency
        /// tables beside the live ones, so deficiency columns are filled whether DFCYNUM matches a
        /// live or a completed row. chartxitemdata is still reached only through docdeficiency and
        /// codingnote.
        /// </summary>
        private static IQuery _getChartHoldsForNotifierListQuery = Select
                .Columns(chartxitemdata.Columns.ITEMNUM,
                         chartxitemdata.Columns.ITEMTYPENUM,
                         docdeficiency.Columns.DFCYNUM,
                         docdeficiency.Columns.ITEMNUM,
                         docdeficiency.Columns.PHYSASSIGNEDNUM,
                         docdeficiency.Columns.RESASSIGNEDNUM,
                         completeddocdfcy.Columns.DFCYNUM,
                         completeddocdfcy.Columns.ITEMNUM,
                         completeddocdfcy.Columns.ITEMTYPENUM,
                         completeddocdfcy.Columns.PHYSASSIGNEDNUM,
                         completeddocdfcy.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.DFCYNUM,
                         chartdeficiency.Columns.DFCYTYPE,
                         chartdeficiency.Columns.ITEMTYPENUM,
                         chartdeficiency.Columns.PHYSASSIGNEDNUM,
                         chartdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.EXTDOCTYPENUM,
                         completedchtdfcy.Columns.DFCYNUM,
                         completedchtdfcy.Columns.DFCYTYPE,
                         completedchtdfcy.Columns.ITEMTYPENUM,
                         completedchtdfcy.Columns.PHYSASSIGNEDNUM,
                         completedchtdfcy.Columns.RESASSIGNEDNUM,
                         codingnote.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMTYPENUM,
                         lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         chart.Columns.CHTIDNUMBER,
                         chart.Columns.MPINUM,
                         chart.Columns.PTFIRSTNAME,
                         chart.Columns.PTLASTNAME,
                         chart.Columns.MEDRECNUMBER,
                         chart.Columns.ADMITDATE,
                         chart.Columns.DISCHARGEDATE,
                         chart.Columns.FACILITYNUM,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .InnerJoin<chart>().On
                    .Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .LeftOuterJoin<chtcorrection>().On
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                .LeftOuterJoin<codingnote>().On
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Column(codingnote.Columns.CODINGNOTENUM)
                .LeftOuterJoin<completedchtdfcy>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(completedchtdfcy.Columns.DFCYNUM)
                .LeftOuterJoin<chartdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(chartdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<completeddocdfcy>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(completeddocdfcy.Columns.DFCYNUM)
                .LeftOuterJoin<docdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<chartxitemdata>().On
                    .Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).Or
                    .Column(codingnote.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .Where
                    .Column(mrusercharthold.Columns.USERNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
                .OrderAscendingBy
                    .Column(mrusercharthold.Columns.HOLDDATE)
            .EndQuery;

        /// <summary>
        /// Notifier query that also joins extdfcydata when either the live chart deficiency or the
        /// completed chart deficiency carries the DFCYNUM; takes the user ID and the chart ID.
        /// </summary>
        private static IQuery _getChartHoldsWithExternalDeficienciesForNotifierListQuery = Select
                .Columns(extdfcydata.Columns.DFCYOBJECTNAME,
                         chartxitemdata.Columns.ITEMNUM,
                         chartxitemdata.Columns.ITEMTYPENUM,
                         docdeficiency.Columns.DFCYNUM,
                         docdeficiency.Columns.ITEMNUM,
                         docdeficiency.Columns.PHYSASSIGNEDNUM,
                         docdeficiency.Columns.RESASSIGNEDNUM,
                         completeddocdfcy.Columns.DFCYNUM,
                         completeddocdfcy.Columns.ITEMNUM,
                         completeddocdfcy.Columns.ITEMTYPENUM,
                         completeddocdfcy.Columns.PHYSASSIGNEDNUM,
                         completeddocdfcy.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.DFCYNUM,
                         chartdeficiency.Columns.DFCYTYPE,
                         chartdeficiency.Columns.ITEMTYPENUM,
                         chartdeficiency.Columns.PHYSASSIGNEDNUM,
                         chartdeficiency.Columns.RESASSIGNEDNUM,
                         chartdeficiency.Columns.EXTDOCTYPENUM,
                         completedchtdfcy.Columns.DFCYNUM,
                         completedchtdfcy.Columns.DFCYTYPE,
                         completedchtdfcy.Columns.ITEMTYPENUM,
                         completedchtdfcy.Columns.PHYSASSIGNEDNUM,
                         completedchtdfcy.Columns.RESASSIGNEDNUM,
                         codingnote.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMNUM,
                         chtcorrection.Columns.ITEMTYPENUM,
                         lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         chart.Columns.CHTIDNUMBER,
                         chart.Columns.MPINUM,
                         chart.Columns.PTFIRSTNAME,
                         chart.Columns.PTLASTNAME,
                         chart.Columns.MEDRECNUMBER,
                         chart.Columns.ADMITDATE,
                         chart.Columns.DISCHARGEDATE,
                         chart.Columns.FACILITYNUM,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .InnerJoin<chart>().On
                    .Column(chart.Columns.CHTNUM).Equals.Column(mrusercharthold.Columns.CHTNUM)
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .LeftOuterJoin<chtcorrection>().On
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Column(chtcorrection.Columns.CHTCORRECTIONNUM)
                .LeftOuterJoin<codingnote>().On
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Column(codingnote.Columns.CODINGNOTENUM)
                .LeftOuterJoin<completedchtdfcy>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(completedchtdfcy.Columns.DFCYNUM)
                .LeftOuterJoin<chartdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(chartdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<completeddocdfcy>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(completeddocdfcy.Columns.DFCYNUM)
                .LeftOuterJoin<docdeficiency>().On
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Column(docdeficiency.Columns.DFCYNUM)
                .LeftOuterJoin<chartxitemdata>().On
                    .Column(docdeficiency.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM).Or
                    .Column(codingnote.Columns.ITEMNUM).Equals.Column(chartxitemdata.Columns.ITEMNUM)
                .LeftOuterJoin<extdfcydata>().On
                    .Column(chartdeficiency.Columns.DFCYNUM).Equals.Column(extdfcydata.Columns.DFCYNUM).Or
                    .Column(completedchtdfcy.Columns.DFCYNUM).Equals.Column(extdfcydata.Columns.DFCYNUM)
                .Where
                    .Column(mrusercharthold.Columns.USERNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
                .OrderAscendingBy
                    .Column(mrusercharthold.Columns.HOLDDATE)
           .EndQuery;

        /// <summary>
        /// Selects only HOLDTYPE and REASONTEXT for every hold on a chart, across all users and
        /// statuses, ordered by HOLDTYPE; the holds built from it carry no other database columns.
        /// </summary>
        private static IQuery _getAllChartHoldsForCodingAdminQuery = Select
                .Columns(mrusercharthold.Columns.HOLDTYPE,
                         mrusercharthold.Columns.REASONTEXT)
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
            .OrderAscendingBy
                .Column(mrusercharthold.Columns.HOLDTYPE)
            .EndQuery;

        /// <summary>
        /// Marks the pending holds of a deficiency as completed and stamps COMPLETEDDATE. The
        /// Pending condition leaves already completed rows, and their original date, untouched.
        /// Values are the date first, then the deficiency ID.
        /// </summary>
        private static IModifierQuery<mrusercharthold> _completeDeficiencyBasedHolds = Meldanix.Data.Update<mrusercharthold>.Set
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Completed)
                .Column(mrusercharthold.Columns.COMPLETEDDATE).Equals.Value
            .Where
                .Column(mrusercharthold.Columns.DFCYNUM).Equals.Value.And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Same completion update keyed on CODINGNOTENUM; takes the date and then the note ID.
        /// </summary>
        private static IModifierQuery<mrusercharthold> _completeAnalystReviewNoteBasedHolds = Meldanix.Data.Update<mrusercharthold>.Set
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Completed)
                .Column(mrusercharthold.Columns.COMPLETEDDATE).Equals.Value
            .Where
                .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Value.And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Same completion update keyed on CHTCORRECTIONNUM; takes the date and then the correction
        /// ID.
        /// </summary>
        private static IModifierQuery<mrusercharthold> _completeCorrectionTaskBasedHolds = Meldanix.Data.Update<mrusercharthold>.Set
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Completed)
                .Column(mrusercharthold.Columns.COMPLETEDDATE).Equals.Value
            .Where
                .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Value.And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Pending holds for one chart and deficiency with only the state and queue names joined
        /// in; there is no chart join, so a hold appears even when its chart row is missing.
        /// </summary>
        private static IQuery _getPendingHoldsForChartAndDeficiency = Select
                .Columns(lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .Where
                    .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.DFCYNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Pending holds for one chart and coding note, with state and queue names; takes the chart
        /// ID and then the note ID.
        /// </summary>
        private static IQuery _getPendingHoldsForChartAndAnalystReviewNote = Select
                .Columns(lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .Where
                    .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.CODINGNOTENUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Pending holds for one chart and correction, with state and queue names; takes the chart
        /// ID and then the correction ID.
        /// </summary>
        private static IQuery _getPendingHoldsForChartAndCorrectionTask = Select
                .Columns(lcstate.Columns.STATENAME,
                         codingqueue.Columns.CODINGQUEUENAME,
                         mrusercharthold.Columns.All)
                .From<mrusercharthold>()
                .LeftOuterJoin<codingqueue>().On
                    .Column(mrusercharthold.Columns.CODINGQUEUENUM).Equals.Column(codingqueue.Columns.CODINGQUEUENUM)
                .LeftOuterJoin<lcstate>().On
                    .Column(mrusercharthold.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .Where
                    .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.CHTCORRECTIONNUM).Equals.Value
                .And
                    .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Plain pending hold rows for a chart with no joins; takes only the chart ID.
        /// </summary>
        private static IQuery _getPendingHoldsForChart = Select
                .From<mrusercharthold>()
            .Where
                .Column(mrusercharthold.Columns.CHTNUM).Equals.Value
            .And
                .Column(mrusercharthold.Columns.STATUS).Equals.ConstantValue(ChartHoldStatus.Pending)
            .EndQuery;

        /// <summary>
        /// Returns true only when the delete affects exactly one row; an ID with no matching row
        /// returns false rather than throwing.
        /// </summary>
        internal bool DeleteHold(long holdID)
        {
            // Zero and negative IDs are rejected before any database work, so no operation is
            // opened for them.
            if (holdID <= 0)
            {
                throw new ArgumentException("hold ID must be greater than 0.");
            }

            return _deleteHoldQuery.Execute(this.NewDataOperation(), holdID) == 1;
        }

        /// <summary>
        /// No validation and no result: a user with no holds, or a non-positive ID, just deletes
        /// nothing.
        /// </summary>
        internal void DeleteHoldsForUser(long userID)
        {
            _deleteHoldsForUserQuery.Execute(this.NewDataOperation(), userID);
        }

        /// <summary>
        /// Pending is passed explicitly, cast to int, because this query compares STATUS with a
        /// placeholder rather than a constant.
        /// </summary>
        internal ChartHoldList GetPendingHoldsForDeleteOnDeleteCorrection(long correctionID)
        {
            return _getPendingHoldsForDeleteOnDeleteCorrectionQuery.ExecuteListAs<ChartHoldList>(
                this.NewDataOperation(),
                correctionID,
                (int)ChartHoldStatus.Pending);
        }

        /// <summary>
        /// Same pattern keyed on the deficiency: the ID, then Pending as an int.
        /// </summary>
        internal ChartHoldList GetPendingHoldsForDeleteOnDeleteDeficiency(long deficiencyID)
        {
            return _getPendingHoldsForDeleteOnDeleteDeficiencyQuery.ExecuteListAs<ChartHoldList>(
                this.NewDataOperation(),
                deficiencyID,
                (int)ChartHoldStatus.Pending);
        }

        /// <summary>
        /// No status value here; holds of any status on the deficiency are returned.
        /// </summary>
        internal ChartHoldList GetAllHoldsForDeleteOnDeleteDeficiency(long deficiencyID)
        {
            return _getAllHoldsForDeleteOnDeleteDeficiencyQuery.ExecuteListAs<ChartHoldList>(
                this.NewDataOperation(),
                deficiencyID);
        }

        /// <summary>
        /// Picks the query by the queue IDs. For example, queueID 12 and workflowQueueID 0 run the
        /// four-value query, which matches CODINGQUEUENUM 12 and STATENUM 0 exactly. If both are 0
        /// or less, only chart and queue type are matched, which returns holds in every queue for
        /// that chart.
        /// </summary>
        internal ChartHoldList GetHoldsForDeleteOnReassign(long chartID, long queueID, long workflowQueueID, ChartHoldQueueType holdQueueType)
        {
            if (queueID > 0 || workflowQueueID > 0)
            {
                return _getHoldsForDeleteOnReassignQuery.ExecuteListAs<ChartHoldList>(
                    this.NewDataOperation(),
                    chartID,
                    queueID,
                    workflowQueueID,
                    (int)holdQueueType);
            }
            else
            {
                return _getHoldsForDeleteOnReassignNoQueueIDsQuery.ExecuteListAs<ChartHoldList>(
                    this.NewDataOperation(),
                    chartID,
                    (int)holdQueueType);
            }
        }

        /// <summary>
        /// Each slice of IDs runs as its own query with a new data operation and the results are
        /// appended. The query has no ORDER BY, so the order follows the slices and then whatever
        /// order the database returns.
        /// </summary>
        internal ChartHoldList GetHolds(IEnumerable<long> holdIDs)
        {
            ChartHoldList results = new ChartHoldList();

            foreach (var slice in holdIDs.Slice().AsInClauseList())
            {
                results.AddRange(_getHoldsQuery.ExecuteListAs<ChartHoldList>(this.NewDataOperation(), slice));
            }

            return results;
        }

        internal ChartHoldList GetChartHoldsForAdmin(ChartHoldQueueType queueType)
        {
            // Only facilities authorized for the session's user are used, so an admin sees holds
            // on charts of those facilities alone.
            var facilityIds = EnumerableUtils.Convert<MedicalFacility, long>(MedicalFacility.GetAuthorizedFacilities(_session), f => f.ID);

            ChartHoldList results = new ChartHoldList();

            // Facility IDs are split into slices, and each slice fills the FACILITYNUM IN
            // placeholder in a separate run; HOLDDATE ordering therefore holds within each slice,
            // not across the combined list.
            foreach (var slice in facilityIds.Slice().AsInClauseList())
            {
                // Values follow the placeholders: queue type, then the facility slice.
                var holds = _getPendingHoldsForAdminQuery.ExecuteList(this.NewDataOperation(), queueType, slice);

                foreach (AggregateDataObject dto in holds)
                {
                    // Each joined row becomes a ChartHold through the session-aware factory, which
                    // reads the joined chart, queue, state and deficiency columns.
                    results.Add(ChartHold.FromAggregateDataObject(_session, dto));
                }
            }

            return results;
        }

        /// <summary>
        /// Mirrors GetChartHoldsForAdmin but uses the query that also carries external deficiency
        /// object names.
        /// </summary>
        internal ChartHoldList GetChartHoldsWithExternalDeficienciesForAdmin(ChartHoldQueueType queueType)
        {
            var facilityIds = EnumerableUtils.Convert<MedicalFacility, long>(MedicalFacility.GetAuthorizedFacilities(_session), f => f.ID);

            ChartHoldList results = new ChartHoldList();

            foreach (var slice in facilityIds.Slice().AsInClauseList())
            {
                // Same value order as the admin query: queue type, then the facility slice.
                var holds = _getPendingHoldsWithExternalDeficienciesForAdminQuery.ExecuteList(this.NewDataOperation(), queueType, slice);

                foreach (AggregateDataObject dto in holds)
                {
                    results.Add(ChartHold.FromAggregateDataObject(_session, dto));
                }
            }

            return results;
        }

        /// <summary>
        /// Scoped to the session's current user, not to a passed-in ID, and returns only pending
        /// holds of the given queue type.
        /// </summary>
        internal ChartHoldList GetChartHoldsForUser(ChartHoldQueueType queueType)
        {
            var holds = _getPendingHoldsForUserQuery.ExecuteList(this.NewDataOperation(), _session.User.ID, queueType);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObject(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Counts the current user's pending holds of the queue type and returns the value read
        /// from the count column.
        /// </summary>
        internal long GetChartHoldsForUserCount(ChartHoldQueueType queueType)
        {
            return _getPendingHoldsForUserCountQuery.Execute(this.NewDataOperation(), _session.User.ID, (int)queueType).GetSqlCount(mrusercharthold.Columns.USERCHTHOLDNUM).Value;
        }

        /// <summary>
        /// User-scoped list that also carries external deficiency object names; rows are converted
        /// one at a time, as in GetChartHoldsForUser.
        /// </summary>
        internal ChartHoldList GetChartHoldsWithExternalDeficienciesForUser(ChartHoldQueueType queueType)
        {
            var holds = _getPendingHoldsWithExternalDeficienciesForUserQuery.ExecuteList(this.NewDataOperation(), _session.User.ID, queueType);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObject(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Counts every hold the user has on the chart, including completed ones, since the query
        /// has no status filter.
        /// </summary>
        internal long GetChartHoldCountForUser(long userID, long chartID)
        {
            return _getChartHoldCountForUserQuery.Execute(this.NewDataOperation(), userID, chartID).GetSqlCount(mrusercharthold.Columns.USERCHTHOLDNUM).Value;
        }

        /// <summary>
        /// Same branching as GetHoldsForDeleteOnReassign. For example, userID 5, chartID 9, queueID
        /// 0 and workflowQueueID 3 use the five-value query and count only pending holds with
        /// CODINGQUEUENUM 0 and STATENUM 3; with both IDs at 0 or less, pending holds in every
        /// queue are counted.
        /// </summary>
        internal long GetPendingChartHoldCount(long userID, long chartID, long queueID, long workflowQueueID, ChartHoldQueueType holdQueueType)
        {
            long result = 0;

            if (queueID > 0 || workflowQueueID > 0)
            {
                result = _getPendingChartHoldCountForQueueQuery.Execute(this.NewDataOperation(), userID, chartID, queueID, workflowQueueID, (int)holdQueueType).GetSqlCount(mrusercharthold.Columns.USERCHTHOLDNUM).Value;
            }
            else
            {
                result = _getPendingChartHoldCountQuery.Execute(this.NewDataOperation(), userID, chartID, (int)holdQueueType).GetSqlCount(mrusercharthold.Columns.USERCHTHOLDNUM).Value;
            }

            return result;
        }

        /// <summary>
        /// Delegates with workflowQueueID fixed at 0 and queue type value 2. A positive queueID
        /// therefore counts holds with that queue and STATENUM 0; otherwise it counts holds across
        /// all queues.
        /// </summary>
        internal long GetChartHoldCountForCoding(long userID, long chartID, long queueID)
        {
            long result = 0;
            result = this.GetPendingChartHoldCount(userID, chartID, queueID, 0, (ChartHoldQueueType)2);
            return result;
        }

        /// <summary>
        /// Uses the factory variant for the completed deficiency tables, because this query returns
        /// both the live and the completed deficiency columns.
        /// </summary>
        internal ChartHoldList GetChartHoldsForNotifierList(long userID, long chartID)
        {
            var holds = _getChartHoldsForNotifierListQuery.ExecuteList(this.NewDataOperation(), userID, chartID);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObjectWithCompletedDeficiencyTables(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Same as GetChartHoldsForNotifierList, but the rows also carry DFCYOBJECTNAME from
        /// extdfcydata.
        /// </summary>
        internal ChartHoldList GetChartHoldsWithExternalDeficienciesForNotifierList(long userID, long chartID)
        {
            var holds = _getChartHoldsWithExternalDeficienciesForNotifierListQuery.ExecuteList(this.NewDataOperation(), userID, chartID);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObjectWithCompletedDeficiencyTables(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Copies the mapped rows into a new list; each hold carries only its hold type and reason
        /// text.
        /// </summary>
        internal ChartHoldList GetAllChartHoldsForCodingAdmin(long chartID)
        {
            ChartHoldList results = new ChartHoldList();

            results.AddRange(_getAllChartHoldsForCodingAdminQuery.ExecuteListAs<ChartHoldList>(this.NewDataOperation(), chartID));

            return results;
        }

        /// <summary>
        /// Stamps the completion with local DateTime.Now and returns the number of rows updated; 0
        /// means the deficiency had no pending holds.
        /// </summary>
        internal long CompleteDeficiencyBasedHolds(long deficiencyID)
        {
            return _completeDeficiencyBasedHolds.Execute(this.NewDataOperation(), DateTime.Now, deficiencyID);
        }

        /// <summary>
        /// Same completion as for deficiencies, matched on the coding note ID; returns the number
        /// of holds moved from Pending to Completed.
        /// </summary>
        internal long CompleteAnalystReviewNoteBasedHolds(long analystReviewNoteID)
        {
            return _completeAnalystReviewNoteBasedHolds.Execute(this.NewDataOperation(), DateTime.Now, analystReviewNoteID);
        }

        /// <summary>
        /// Completes the pending holds of a correction and returns how many were updated.
        /// </summary>
        internal long CompleteCorrectionTaskBasedHolds(long correctionID)
        {
            return _completeCorrectionTaskBasedHolds.Execute(this.NewDataOperation(), DateTime.Now, correctionID);
        }

        /// <summary>
        /// Builds holds with the queue-name factory, since these rows hold only the hold columns
        /// plus the state and queue names.
        /// </summary>
        internal ChartHoldList GetPendingChartHoldsForChartAndDeficiency(long chartID, long deficiencyID)
        {
            var holds = _getPendingHoldsForChartAndDeficiency.ExecuteList(this.NewDataOperation(), chartID, deficiencyID);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObjectForQueueName(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Same as the deficiency lookup but matched on the coding note ID.
        /// </summary>
        internal ChartHoldList GetPendingChartHoldsForChartAndAnalystReviewNote(long chartID, long analystReviewNoteID)
        {
            var holds = _getPendingHoldsForChartAndAnalystReviewNote.ExecuteList(this.NewDataOperation(), chartID, analystReviewNoteID);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObjectForQueueName(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Same as the deficiency lookup but matched on the correction ID.
        /// </summary>
        internal ChartHoldList GetPendingChartHoldsForChartAndCorrectionTask(long chartID, long correctionTaskID)
        {
            var holds = _getPendingHoldsForChartAndCorrectionTask.ExecuteList(this.NewDataOperation(), chartID, correctionTaskID);

            ChartHoldList results = new ChartHoldList();

            foreach (AggregateDataObject dto in holds)
            {
                results.Add(ChartHold.FromAggregateDataObjectForQueueName(_session, dto));
            }

            return results;
        }

        /// <summary>
        /// Maps the plain pending rows straight into a ChartHoldList with no joined names and no
        /// per-row factory call.
        /// </summary>
        internal ChartHoldList GetPendingChartHoldsForChart(long chartID)
        {
            return _getPendingHoldsForChart.ExecuteListAs<ChartHoldList>(this.NewDataOperation(), chartID);
        }
    }
}
