using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using System;

    /// <summary>
    /// This class contains the data access for DeficiencyTransactionLog
    /// </summary>
    internal class DeficiencyTransactionLogDataAccessLegacy : DataAccessBase
    {
        /// <summary>
        /// Deficiency Transaction Log Access constructor.
        /// </summary>
        /// <param name="session">session</param>
        public DeficiencyTransactionLogDataAccessLegacy(Session session)
            : base(session.DataSourceName)
        {
            // Always set, so OnSessionAttach always attaches here unless null was given, and null
            // throws in the base call first.
            this.Session = session;
        }

        #region Public Properties

        /// <summary>
        /// This gets/sets the SessionObject. We implement this method so we can
        /// create the datacontext with this sessions state.
        /// </summary>
        /// <value>The Session.</value>
        protected Session Session { get; private set; }

        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// This deletes the deficiency transaction log
        /// </summary>
        /// <param name="log">transaction log</param>
        internal void Delete(DeficiencyTransactionLog log)
        {
            // Deletes by the log object's own key.
            NewDataOperation().Delete<DeficiencyTransactionLog>(log);
        }

        /// <summary>
        /// This inserts the deficiency transaction log
        /// </summary>
        /// <param name="log">deficiency transaction log</param>
        internal void Insert(DeficiencyTransactionLog log)
        {
            this.NewDataOperation().Insert<DeficiencyTransactionLog>(log);
        }

        /// <summary>
        /// This saves the deficiency transaction log
        /// </summary>
        /// <param name="log">deficiency transaction log</param>
        internal void Save(DeficiencyTransactionLog log)
        {
            // Uses the base class Save, which chooses between insert and update.
            Save<DeficiencyTransactionLog>(log);
        }

        /// <summary>
        /// This updates the deficiency transaction log
        /// </summary>
        /// <param name="log">deficiency transaction log</param>
        internal void Update(DeficiencyTransactionLog log)
        {
            this.NewDataOperation().Update<DeficiencyTransactionLog>(log);
        }

        /// <summary>
        ///  This gets a the deficiency transaction log list for a particular chart
        /// </summary>
        /// <param name="chartID">chart id</param>
        /// <returns>DeficiencyTransactionLogList</returns>
        internal DeficiencyTransactionLogList GetChartTransactionLog(long chartID)
        {
            // Only logs whose action is greater than zero are returned.
            int deletedTransactions = 0;

            /******************************************************
             *  Example Selecting From Static And "AS"ing To Object
             * ****************************************************/
            return _getLogByChartID.ExecuteListAs<DeficiencyTransactionLogList>(
                this.NewDataOperation(),
                chartID,
                deletedTransactions);
        }

        #endregion Internal Methods

        #region Protected Methods
        
        /// <summary>
        /// Log attachment.
        /// </summary>
        /// <param name="obj">a <see cref="DataOperation" />.</param>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Attaches the session to every new data operation.
            if (this.Session != null)
            {
                obj.SessionObject = this.Session;
            }
        }

        #endregion Protected Methods

        #region Static Query

        /// <summary>
        /// Static Query For Selecting Deficiency Transaction Log Records By ChartID
        /// </summary>
        private static IQuery _getLogByChartID =
            Select.From<
            dfcytxlog>().Where.Column(dfcytxlog.Columns.CHTNUM).Equals.Value.And.Column(dfcytxlog.Columns.ACTION).
                GreaterThan.Value.OrderDescendingBy.Column(dfcytxlog.Columns.LOGDATE).EndQuery;

        #endregion
    }
}
