/*
 * Builds a workflow work-item query on top of a document query, configured by a queue query
 * strategy. The constructor takes the strategy's tables wrapper and decides whether security
 * keywords apply, which may narrow the query to certain document types. It then seeds the wrapper
 * with the document query state, may add a document-ID sort and settles whether results are
 * distinct. Execute runs the document query, wrapping results with assignments when
 * RetrieveAssignments is set. The overload reads results for a compiled operation through generic
 * workflow data access, and Clone copies the fields but gives the copy its own document query.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.Query
{
    public class DocumentWorkItemQuery : DocumentWorkItemQueryBase
    {
        private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
        private readonly WorkflowTablesQuery.WorkflowTablesQueryWrapper _workflowTablesQueryWrapper;

        /// <summary>
        /// Chains to the three-argument constructor with a null document query.
        /// </summary>
        public DocumentWorkItemQuery(ISession session, IQueueQueryStrategy characteristics)
          : this(session, characteristics, (Meldanix.Core.DocumentQuery) null)
        {
            Guard.DoNotVerify((object) session);
            Guard.DoNotVerify((object) characteristics);
        }

        public DocumentWorkItemQuery(
          ISession session,
          IQueueQueryStrategy strategy,
          Meldanix.Core.DocumentQuery documentquery)
          : base(session, documentquery)
        {
            Guard.DoNotVerify<ISession>(session);
            // The strategy is the only argument here passed to VerifyArgumentNotNull.
            Guard.VerifyArgumentNotNull<IQueueQueryStrategy>(strategy, nameof (strategy), (string) null);
            Guard.DoNotVerify<Meldanix.Core.DocumentQuery>(documentquery);
            // The cast needs the strategy to also implement IQueueQueryStrategyInternal, or an
            // InvalidCastException is thrown.
            this._queueQueryStrategy = (IQueueQueryStrategyInternal) strategy;
            this._workflowTablesQueryWrapper = this._queueQueryStrategy.WorkflowTablesQueryWrapper;
            // Must run after _queueQueryStrategy is assigned, because it reads the strategy's
            // flags, queues and document types.
            this.InitializeRespectSecurityKeywords();
            this.WorkflowTablesQueryWrapper.InitializeQueryState(this.DocumentQuery.State);
            // The default sort is skipped whenever AddSort is set. For example, with AddSort
            // false, AddDefaultSort false and RetrieveAssignments true, a sort on DocumentID is
            // still added.
            if (!this._queueQueryStrategy.Settings.AddSort && (this._queueQueryStrategy.Settings.AddDefaultSort || this._queueQueryStrategy.Settings.RetrieveAssignments))
                this.DocumentQuery.AddSortAttribute(DisplayItemAttribute.DocumentID);
            Meldanix.Core.DocumentQuery documentQuery = this.DocumentQuery;
            // Distinct is OR-ed, so a query already marked distinct stays distinct whatever the
            // wrapper says.
            documentQuery.Distinct = documentQuery.Distinct | this._queueQueryStrategy.WorkflowTablesQueryWrapper.Distinct;
            if (this.DocumentQuery.Distinct)
                return;
            // Otherwise, the first keyword with an AND relation makes the query distinct and stops
            // the scan.
            foreach (Meldanix.Core.QueryKeyword queryKeyword in this.DocumentQuery.QueryKeywords)
            {
                if (queryKeyword.Relation == KeywordRelation.AND)
                {
                    this.DocumentQuery.Distinct = true;
                    break;
                }
            }
        }

        private void InitializeRespectSecurityKeywords()
        {
            // Both the strategy's flag and its settings flag must be true; otherwise
            // RespectSecurityKeywords is cleared.
            if (this._queueQueryStrategy.RespectSecurityKeywords && this._queueQueryStrategy.Settings.RespectSecurityKeywords)
            {
                this.RespectSecurityKeywords = true;
                bool customFilterHasDocumentTypes = false;
                if (this.DocumentQuery.HasCustomFilter)
                {
                    // The custom query is looked up by ID in the session's data source. If it is
                    // not found, the code carries on as if it had no document types.
                    Meldanix.Core.CustomQuery cq = Meldanix.Core.CustomQuery.GetCustomQueries(this.Session.DataSourceName).Find(this.DocumentQuery.CustomQuery.ID);
                    if (cq != null)
                        customFilterHasDocumentTypes = cq.GetDocumentTypes().HasItems<Meldanix.Core.DocumentType>();
                }
                if (customFilterHasDocumentTypes)
                    return;
                // Explicit security-keyword document types come first. Without them, types are
                // taken from the queue only when the strategy has exactly one queue ID and that
                // queue resolves. With zero or several queues, or an unknown queue, no type is
                // added.
                if (this._queueQueryStrategy.SecurityKeywordDocumentTypeIDs.Count<long>() > 0)
                {
                    foreach (long securityKeywordDocumentTypeId in this._queueQueryStrategy.SecurityKeywordDocumentTypeIDs)
                        this.DocumentQuery.AddDocumentType(securityKeywordDocumentTypeId);
                }
                else
                {
                    if (this._queueQueryStrategy.QueueIds.Count<long>() != 1)
                        return;
                    IQueue queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(this.Session.DataSourceName, this._queueQueryStrategy.QueueIds.First<long>());
                    if (queue == null)
                        return;
                    foreach (long containedDocumentTypeId in Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueService>().GetContainedDocumentTypeIDs((ISession) this.Session, queue))
                        this.DocumentQuery.AddDocumentType(containedDocumentTypeId);
                }
            }
            else
                this.RespectSecurityKeywords = false;
        }

        /// <summary>
        /// Auto feed applies only when a strategy exists and assignments are not being retrieved.
        /// </summary>
        public override bool RespectAutoFeed => this.Strategy != null && !this.Strategy.Settings.RetrieveAssignments;

        public override WorkflowTablesQuery.WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper => this._workflowTablesQueryWrapper;

        public override IQueueQueryStrategy Strategy => (IQueueQueryStrategy) this._queueQueryStrategy;

        public override Results.IWorkItemResultsImpl Execute()
        {
            WrappedDocumentResultsBase documentResultsBase;
            if (this.Strategy.Settings.RetrieveAssignments)
            {
                // When assignments are retrieved, the query result type includes them and is
                // wrapped in the load-balanced results.
                documentResultsBase = (WrappedDocumentResultsBase) new Results.WrappedLoadBalancedDocumentResults(this.DocumentQuery.Execute<Results.WrappedLoadBalancedDocumentResults.LBDocumentResultsWithAssignments>());
            }
            else
            {
                documentResultsBase = (WrappedDocumentResultsBase) this.DocumentQuery.Execute<Results.WrappedDocumentResults>();
            }
            documentResultsBase.Query = this;
            // A runtime check is forced when the strategy respects security keywords but the query
            // state could not add them.
            documentResultsBase.ForceRuntimeCheck = this.Strategy.RespectSecurityKeywords && !this.DocumentQuery.State.CanAddSecurityKeywords;
            return (Results.IWorkItemResultsImpl) new Results.DocumentWorkItemResults(this.Session, documentResultsBase);
        }

        public override Results.IWorkItemResultsImpl Execute(CompiledOperation cop)
        {
            Guard.DoNotVerify(cop);
            Data.GenericWFDataAccess genericWfDataAccess = new Data.GenericWFDataAccess((ISession) this.Session);
            // Results come from the compiled operation, limited to this query's display items,
            // rather than from running DocumentQuery.
            Results.WrappedDocumentResults wrappedDocumentResults = genericWfDataAccess.GetWorkItemResults<Results.WrappedDocumentResults>(cop, this.DisplayItems);
            wrappedDocumentResults.DocumentQuery = (Meldanix.Core.ISortableDocumentQuery) this.DocumentQuery;
            wrappedDocumentResults.Secure = this.EnforceUserGroupSecurity;
            wrappedDocumentResults.ForceDistinctResults = this.ForceDistinctResults;
            // This overload also passes a cache built from this query and the compiled operation.
            return (Results.IWorkItemResultsImpl) new Results.DocumentWorkItemResults(this.Session, (WrappedDocumentResultsBase) wrappedDocumentResults, new Results.CompiledDocumentWorkItemQueryCache(this, cop));
        }

        public override object Clone()
        {
            // MemberwiseClone shares the strategy and wrapper with the copy. Only DocumentQuery is
            // replaced, with its own clone.
            DocumentWorkItemQuery itemQuery = this.MemberwiseClone() as DocumentWorkItemQuery;
            itemQuery.DocumentQuery = this.DocumentQuery.Clone() as Meldanix.Core.DocumentQuery;
            return (object) itemQuery;
        }
    }
}
