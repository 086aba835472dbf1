using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// The ChartCodingHistoryDataAccess class provides methods for querying and persisting ChartCodingHistory objects in the database
    /// </summary>
    internal class ChartCodingHistoryDataAccess : DataAccessBase
    {
        #region Private Fields

        /// <summary>
        /// Set only by the session constructor; otherwise stays null.
        /// </summary>
        private Session _session;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes the ChartCodingHistoryDataAccess with the data source name
        /// </summary>
        public ChartCodingHistoryDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Initializes the ChartCodingHistoryDataAccess with a session
        /// </summary>
        public ChartCodingHistoryDataAccess(Session session) : base(session.DataSourceName) { _session = session; }

        #endregion Public Constructors

        #region Protected Properties

        /// <summary>
        /// Null when constructed from a data source name.
        /// </summary>
        protected Session Session
        { get { return _session; } }

        #endregion Protected Properties

        #region Internal Methods

        /// <summary>
        /// Retrieves the coding history information for a chart
        /// </summary>
        /// <param name="chartID">The chart identifier</param>
        /// <returns>The collection of coding history entries</returns>
        internal ChartCodeHistoryList GetChartCodingHistory(long chartID)
        {
            WhereClause where = new WhereClause();
            where.Add(chartcodehist.Columns.CHTNUM, chartID);
            OrderClause order = new OrderClause();
            // Ascending entry date gives entries in the order the chart entered queues.
            order.Add(chartcodehist.Columns.ENTRYDATE, OrderType.Ascending);
            ChartCodeHistoryList list = NewDataOperation()
                .SelectList<ChartCodeHistoryList>(where, order);
            return list;
        }

        /// <summary>
        /// Retrieves the coding history information for a chart IID and queue ID
        /// </summary>
        /// <param name="chartID">The chart ID</param>
        /// <param name="queueID">The queue ID</param>
        /// <param name="userID">ID of the user</param>
        /// <param name="entryDate">Data time which the chart entered the queue</param>
        /// <returns></returns>
        internal ChartCodeHistory GetChartCodingHistory(long chartID, long queueID, long userID, DateTime entryDate)
        {
            WhereClause where = new WhereClause();
            where.Add(chartcodehist.Columns.CHTNUM, chartID);
            where.Add(chartcodehist.Columns.CODINGQUEUENUM, queueID);
            where.Add(chartcodehist.Columns.USERNUM, userID);
            where.Add(chartcodehist.Columns.ENTRYDATE, entryDate);
            // Matching on the exact entry date means a DateTime with different precision than the
            // stored value finds no row.
            ChartCodeHistory list = NewDataOperation()
                .Select<ChartCodeHistory>(where);
            return list;
        }

        /// <summary>
        /// Retrieves the coding history information for a chart IID and queue ID
        /// </summary>
        /// <param name="chartID">The chart ID</param>
        /// <param name="queueID">The queue ID</param>
        /// <param name="userID">ID of the user</param>
        /// <param name="entryDate">Data time which the chart entered the queue</param>
        /// <param name="finishDate">Date time which the chart exited the queue</param>
        /// <returns></returns>
        internal ChartCodeHistory GetChartCodingHistory(long chartID, long queueID, long userID, DateTime entryDate, DateTime finishDate)
        {
            WhereClause where = new WhereClause();
            where.Add(chartcodehist.Columns.CHTNUM, chartID);
            where.Add(chartcodehist.Columns.CODINGQUEUENUM, queueID);
            where.Add(chartcodehist.Columns.USERNUM, userID);
            where.Add(chartcodehist.Columns.ENTRYDATE, entryDate);
            where.Add(chartcodehist.Columns.FINISHDATE, finishDate);
            // The finish date is part of the match, so an entry whose finish date has since been
            // changed by Complete is no longer found with the old value.
            ChartCodeHistory list = NewDataOperation()
                .Select<ChartCodeHistory>(where);
            return list;
        }

        /// <summary>
        /// Built once and shared by all instances; each Value placeholder is filled positionally at
        /// execution.
        /// </summary>
        private static IQuery _getChartCodeHistForWorkflowBasedCoding =
            Select.From<chartcodehist>()
            .Where.Column(chartcodehist.Columns.CHTNUM).Equals.Value
            .And.Column(chartcodehist.Columns.CODINGQUEUENUM).Equals.Value
            .And.Column(chartcodehist.Columns.USERNUM).Equals.Value
            .And.Column(chartcodehist.Columns.ENTRYDATE).Equals.Value
            .And.Column(chartcodehist.Columns.FINISHDATE).Equals.Value
            .And.Column(chartcodehist.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Retrieves the coding history information for a chart IID and queue ID
        /// </summary>
        /// <param name="chartID">The chart ID</param>
        /// <param name="userID">ID of the user</param>
        /// <param name="entryDate">Data time which the chart entered the queue</param>
        /// <param name="finishDate">Date time which the chart exited the queue</param>
        /// <returns></returns>
        internal ChartCodeHistory GetChartCodingHistoryForWorkflowQueue(long chartID, long userID, DateTime entryDate, DateTime finishDate, long workflowQueueID)
        {
            // Arguments bind to the query placeholders in order: chart, queue, user, entry date,
            // finish date, state. The queue is always 100 here, and workflowQueueID is matched
            // against STATENUM, not CODINGQUEUENUM.
            return _getChartCodeHistForWorkflowBasedCoding.ExecuteAs<ChartCodeHistory>
                (NewDataOperation(),
                chartID,
                100,
                userID,
                entryDate,
                finishDate,
                workflowQueueID);
        }

        /// <summary>
        /// Deletes the <see cref="ChartCodeHistory"/> from the database.
        /// </summary>
        /// <param name="history">The chart coding history to delete</param>
        internal void Delete(ChartCodeHistory history)
        {
            NewDataOperation() 
                .Delete<ChartCodeHistory>(history);
        }

        /// <summary>
        /// Insert the chart coding history into the database
        /// </summary>
        /// <param name="history">The <see cref="ChartCodeHistory"/> to insert</param>
        internal void Insert(ChartCodeHistory history)
        {
            NewDataOperation() 
                .Insert<ChartCodeHistory>(history);
        }

        /// <summary>
        /// Completes the coding history for a chart, queue, and user
        /// </summary>
        /// <param name="history">The <see cref="ChartCodeHistory"/> to complete</param>
        internal void Complete(ChartCodeHistory history)
        {
            // Every key column, including the lifecycle, must equal the stored row, so a history
            // object whose fields differ from the database updates no row.
            WhereClause where = new WhereClause();
            where.Add(chartcodehist.Columns.CHTNUM, history.ChartID);
            where.Add(chartcodehist.Columns.CODINGFLOWNUM, history.LifecycleID);
            where.Add(chartcodehist.Columns.CODINGQUEUENUM, history.QueueID);
            where.Add(chartcodehist.Columns.USERNUM, history.UserID);
            where.Add(chartcodehist.Columns.ENTRYDATE, history.EntryDate);
            where.Add(chartcodehist.Columns.FINISHDATE, history.FinishDate);
            // The match values are captured into the where clause before FinishDate is
            // overwritten, so the update targets the row by its old finish date; moving this line
            // above the where clause would match on the new time and update nothing.
            history.FinishDate = DateTime.Now;
            NewDataOperation()
                .Update<ChartCodeHistory>(history, where);
        }

        #endregion Internal Methods

        #region Protected Methods

        protected internal override void OnSessionAttach(
            ISessionState obj)
        {
            // Only a data access built with a session passes it on; one built from a data source
            // name leaves the session state untouched.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        #endregion
    }
}
