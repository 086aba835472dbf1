/*
 * Builds one query element on the load-balancing table that merges an owned-by filter, a not-owned
 * filter and the queue's load-balanced filter, adding coverage when the settings and strategy call
 * for it. The constructor first creates the load-balanced element (skipped for
 * CountOwnedAndUnassigned), then the CoverageQuery, and last the ownership sub-queries, which
 * receive that coverage. GetFromClause hands off to the load-balanced element, or to coverage only
 * when that element is absent. GetWhereClause nests whichever parts exist into one parenthesised
 * condition. Equality and hashing use the strategy, list type, assignee ID and coverage query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Combines ownership, not-owned and load-balancing filters, plus optional coverage, into one
    /// query element on the load-balancing table.
    /// </summary>
    internal class LoadBalanceAndOwnershipQueryElement : CustomQueryElementBase, IEquatable<LoadBalanceAndOwnershipQueryElement>
    {
        /// <summary>
        /// Resolved from ServiceProvider in the constructor and read only by
        /// WorkItemContentTableInfo.
        /// </summary>
        private readonly IWorkItemMetaService _workItemMetaService;

        private readonly ISession _session;
        private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
        /// <summary>
        /// Stays null for CountOwnedAndUnassigned lists. GetFromClause, GetWhereClause and
        /// HasWhereClauses check for null before using it, but SelectColumnCount and
        /// GetSelectClauseColumn do not.
        /// </summary>
        private CustomQueryElementBase _loadBalancedQueueQueryElement;

        protected WorkflowMainTableInfo MainTableInfo => UnityWorkflowTablesQueryMeta.MainTableInfo;

        /// <summary>
        /// Not cached: each read looks up the table info again by data source, work item type and
        /// class ID.
        /// </summary>
        protected WorkItemTypeTableInfo WorkItemContentTableInfo =>
            _workItemMetaService.GetWorkItemTypeTableInfo(_session.DataSourceName, _queueQueryStrategy.WorkItemType, _queueQueryStrategy.ClassID);

        /// <summary>
        /// Null unless AddCoverage is set and the constructor found coverage to be required. It is
        /// passed on to OwnedBySubQuery and also takes part in equality.
        /// </summary>
        private readonly CoverageQuery _coverageQuery;
        private OwnedBySubQuery _ownedQuery;
        private NotOwnedSubQuery _notOwnedQuery;

        public LoadBalanceAndOwnershipQueryElement(ISession session, UnityQueueQueryStrategy strategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(strategy, nameof(strategy));

            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();

            _session = session;
            _queueQueryStrategy = strategy;
            // Starts false, so every path below must assign it before the coverage check reads it.
            bool ownershipRequired = false;

            // CountOwnedAndUnassigned uses no load-balanced element, so ownership coverage alone
            // decides whether coverage is needed.
            if (strategy.Settings.ListType != QueueQueryListType.CountOwnedAndUnassigned)
            {
                _loadBalancedQueueQueryElement = strategy.CreateLoadBalancedQueryElement(session, null);
                // Coverage requires valid load-balancing coverage, or ownership coverage on queues
                // with no load balancing.
                ownershipRequired = strategy.ValidLBCoverage || (strategy.OwnershipCoverage && strategy.LoadBalanceType == LoadBalanceType.None);
            }
            else
            {
                ownershipRequired = strategy.OwnershipCoverage;
            }

            if(strategy.Settings.AddCoverage && ownershipRequired)
            {
                // Coverage is built before CreateOwnershipQueryElements because OwnedBySubQuery
                // receives it.
                _coverageQuery = new CoverageQuery(session, strategy);
            }

            // Must run last, because it reads _session, _queueQueryStrategy and _coverageQuery,
            // which are all set above.
            CreateOwnershipQueryElements();
        }

        public override string Alias => UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias;

        public override string TableName => UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableName;

        public override bool JoinToPrimary => true;

        /// <summary>
        /// When RetrieveAssignments is set, the load-balanced element must exist, so this is not
        /// used with CountOwnedAndUnassigned.
        /// </summary>
        public override long SelectColumnCount => _queueQueryStrategy.Settings.RetrieveAssignments ? _loadBalancedQueueQueryElement.SelectColumnCount : 0;

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so a clone shares its sub-query and coverage
        /// objects with the original.
        /// </summary>
        public override object Clone() => MemberwiseClone() as LoadBalanceAndOwnershipQueryElement;

        /// <summary>
        /// Returns true even when RetrieveAssignments is off and no column is written.
        /// </summary>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);

            if(_queueQueryStrategy.Settings.RetrieveAssignments)
            {
                _loadBalancedQueueQueryElement.GetSelectClauseColumn(queryState, desc, index);
            }

            return true; // true = results
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // The coverage joins are written here only when there is no load-balanced element,
            // which in the constructor happens only for CountOwnedAndUnassigned.
            if(_loadBalancedQueueQueryElement != null)
            {
                _loadBalancedQueueQueryElement.GetFromClause(queryState, desc);
            }
            else if(_coverageQuery != null)
            {
                _coverageQuery.From(queryState);
            }

            return true; // true = results
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            // Count lists, and elements with no sub-parts at all, append nothing and report false.
            if (_queueQueryStrategy.Settings.ListType == QueueQueryListType.Count
                || !HasWhereClauses())
            {
                return false;
            }

            // Shape: ( owned OR ( notOwned AND (lb) ) ). The not-owned parenthesis stays open
            // until after the load-balancing part, so the AND binds only to the not-owned branch
            // when both are present.
            queryState.Builder.Append("(");
            // Example with all three parts present: the builder receives "(" owned " OR ("
            // notOwned " AND (" lb "))" ")".
            if(_ownedQuery != null)
            {
                _ownedQuery.GetWhereClause(queryState, desc);
            }

            if(_notOwnedQuery != null)
            {
                if (_ownedQuery != null)
                {
                    queryState.Builder.Append(" OR ");
                }

                queryState.Builder.Append("(");
                _notOwnedQuery.GetWhereClause(queryState, desc);
            }

            if (_loadBalancedQueueQueryElement != null)
            {
                // With an owned part but no not-owned part, the result is "(owned AND (lb))", so
                // here the AND binds to the owned branch instead.
                if(_ownedQuery != null || _notOwnedQuery != null)
                {
                    queryState.Builder.Append(" AND ");
                }

                queryState.Builder.Append("(");
                _loadBalancedQueueQueryElement.GetWhereClause(queryState, desc);
                queryState.Builder.Append(")");
            }

            // Closes the parenthesis opened before the not-owned sub-query, after the
            // load-balancing part has been placed inside it.
            if(_notOwnedQuery != null)
            {
                queryState.Builder.Append(")");
            }
            queryState.Builder.Append(")");

            return true; // true = results
        }

        private bool HasWhereClauses()
        {
            return _loadBalancedQueueQueryElement != null || _ownedQuery != null || _notOwnedQuery != null;
        }

        public override int GetHashCode()
        {
            // Each component is scaled by a power of 29 so equal values in different fields do not
            // cancel out under XOR.
            int h = _queueQueryStrategy.GetHashCode() ^ _queueQueryStrategy.Settings.ListType.GetHashCode() * 29 ^ _queueQueryStrategy.Settings.AssigneeID.GetHashCode() * 29 * 29;
            // The coverage term is mixed in only when coverage exists. CoverageQuery does not
            // override GetHashCode, so this term depends on the instance, not on its settings.
            if(_coverageQuery != null)
            {
                h = h ^ _coverageQuery.GetHashCode() * 29 * 29 * 29;
            }

            return h;
        }

        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);
            return obj is LoadBalanceAndOwnershipQueryElement other && Equals(other);
        }

        public bool Equals(LoadBalanceAndOwnershipQueryElement other)
        {
            Guard.DoNotVerify(other);
           // Coverage is compared with object.Equals, so two null coverages match, while two
           // separate CoverageQuery instances match only if they are the same object.
           if(_queueQueryStrategy.Equals(other._queueQueryStrategy)
                && _queueQueryStrategy.Settings.ListType == other._queueQueryStrategy.Settings.ListType
                && _queueQueryStrategy.Settings.AssigneeID == other._queueQueryStrategy.Settings.AssigneeID
                && object.Equals(_coverageQuery, other._coverageQuery))
            {
                return true;
            }

            return false;
        }

        private void CreateOwnershipQueryElements()
        {
            // With ExcludeOwnership set, both sub-queries stay null, and GetWhereClause then uses
            // only the load-balanced element.
            if (_queueQueryStrategy.Settings.ExcludeOwnership)
            {
                return;
            }

            IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            List<IQueue> queues = new List<IQueue>();
            // Queue IDs that don't resolve, or that resolve to a queue without a life cycle, are
            // silently skipped, so the list may end up shorter than QueueIds or empty.
            foreach (long queueId in _queueQueryStrategy.QueueIds)
            {
                IQueue queue = queueProvider.GetQueue(_session.DataSourceName, queueId);
                if (queue != null && queue.LifeCycle != null)
                {
                    queues.Add(queue);
                }
            }

            // Any over an empty list gives false, so with no resolved queues the method returns
            // below without creating sub-queries.
            bool supportOwnership = queues.Any(o => o.LifeCycle.SupportsOwnership);

            // When queues disagree on ownership support, ownership filtering is still applied, so
            // owned items in supporting queues are not lost.
            if (!(queues.All(o => o.LifeCycle.SupportsOwnership == supportOwnership)))
            {
                supportOwnership = true;
            }

            // This is reached only when every resolved queue lacks ownership support, or when none
            // resolved at all.
            if (!supportOwnership)
            {
                return;
            }

            // List types not listed here, such as Count, get no ownership sub-queries.
            switch (_queueQueryStrategy.Settings.ListType)
            {
                // Owned list kinds get only the owned-by sub-query, NotAssigned gets only the
                // not-owned one, and the OwnedAndUnassigned kinds get both, which GetWhereClause
                // joins with OR.
                case QueueQueryListType.Owned:
                case QueueQueryListType.OwnedCount:
                case QueueQueryListType.CountOwnedAndUnassigned:
                    // _coverageQuery may be null here when coverage was not required or
                    // AddCoverage was off.
                    _ownedQuery = new OwnedBySubQuery(_session, _queueQueryStrategy, _coverageQuery);
                    break;
                case QueueQueryListType.NotAssigned:
                    _notOwnedQuery = new NotOwnedSubQuery(_session, _queueQueryStrategy);
                    break;
                case QueueQueryListType.OwnedAndUnassigned:
                case QueueQueryListType.OwnedAndUnassignedCount:
                    _ownedQuery = new OwnedBySubQuery(_session, _queueQueryStrategy, _coverageQuery);
                    _notOwnedQuery = new NotOwnedSubQuery(_session, _queueQueryStrategy);
                    break;
            }
        }
    }
}
