/*
 * Runs workflow queue queries for charts. The constructor asks the strategy's
 * WorkflowTablesQueryWrapper for SQL once, renders it to a plain string and keeps that string.
 * Execute runs the string through a ChartDataAccess data operation and hands the open reader to
 * WrappedChartResults inside a ChartWorkItemResults, which then own it. ExecuteCount rewrites the
 * same string into a distinct count. Display and sort items cannot be added here, while the Clear
 * methods and GenerateSQL go straight to the wrapper.
 */
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.WorkItemQuery;
using Guard = Meldanix.Common.Guard;

#endregion

namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    public class ChartWorkItemQuery : Meldanix.Workflow.Core.WorkItemQuery.Query.IWorkItemQueryImpl
    {
        /// <summary>
        /// Taken from the strategy in the constructor; DisplayItems, the Clear methods and
        /// GenerateSQL all act on this object.
        /// </summary>
        private readonly WorkflowTablesQueryWrapper _workflowTablesQueryWrapper;
        private readonly Session _session;
        private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
        /// <summary>
        /// SQL text fixed in the constructor. Execute and ExecuteCount read only this string, so
        /// wrapper changes made later through the Clear methods do not reach them.
        /// </summary>
        private string _sql;
        public ChartWorkItemQuery(ISession session, IQueueQueryStrategyInternal strategy) : this(session, strategy, null)
        { }

        /// <summary>
        /// A null session or strategy fails the guards before any SQL is built; a session that is
        /// not a Session throws InvalidCastException.
        /// </summary>
        public ChartWorkItemQuery(ISession session, IQueueQueryStrategyInternal strategy, object sourceQuery)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));
            _session = (Session) session;
            _queueQueryStrategy = strategy;
            _workflowTablesQueryWrapper = _queueQueryStrategy.WorkflowTablesQueryWrapper;
            _sql = generateSQL();
        }

        public WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper
        {
            get { throw new NotImplementedException(); }
        }

        #region IWorkItemQueryImpl 

        public List<QueryDisplayItem> DisplayItems
        {
            get
            {
                return _workflowTablesQueryWrapper.DisplayItems;
            }
        }

        /// <summary>
        /// Fixed answer; the setter discards the value, as do the setters of
        /// EnforceUserGroupSecurity, ForceDistinctResults, AllowSort and AllowDefaultSort.
        /// </summary>
        public bool RespectSecurityKeywords
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool EnforceUserGroupSecurity
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool ForceDistinctResults 
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool AllowSort
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool AllowDefaultSort
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool IsPartOfCompoundQuery { get; set; }

        /// <summary>
        /// Auto-feed is respected exactly when the strategy does not retrieve assignments:
        /// RetrieveAssignments true gives false, and false gives true.
        /// </summary>
        public bool RespectAutoFeed
        {
            get
            {
                return !Strategy.Settings.RetrieveAssignments;
            }
        }

        public IQueueQueryStrategy Strategy
        {
            get { return _queueQueryStrategy; }
        }

        public bool AddToHistory
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool SupportsGenerateQueryMethod
        {
            get { return false; }
        }

        /// <summary>
        /// Each Add method here refuses the request by returning false, and the two Add methods
        /// that return nothing do nothing; the wrapper and the stored SQL stay unchanged.
        /// </summary>
        public bool AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            return false;
        }

        public bool AddDisplayItem(QueryDisplayItem item)
        {
            return false;
        }

        public bool AddDisplayKeywordType(KeywordType keyType)
        {
            return false;
        }

        public bool AddDisplayKeywordType(string name)
        {
            return false;
        }

        public bool AddDisplayKeywordType(long id)
        {
            return false;
        }

        public bool AddSortAttribute(DisplayItemAttribute attribute)
        {
            return false;
        }

        public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
        {
            return false;
        }

        public bool AddSortKeywordType(KeywordType keyType)
        {
            return false;
        }

        public bool AddSortKeywordType(KeywordType keyType, DisplayItemOrder order)
        {
            return false;
        }

        public bool AddSortKeywordType(string name, DisplayItemOrder order)
        {
            return false;
        }

        public bool AddSortKeywordType(string name)
        {
            return false;
        }

        public bool AddSortKeywordType(long id, DisplayItemOrder order)
        {
            return false;
        }

        public bool AddSortKeywordType(long id)
        {
            return false;
        }

        public void AddUniqueWorkItemID(long workItemID, long workItemClassID)
        {
        }

        public void AddWorkItemTypeID(long workItemTypeID)
        {
        }

        public void ClearDisplay()
        {
            _workflowTablesQueryWrapper.ClearDisplay();
        }

        public void ClearSort()
        {
            _workflowTablesQueryWrapper.ClearSort();
        }

        public void ClearSortAndDisplay()
        {
            _workflowTablesQueryWrapper.ClearSortAndDisplay();
        }

        #endregion 

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the clone shares the session, strategy, wrapper and SQL string with this
        /// query, so a Clear call on either changes the wrapper both use.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone() as ChartWorkItemQuery;
        }

        #endregion

        #region IQuery Members
        #region IWorkItemQuery

        /// <summary>
        /// Uses an empty parameter list with parameterization suppressed, matching the way
        /// generateSQL rendered the text.
        /// </summary>
        public IWorkItemResultsImpl Execute()
        {
            CompiledOperation operation = new CompiledOperation(_sql, new List<ParameterInfo>());
            operation.SuppressParameterization = true;
            return Execute(operation);
        }

        /// <summary>
        /// The reader is not closed here. It passes to WrappedChartResults, and disposing the
        /// returned ChartWorkItemResults disposes it. Setting Query lets the wrapped results take
        /// their queue from the strategy when it names exactly one queue.
        /// </summary>
        public IWorkItemResultsImpl Execute(CompiledOperation cop)
        {
            Guard.VerifyArgumentNotNull(cop, nameof(cop));
            ChartDataAccess cda = new ChartDataAccess(_session);
            DataOperation op = cda.NewDataOperation();
            IDataReader dr = op.ExecuteReader(cop);
            WrappedChartResults results = new WrappedChartResults(_session, dr, DisplayItems);
            results.Query = this;
            ChartWorkItemResults final = new ChartWorkItemResults(_session, results);
            return final;
        }

        /// <summary>
        /// Runs the count rewrite of the stored SQL and reads the first column of the first row; an
        /// empty result leaves the count at 0. The using block closes the reader before returning.
        /// </summary>
        public long ExecuteCount()
        {
            CompiledOperation operation = new CompiledOperation(getCountSQL(), new List<ParameterInfo>());
            ChartDataAccess cda = new ChartDataAccess(_session);
            DataOperation op = cda.NewDataOperation();

            long count = 0;
            using (IDataReader dr = op.ExecuteReader(
                new CompiledOperation(getCountSQL(), new List<ParameterInfo>())))
            {
                if (dr.Read())
                {
                    count = Convert.ToInt64(dr.GetValue(0));
                }
            }
            return count;
        }

        public List<ParameterInfo> GenerateQuery(System.Text.StringBuilder querybuilder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Asks the wrapper for a fresh compiled operation on each call instead of using the stored
        /// string.
        /// </summary>
        public CompiledOperation GenerateSQL(bool count)
        {
            return _workflowTablesQueryWrapper.GenerateSQL(count);
        }

        private string generateSQL()
        {
            // Switched off on the strategy's shared settings before generation, and left off
            // afterwards for anything else that reads the same strategy.
            _queueQueryStrategy.Settings.AddInstitution = false;
            CompiledOperation cop = _workflowTablesQueryWrapper.GenerateSQL(false);
            cop.SuppressParameterization = true;
            // Renders the compiled operation to one SQL string with the properties of the
            // session's data source; Execute later runs this text without parameters.
            string sql = cop.GetDebugString(OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName));
            // The contentnum ordering is appended only when the strategy asks for a default sort
            // and not for an explicit one; with AddSort true or AddDefaultSort false nothing is
            // added here.
            if (!_queueQueryStrategy.Settings.AddSort && _queueQueryStrategy.Settings.AddDefaultSort)
            {
                sql += " ORDER BY itlc.contentnum";
            }

            EnforceUserGroupSecurity = false;
            AllowDefaultSort = false;
            return sql;
        }

        private string getCountSQL()
        {
            string sql = this._sql;

            // Everything from the first " ORDER BY" on is dropped, keeping its leading space,
            // because ordering does not change a count.
            int orderByIndex = sql.IndexOf(" ORDER BY");

            if (orderByIndex != -1)
            {
                sql = sql.Substring(0, orderByIndex + 1);
            }

            // These two replacements strip the ODBC outer-join escape braces, {oj ... }, and keep
            // the join text inside them.
            sql = sql.Replace("{oj ", "");
            sql = sql.Replace(" } ", " ");

            // Example: "SELECT a, b FROM {oj t1 LEFT OUTER JOIN t2 ON x } WHERE y ORDER BY
            // itlc.contentnum" becomes "SELECT count(distinct itlc.contentnum) FROM t1 LEFT OUTER
            // JOIN t2 ON x WHERE y ". With no " FROM" in the text, Substring(-1) throws
            // ArgumentOutOfRangeException.
            int fromIndex = sql.IndexOf(" FROM");

            return "SELECT count(distinct itlc.contentnum)" + sql.Substring(fromIndex);
        }


        #endregion
        #endregion
    }
}
