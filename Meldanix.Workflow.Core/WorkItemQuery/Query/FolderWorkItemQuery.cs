/*
 * Runs folder searches as workflow work-item queries under a queue strategy, by wrapping a
 * FolderQuery. The constructor creates or copies the FolderQuery and lets the strategy's workflow
 * tables wrapper set its query state. It then settles the sort and Distinct, and after that the
 * display, sort, count and SQL members forward to the FolderQuery. Execute runs the query and
 * wraps the rows, choosing load-balanced results with assignments when the strategy's settings ask
 * for them, while Execute(CompiledOperation) reads rows for already compiled SQL. Clones share the
 * session, strategy and wrapper, but each one gets its own FolderQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.Query
{
    /// <summary>
    /// Folder counterpart of DocumentWorkItemQuery, holding a FolderQuery directly. Security
    /// keywords do not apply to folders.
    /// </summary>
    public class FolderWorkItemQuery : IWorkItemQueryImpl, Meldanix.Core.ISortableQuery, ICloneable, IWorkItemQuery
    {
        /// <summary>
        /// Holds the strategy cast to its internal interface; a strategy that does not implement
        /// IQueueQueryStrategyInternal makes the constructor throw InvalidCastException.
        /// </summary>
        private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
        /// <summary>
        /// The concrete session, needed to create a FolderQuery and to build results and data
        /// access; the constructor's cast requires a Meldanix.Core.Session.
        /// </summary>
        private readonly Meldanix.Core.Session _session;

        /// <summary>
        /// Passes a null folder query on, so the main constructor creates a new empty FolderQuery
        /// for the session.
        /// </summary>
        public FolderWorkItemQuery(ISession session, IQueueQueryStrategy characteristics)
          : this(session, characteristics, (Meldanix.Core.FolderQuery) null)
        {
            Guard.DoNotVerify((object) session);
            Guard.DoNotVerify((object) characteristics);
        }

        /// <summary>
        /// Order matters here: the FolderQuery must exist before the wrapper initializes its state,
        /// and the sort and Distinct rules run only after that state is set.
        /// </summary>
        public FolderWorkItemQuery(
          ISession session,
          IQueueQueryStrategy strategy,
          Meldanix.Core.FolderQuery folderquery)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session), (string) null);
            Guard.VerifyArgumentNotNull(strategy, nameof (strategy), (string) null);
            Guard.DoNotVerify((object) folderquery);
            // Unlike the document query, a null session is rejected before any cast.
            this._session = (Meldanix.Core.Session) session;
            this._queueQueryStrategy = (IQueueQueryStrategyInternal) strategy;
            // Read once from the strategy and kept for the life of this query and its clones.
            this.WorkflowTablesQueryWrapper = this._queueQueryStrategy.WorkflowTablesQueryWrapper;
            // Security checks are relaxed only while the FolderQuery is created or cloned; a
            // passed query is copied, never changed.
            using (session.Security.OverrideFolderQuerySecurityChecks())
                this.FolderQuery = folderquery == null ? new Meldanix.Core.FolderQuery(this._session) : folderquery.Clone() as Meldanix.Core.FolderQuery;
            // The folder query's own default sort is off. A sort comes only from the rule below or
            // from the caller.
            this.AllowDefaultSort = false;
            // The wrapper prepares the FolderQuery's state before any sort or distinct rule is
            // applied, so those rules act on a query that already has its workflow state.
            this.WorkflowTablesQueryWrapper.InitializeQueryState(this.FolderQuery.State);
            // Same rule as the document query but with a Name sort: with AddSort false and either
            // AddDefaultSort or RetrieveAssignments true, a Name sort is added; with AddSort true,
            // none is added.
            if (!this._queueQueryStrategy.Settings.AddSort && (this._queueQueryStrategy.Settings.AddDefaultSort || this._queueQueryStrategy.Settings.RetrieveAssignments))
                this.FolderQuery.AddSortAttribute(DisplayItemAttribute.Name);
            // Assigned, not ored, so any Distinct on the passed query is replaced by the wrapper's
            // value.
            this.FolderQuery.Distinct = this._queueQueryStrategy.WorkflowTablesQueryWrapper.Distinct;
            // The keyword scan below runs only when the wrapper did not already ask for distinct
            // rows.
            if (this.FolderQuery.Distinct)
                return;
            // AND keyword conditions can repeat a folder row, so the query is made distinct.
            foreach (Meldanix.Core.QueryKeyword queryKeyword in this.FolderQuery.QueryKeywords)
            {
                if (queryKeyword.Relation == KeywordRelation.AND)
                {
                    this.FolderQuery.Distinct = true;
                    break;
                }
            }
        }

        /// <summary>
        /// The private setter is used only by the constructor and by Clone on the copy.
        /// </summary>
        internal Meldanix.Core.FolderQuery FolderQuery { get; private set; }

        public List<Meldanix.Core.QueryDisplayItem> DisplayItems => this.FolderQuery.DisplayItems;

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public bool IsPartOfCompoundQuery { get; set; }

        public bool RespectSecurityKeywords
        {
            // Always false, and the setter ignores any value.
            get => false;
            set
            {
            }
        }

        /// <summary>
        /// Reads Strategy without a null check. The constructor already rejects a null strategy.
        /// </summary>
        public bool RespectAutoFeed => !this.Strategy.Settings.RetrieveAssignments;

        public bool EnforceUserGroupSecurity
        {
            // The setter discards the value, so this always reflects FolderQuery.Secure.
            get => this.FolderQuery.Secure;
            set
            {
            }
        }

        /// <summary>
        /// Forwards to the FolderQuery; Execute(CompiledOperation) copies this value onto the
        /// compiled results.
        /// </summary>
        public bool ForceDistinctResults
        {
            get => this.FolderQuery.ForceDistinctResults;
            set => this.FolderQuery.ForceDistinctResults = value;
        }

        public bool AllowSort
        {
            get => this.FolderQuery.AllowSort;
            set => this.FolderQuery.AllowSort = value;
        }

        /// <summary>
        /// The constructor sets this to false, and a caller may turn it back on afterwards.
        /// </summary>
        public bool AllowDefaultSort
        {
            get => this.FolderQuery.AllowDefaultSort;
            set => this.FolderQuery.AllowDefaultSort = value;
        }

        /// <summary>
        /// Get-only, so it is assigned once in the constructor; clones keep the same wrapper
        /// instance.
        /// </summary>
        public WorkflowTablesQuery.WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper { get; }

        public IQueueQueryStrategy Strategy => (IQueueQueryStrategy) this._queueQueryStrategy;

        public bool AddToHistory
        {
            get => this.FolderQuery.AddToHistory;
            set => this.FolderQuery.AddToHistory = value;
        }

        /// <summary>
        /// Always true, because GenerateQuery is forwarded to the FolderQuery.
        /// </summary>
        public bool SupportsGenerateQueryMethod => true;

        public void AddWorkItemTypeID(long foldertypeid)
        {
            Guard.DoNotVerify(foldertypeid);
            this.FolderQuery.AddFolderType(foldertypeid);
        }

        /// <summary>
        /// Only the folder ID narrows the query, as a one-value range; for example, folderid 42
        /// adds the range 42 to 42, and contentclassid plays no part in it.
        /// </summary>
        public void AddUniqueWorkItemID(long folderid, long contentclassid)
        {
            Guard.DoNotVerify(folderid);
            Guard.DoNotVerify(contentclassid);
            this.FolderQuery.AddIDRange(folderid, folderid);
        }

        /// <summary>
        /// No runtime security check flag is set on these results, since RespectSecurityKeywords is
        /// always false for folders.
        /// </summary>
        public Results.IWorkItemResultsImpl Execute()
        {
            WrappedFolderResultsBase folderResultsBase;
            if (this.Strategy.Settings.RetrieveAssignments)
            {
                folderResultsBase = (WrappedFolderResultsBase) new Results.WrappedLoadBalancedFolderResults(this.FolderQuery.Execute<Results.WrappedLoadBalancedFolderResults.LBFolderResultsWithAssignments>());
            }
            else
            {
                folderResultsBase = (WrappedFolderResultsBase) this.FolderQuery.Execute<Results.WrappedFolderResults>();
            }
            // Links the results back to this query before they are wrapped.
            folderResultsBase.Query = this;
            return (Results.IWorkItemResultsImpl) new Results.FolderWorkItemResults(this._session, folderResultsBase);
        }

        public Results.IWorkItemResultsImpl Execute(CompiledOperation cop)
        {
            Guard.DoNotVerify(cop);
            Data.GenericWFDataAccess genericWfDataAccess = new Data.GenericWFDataAccess((ISession) this._session);
            // Uses the current DisplayItems to read the columns of the compiled SQL's rows.
            Results.WrappedFolderResults wrappedFolderResults = genericWfDataAccess.GetWorkItemResults<Results.WrappedFolderResults>(cop, this.DisplayItems);
            wrappedFolderResults.FolderQuery = (Meldanix.Core.ISortableFolderQuery) this.FolderQuery;
            wrappedFolderResults.Secure = this.EnforceUserGroupSecurity;
            wrappedFolderResults.ForceDistinctResults = this.ForceDistinctResults;
            // Unlike the document version, no compiled query cache is attached to these results.
            return (Results.IWorkItemResultsImpl) new Results.FolderWorkItemResults(this._session, (WrappedFolderResultsBase) wrappedFolderResults);
        }

        /// <summary>
        /// Counts matching folders through the FolderQuery without building any result objects.
        /// </summary>
        public long ExecuteCount() => this.FolderQuery.ExecuteCount();

        public List<ParameterInfo> GenerateQuery(StringBuilder querybuilder)
        {
            Guard.DoNotVerify(querybuilder);
            return this.FolderQuery.GenerateQuery(querybuilder);
        }

        /// <summary>
        /// Returns the FolderQuery's compiled SQL, which is the type that
        /// Execute(CompiledOperation) accepts; count chooses the counting form.
        /// </summary>
        public CompiledOperation GenerateSQL(bool count) => this.FolderQuery.GenerateSQL(count);

        public bool AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            // Folders have no queue-name column, so a request for it shows the folder name.
            if (attribute == DisplayItemAttribute.WorkflowQueueName)
                attribute = DisplayItemAttribute.FolderName;
            return this.FolderQuery.AddDisplayAttribute(attribute);
        }

        public bool AddDisplayItem(Meldanix.Core.QueryDisplayItem item)
        {
            Guard.DoNotVerify(item);
            return this.FolderQuery.AddDisplayItem(item);
        }

        public bool AddDisplayKeywordType(Meldanix.Common.Core.Keywords.KeywordType keytype)
        {
            Guard.DoNotVerify(keytype);
            return this.FolderQuery.AddDisplayKeywordType(keytype);
        }

        public bool AddDisplayKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return this.FolderQuery.AddDisplayKeywordType(name);
        }

        public bool AddDisplayKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return this.FolderQuery.AddDisplayKeywordType(id);
        }

        /// <summary>
        /// The sort attribute overloads pass straight through with no guard call.
        /// </summary>
        public bool AddSortAttribute(DisplayItemAttribute attribute) => this.FolderQuery.AddSortAttribute(attribute);

        public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order) => this.FolderQuery.AddSortAttribute(attribute, order);

        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keytype)
        {
            Guard.DoNotVerify(keytype);
            return this.FolderQuery.AddSortKeywordType(keytype);
        }

        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keytype, DisplayItemOrder order)
        {
            Guard.DoNotVerify(keytype);
            return this.FolderQuery.AddSortKeywordType(keytype, order);
        }

        public bool AddSortKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return this.FolderQuery.AddSortKeywordType(name);
        }

        public bool AddSortKeywordType(string name, DisplayItemOrder order)
        {
            Guard.DoNotVerify(name);
            return this.FolderQuery.AddSortKeywordType(name, order);
        }

        public bool AddSortKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return this.FolderQuery.AddSortKeywordType(id);
        }

        public bool AddSortKeywordType(long id, DisplayItemOrder order)
        {
            Guard.DoNotVerify(id);
            return this.FolderQuery.AddSortKeywordType(id, order);
        }

        /// <summary>
        /// These clear methods forward to the FolderQuery and change only this query's copy, never
        /// a query that was passed to the constructor.
        /// </summary>
        public void ClearDisplay() => this.FolderQuery.ClearDisplay();

        public void ClearSort() => this.FolderQuery.ClearSort();

        public void ClearSortAndDisplay() => this.FolderQuery.ClearSortAndDisplay();

        public object Clone()
        {
            // Shallow copy: the session, strategy and wrapper stay shared. Only the FolderQuery is
            // copied, so the two queries can be changed separately.
            FolderWorkItemQuery folderWorkItemQuery = this.MemberwiseClone() as FolderWorkItemQuery;
            // Unlike the constructor, this copy is not made inside
            // OverrideFolderQuerySecurityChecks.
            folderWorkItemQuery.FolderQuery = this.FolderQuery.Clone() as Meldanix.Core.FolderQuery;
            return (object) folderWorkItemQuery;
        }
    }
}
