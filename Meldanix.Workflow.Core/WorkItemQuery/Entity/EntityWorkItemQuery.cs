/*
 * Runs work-item queries against entity-backed work item classes and returns their results. When
 * the queue strategy is not a combined view and a core query state can be created for the class,
 * SQL comes from that core query. Otherwise it comes from the strategy's workflow tables wrapper,
 * which is built lazily and cached, and merged with the entity name column when that column is
 * transient. Display and sort changes go to the same wrapper. Execution opens a data reader and
 * wraps it, choosing the wrapper type by whether the strategy retrieves assignments.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
    internal class EntityWorkItemQuery : Meldanix.Workflow.Core.WorkItemQuery.Query.IWorkItemQueryImpl
    {
        readonly Meldanix.ISession _session;
        /// <summary>
        /// Stays null when the strategy uses a combined view or no core query state can be created
        /// for the class; GenerateSQL and SupportsGenerateQueryMethod branch on this.
        /// </summary>
        readonly Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery.EntityCoreQueryState _entityCoreQueryState;
        /// <summary>
        /// Both compiled operations are produced by the wrapper at most once, on first use, so
        /// display and sort changes made after that do not reach the cached SQL.
        /// </summary>
        readonly Lazy<CompiledOperation> _cop;
        readonly Lazy<CompiledOperation> _copForCount;
        /// <summary>
        /// Null or empty when the class's name field is not transient, in which case GenerateSQL
        /// uses _cop unchanged.
        /// </summary>
        readonly Lazy<string> _transientNameSql;

        /// <summary>
        /// Delegates with no source query; the guards here only mark the arguments as deliberately
        /// unchecked, since the chained constructor validates them.
        /// </summary>
        public EntityWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics)
            : this(session, characteristics, null)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(characteristics);
        }

        public EntityWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy strategy, EntityWorkItemQuery sourceQuery)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(strategy, "strategy");
            Guard.DoNotVerify(sourceQuery);

            this._session = session;
            this.Strategy = strategy;
            // The strategy must also implement IQueueQueryStrategyInternal, or this cast throws
            // InvalidCastException.
            this.WorkflowTablesQueryWrapper = ((IQueueQueryStrategyInternal)strategy).WorkflowTablesQueryWrapper;

            // The out field is set only by this call, so it is null whenever the combined-view
            // check short-circuits it.
            if (!strategy.Settings.CombinedView && CoreQuery.EntityCoreQueryFactory.TryCreateQueryState(session, Strategy.ClassID, out _entityCoreQueryState))
            {
                // Hands the new state to the wrapper so that later display and sort calls made
                // through the wrapper can act on it.
                WorkflowTablesQueryWrapper.InitializeQueryState(_entityCoreQueryState);
            }

            EnforceUserGroupSecurity = false; // entity handles this now

            // Don't insert default sort order, legacy code with odbc does, newer entity code
            // does not need. Keeping it for legacy odbc system, but set it to false to ignore
            // the collection of sort attributes given
            AllowDefaultSort = false;

            _cop = new Lazy<CompiledOperation>(() => WorkflowTablesQueryWrapper.GenerateSQL(false));
            _copForCount = new Lazy<CompiledOperation>(() => WorkflowTablesQueryWrapper.GenerateSQL(true));

            _transientNameSql = new Lazy<string>(GetTransientNameSql);
        }

        public object Clone()
        {
            // A shallow copy, so the clone shares this instance's wrapper, core query state and
            // lazy operations.
            return MemberwiseClone() as EntityWorkItemQuery;
        }

        public bool AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            return WorkflowTablesQueryWrapper.AddDisplayAttribute(attribute);
        }

        public bool AddDisplayItem(QueryDisplayItem item)
        {
            Guard.DoNotVerify(item);
            return WorkflowTablesQueryWrapper.AddDisplayItem(item);
        }

        public bool AddDisplayKeywordType(Meldanix.Common.Core.Keywords.KeywordType keyType)
        {
            Guard.DoNotVerify(keyType);
            // Keyword-type display and sort requests in this class are accepted but ignored, and
            // always report false.
            return false;
        }

        public bool AddDisplayKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return false;
        }

        public bool AddDisplayKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return false;
        }

        public bool AddSortAttribute(DisplayItemAttribute attribute)
        {
            return WorkflowTablesQueryWrapper.AddSortAttribute(attribute);
        }

        public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
        {
            return WorkflowTablesQueryWrapper.AddSortAttribute(attribute, order);
        }

        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keyType)
        {
            Guard.DoNotVerify(keyType);
            return false;
        }

        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keyType, DisplayItemOrder order)
        {
            Guard.DoNotVerify(keyType);
            return false;
        }

        public bool AddSortKeywordType(string name, DisplayItemOrder order)
        {
            Guard.DoNotVerify(name);
            return false;
        }

        public bool AddSortKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return false;
        }

        public bool AddSortKeywordType(long id, DisplayItemOrder order)
        {
            Guard.DoNotVerify(id);
            return false;
        }

        public bool AddSortKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return false;
        }

        public void ClearDisplay()
        {
            WorkflowTablesQueryWrapper.ClearDisplay();
        }

        public void ClearSort()
        {
            WorkflowTablesQueryWrapper.ClearSort();
        }

        public void ClearSortAndDisplay()
        {
            WorkflowTablesQueryWrapper.ClearSortAndDisplay();
        }

        public List<QueryDisplayItem> DisplayItems
        {
            get { return WorkflowTablesQueryWrapper.DisplayItems; }
        }

        /// <summary>
        /// Fixed at false; assignments through the setter are discarded.
        /// </summary>
        public bool RespectSecurityKeywords
        {
            get { return false; }
            set { }
        }

        public bool RespectAutoFeed
        {
            get { return false; }
        }

        public bool EnforceUserGroupSecurity
        {
            get { return true; }
            set { }
        }

        public bool ForceDistinctResults
        {
            get { return false; }
            set { }
        }

        public bool AllowSort { get; set; }
        public bool AllowDefaultSort { get; set; }
        public WorkflowTablesQuery.WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper { get; }
        public IQueueQueryStrategy Strategy { get; }

        public bool AddToHistory
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public bool SupportsGenerateQueryMethod
        {
            get
            {
                // True only when the constructor created a core query state; GenerateQuery needs
                // that state.
                return _entityCoreQueryState != null;
            }
        }

        public bool IsPartOfCompoundQuery { get; set; }

        internal EntityResults InternalExecute()
        {
            // Goes through GenerateSQL, so the core query, the transient-name SQL or the cached
            // wrapper SQL is chosen here.
            CompiledOperation cop = GenerateSQL(false);
            return InternalExecute(cop);
        }

        private EntityResults InternalExecute(CompiledOperation cop)
        {
            Guard.DoNotVerify(cop);
            // Each execution builds a new data operation on the session's data source and opens
            // its reader on it; the reader is then handed to EntityResults together with the
            // current display items.
            DataOperation dop = new EntityDataAccess(_session.DataSourceName).NewDataOperation();

            System.Data.IDataReader dread = CreateDataReader(dop, cop);

            return new EntityResults(_session, (IQueueQueryStrategyInternal)Strategy, dread, DisplayItems);
        }

        System.Data.IDataReader CreateDataReader(DataOperation dop, CompiledOperation cop)
        {
            Guard.DoNotVerify(dop);
            Guard.DoNotVerify(cop);

            return dop.ExecuteReader(cop);
        }

        public void AddWorkItemTypeID(long contenttypeid)
        {
            Guard.DoNotVerify(contenttypeid);
        }

        public void AddUniqueWorkItemID(long id, long contentclassnum)
        {
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(contentclassnum);
        }

        public Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl Execute()
        {
            EntityResults entityResults = InternalExecute();
            return WrapResults(entityResults);
        }

        public Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl Execute(CompiledOperation cop)
        {
            Guard.DoNotVerify(cop);
            EntityResults entityResults = InternalExecute(cop);
            return WrapResults(entityResults);
        }

        protected Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl WrapResults(EntityResults entityResultsIn)
        {
            Guard.DoNotVerify(entityResultsIn);

            WrappedEntityResultsBase wrappedResults = null;

            // Strategies that retrieve assignments get the load-balanced wrapper; all others get
            // the plain wrapper.
            if (Strategy.Settings.RetrieveAssignments)
            {
                wrappedResults = new WrappedLoadBalancedEntityResults(_session, entityResultsIn, DisplayItems);
            }
            else
            {
                wrappedResults = new WrappedEntityResults(_session, entityResultsIn, DisplayItems);
            }

            // Lets the wrapper reach this query again while it enumerates its results.
            wrappedResults.Query = this;

            return new EntityWorkItemResults(_session, wrappedResults);
        }

        public long ExecuteCount()
        {
            DataAccessBase dao = new EntityDataAccess(_session.DataSourceName);
            // Always counts with the cached wrapper count operation, even when a core query state
            // exists.
            return dao.GetCount(_copForCount.Value);
        }

        public List<ParameterInfo> GenerateQuery(StringBuilder queryBuilder)
        {
            Guard.DoNotVerify(queryBuilder);
            // Built from _entityCoreQueryState as it stands, without checking
            // SupportsGenerateQueryMethod.
            Meldanix.Core.QueryBase query = new Meldanix.Core.EntityCoreQuery((Meldanix.Core.Session)_session, _entityCoreQueryState);

            return query.GenerateQuery(queryBuilder);
        }

        public CompiledOperation GenerateSQL(bool count)
        {
            CompiledOperation cop = null;

            if (_entityCoreQueryState == null)
            {
                if (count)
                {
                    // Counting skips the transient-name merge and uses the cached wrapper count
                    // SQL.
                    cop = _copForCount.Value;
                }
                else
                {
                    // Evaluating this can also force _cop, because GetTransientNameSql reads it to
                    // build the merged text.
                    string transientNameSql = _transientNameSql.Value;
                    if (Meldanix.StringUtils.IsNullOrEmpty(transientNameSql))
                    {
                        cop = _cop.Value;
                    }
                    else
                    {
                        // The merged SQL is plain text, so it carries an empty parameter list.
                        cop = new CompiledOperation(transientNameSql, new List<ParameterInfo>());
                    }
                }
            }
            else
            {
                Meldanix.Core.QueryBase query = new Meldanix.Core.EntityCoreQuery((Meldanix.Core.Session)_session, _entityCoreQueryState);
                // With a core query state, a new core query is built on every call, so nothing
                // from this branch is cached.
                cop = query.GenerateSQL(count);
            }

            return cop;
        }

        private string GetTransientNameSql()
        {
            long ctid = Strategy.ClassID;
            TypeRepository etr = TypeRepository.GetRepository(_session.DataSourceName);
            EntityType et = etr.GetType(ctid);

            // A missing or non-transient name field returns null here, before _cop is touched.
            if (et.NameField == null || !et.NameField.IsTransient)
            {
                return null;
            }

            // Parameterization is turned off on the shared cached operation before its text is
            // read, so the returned SQL is fed into the merge as plain text rather than with
            // parameter placeholders.
            _cop.Value.SuppressParameterization = true;
            string sql = _cop.Value.GetDebugString(OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName));

            // An entity query for the same type, with its columns cut down to the name field, is
            // merged into the workflow SQL.
            Meldanix.Entity.Query eq = etr.CreateQuery((Meldanix.Core.Session)_session, et);
            eq.Columns.Clear();
            eq.AddColumn(et.NameField.Name);

            // The alias of the work item type table is what the merge uses to place the entity
            // query's name column inside the workflow SQL.
            string workItemTypeTableAlias = WorkItemMeta.Entity.EntityWorkItemMeta.Instance.GetWorkItemTypeTableInfo(_session.DataSourceName, ctid).TableAlias;

            return QueryUtility.MergeQueryIntoWFSQL(sql, eq, workItemTypeTableAlias);
        }
    }
}
