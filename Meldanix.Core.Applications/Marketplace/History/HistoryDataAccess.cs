/*
 * Holds two prebuilt history queries and runs them against the data source named at construction.
 * Both read event log rows and left-outer-join the item history rows that share the event's
 * transaction number, entity type and item id. Each adds a display name: the case title for type
 * 27000 events, or the prospect name, reached through the bid, for type 27001 events. The case
 * query takes a single item id and the bid query takes a list of ids. Both sort by event date,
 * newest first.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Applications.Marketplace.History
{
    internal class HistoryDataAccess : DataAccessBase
    {
        #region Queries
        /// <summary>
        /// Because of the left outer join, an event that changed no field still returns one row,
        /// without item history values. An event that changed several fields returns one row per
        /// field.
        /// </summary>
        static readonly IQuery caseLogQuery =
            Select
                .Columns(
                    entityeventlog.Columns.ETDESCRIPTION,
                    entityeventlog.Columns.ETEVENTDATE,
                    entityeventlog.Columns.ETEVENTTYPE,
                    entityeventlog.Columns.USERNAME,
                    entityitemhistory.Columns.ETENDVALUE,
                    entityitemhistory.Columns.ETFIELDNAME,
                    entityitemhistory.Columns.ETSTARTVALUE,
                    mkplcase.Columns.CASETITLE)
                .From<entityeventlog>()
                .LeftOuterJoin<entityitemhistory>().On
                    .Column(entityeventlog.Columns.ETEVENTNUM).Equals.Column(entityitemhistory.Columns.ETTRANSACTIONNUM).And
                    .Column(entityeventlog.Columns.ENTITYTYPENUM).Equals.Column(entityitemhistory.Columns.ENTITYTYPENUM).And
                    .Column(entityeventlog.Columns.ETITEMID).Equals.Column(entityitemhistory.Columns.ETITEMID)
                .InnerJoin<mkplcase>().On
                    .Column(entityeventlog.Columns.ETITEMID).Equals.Column(mkplcase.Columns.MKPLCASENUM)
                .Where
                    .Column(entityeventlog.Columns.ENTITYTYPENUM).Equals.ConstantValue(27000L)
                    .And
                    .Column(entityeventlog.Columns.ETITEMID).Equals.Value
                .OrderDescendingBy
                    .Column(entityeventlog.Columns.ETEVENTDATE)
                .EndQuery;


        /// <summary>
        /// The inner joins to the bid and prospect tables drop any event whose bid row or prospect
        /// row is absent.
        /// </summary>
        static readonly IQuery multiBidLogQuery =
            Select
                .Columns(
                    entityeventlog.Columns.ETDESCRIPTION,
                    entityeventlog.Columns.ETEVENTDATE,
                    entityeventlog.Columns.ETEVENTTYPE,
                    entityeventlog.Columns.USERNAME,
                    entityitemhistory.Columns.ETENDVALUE,
                    entityitemhistory.Columns.ETFIELDNAME,
                    entityitemhistory.Columns.ETSTARTVALUE,
                    mkplprospect.Columns.MKPLPROSPECTNAME)
                .From<entityeventlog>()
                .LeftOuterJoin<entityitemhistory>().On
                    .Column(entityeventlog.Columns.ETEVENTNUM).Equals.Column(entityitemhistory.Columns.ETTRANSACTIONNUM).And
                    .Column(entityeventlog.Columns.ENTITYTYPENUM).Equals.Column(entityitemhistory.Columns.ENTITYTYPENUM).And
                    .Column(entityeventlog.Columns.ETITEMID).Equals.Column(entityitemhistory.Columns.ETITEMID)
                .InnerJoin<mkplbid>().On
                    .Column(entityeventlog.Columns.ETITEMID).Equals.Column(mkplbid.Columns.MKPLBIDNUM)
                .InnerJoin<mkplprospect>().On
                    .Column(mkplbid.Columns.MKPLPROSPECTNUM).Equals.Column(mkplprospect.Columns.MKPLPROSPECTNUM)
                .Where
                    .Column(entityeventlog.Columns.ENTITYTYPENUM).Equals.ConstantValue(27001L)
                    .And
                    .Column(entityeventlog.Columns.ETITEMID).In.Values
                .OrderDescendingBy
                    .Column(entityeventlog.Columns.ETEVENTDATE)
                .EndQuery;
        #endregion

        /// <summary>
        /// EntityID fills the single Value placeholder in the item id filter.
        /// </summary>
        internal IEnumerable<AggregateDataObject> GetCaseHistory(long EntityID)
        {
            return caseLogQuery.ExecuteList(NewDataOperation(), EntityID);
        }

        internal IEnumerable<AggregateDataObject> GetBidHistories(IEnumerable<long> EntityIDs)
        {
            // The ids are wrapped in an InClauseList, which fills the In.Values placeholder of the
            // bid query.
            InClauseList values = new InClauseList(EntityIDs);
            return multiBidLogQuery.ExecuteList(NewDataOperation(), values);
        }

        internal HistoryDataAccess(string datasourceName) : base(datasourceName) {}
    }
}
