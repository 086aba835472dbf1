/*
 * Builds the query pieces for queues that run on Unity lifecycles. Each constructor lets the base
 * class run first, then throws for a queue whose IsUnityLifeCycle is false, and only after that
 * check resolves the work item meta service. The factory methods hand this strategy to every query
 * element they create, and two of them choose their element from LoadBalanceType.
 * CreateStandardQueryElement can change the shared Settings for vacation lists before it builds
 * its element. CreateWorkItemQuery passes the strategy to the meta service, which builds the query
 * itself.
 */
using Meldanix.Core;
using System.Collections.Generic;

using Meldanix.Workflow.Shared;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.AssignedTo;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Core.Scheduler;
using Meldanix.Workflow.Services;
using Unity.Lifetime;
using Unity.Injection;
using System;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.CoreAbstractions;
using System.ServiceModel;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
    /// <summary>
    /// Strategy for queues on Unity lifecycles. Legacy queues are rejected after the base
    /// constructor has already validated and copied the queue.
    /// </summary>
    internal class UnityQueueQueryStrategy : QueueQueryStrategy
    {
        #region Constructors

        /// <summary>
        /// Overload that also passes an explicit list of queue ids to the base. The base
        /// constructor runs before the legacy check, so a legacy queue throws only after base
        /// construction has finished.
        /// </summary>
        public UnityQueueQueryStrategy(ISession session, QueueQuerySettings settings, IQueue queue, IEnumerable<long> queueids)
            : base(session, settings, queue, queueids)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(settings);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(queueids);

            // The test uses the queue argument, and the exception message formats that queue with
            // string.Format.
            if (!queue.IsUnityLifeCycle)
            {
                throw new System.InvalidOperationException(string.Format(
                    "Can't construct UnityQueueQueryStrategy for Legacy Queue {0}", queue));
            }

            // This line is reached only when the queue is on a Unity lifecycle, so a rejected
            // queue throws before the service is resolved.
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }

        /// <summary>
        /// Runs the same legacy check as the other constructor, but passes no queue id list to the
        /// base.
        /// </summary>
        public UnityQueueQueryStrategy(ISession session, QueueQuerySettings settings, IQueue queue) :
            base(session, settings, queue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(settings);
            Guard.DoNotVerify(queue);

            if (!queue.IsUnityLifeCycle)
            {
                throw new System.InvalidOperationException(string.Format(
                    "Can't construct UnityQueueQueryStrategy for Legacy Queue {0}", queue));
            }

            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }


        #endregion

        /// <summary>
        /// In auto-feed mode the list starts sorted by owned status.
        /// </summary>
        public override bool AddInitialSortByOwnedStatus => Settings.ExtendedSettings.AutoFeed;

        #region Public Methods

        /// <summary>
        /// Every instance returns the same main table info from UnityWorkflowTablesQueryMeta,
        /// whatever its queue.
        /// </summary>
        public override Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo MainTableInfo => UnityWorkflowTablesQueryMeta.MainTableInfo;

        public override CustomQueryElementBase CreateStandardQueryElement(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // A vacation list is scoped to the session user by setting AssigneeID on the shared
            // Settings. This change persists for later queries made through this strategy.
            if (Settings.ListType == QueueQueryListType.Vacation)
            {
                Settings.AssigneeID = session.User.ID;
            }

            // AssigneeID is set before this element is built, so on a vacation list the new
            // element is created after that change.
            return new Core.WorkItemQuery.QueryElements.UnityStandardQueueQueryElement(session, this);
        }

        public override CustomQueryElementBase CreateLoadBalanceAndOwnershipQueryElement(ISession session, CustomQueryElementBase standardQueryElement)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(standardQueryElement);
            // The standard element is not passed on, and the element is built only from the
            // session and this strategy.
            return new Core.WorkItemQuery.QueryElements.LoadBalancing.LoadBalanceAndOwnershipQueryElement(session, this);
        }

        /// <summary>
        /// Returns null when the queue is not load balanced. MatchKeywordToUserName gets its own
        /// element, and every other load balance type uses the generic Unity element.
        /// </summary>
        internal CustomQueryElementBase CreateLoadBalancedQueryElement(ISession session, CustomQueryElementBase standardQueryElement)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(standardQueryElement);

            CustomQueryElementBase loadBalancingQueryElement = null;
            // Example: None gives null, MatchKeywordToUserName gives the keyword-to-user-name
            // element, and any other value gives the generic Unity element.
            switch (LoadBalanceType)
            {
                case LoadBalanceType.None:
                    break;
                case LoadBalanceType.MatchKeywordToUserName:
                    loadBalancingQueryElement = new Core.WorkItemQuery.QueryElements.LoadBalancing.MatchKWToUserNameQueueQueryElement(session, this);
                    break;
                default:
                    loadBalancingQueryElement = new Core.WorkItemQuery.QueryElements.LoadBalancing.UnityLoadBalancingQueueQueryElement(session, this);
                    break;
            }
            return loadBalancingQueryElement;
        }

        /// <summary>
        /// Returns an element for exactly the load balance types where
        /// CreateLoadBalancedQueryElement returns the generic Unity element. Neither argument is
        /// used.
        /// </summary>
        public override CustomQueryElementBase CreateAssignedToQueryElement(CustomQueryElementBase standardQueryElement, CustomQueryElementBase loadBalancingQueryElement)
        {
            Guard.DoNotVerify(standardQueryElement);
            Guard.DoNotVerify(loadBalancingQueryElement);

            // An assigned-to element exists only for real load balancers. None and
            // MatchKeywordToUserName return null, so callers must handle null.
            if (this.LoadBalanceType != LoadBalanceType.None && this.LoadBalanceType != LoadBalanceType.MatchKeywordToUserName)
            {
                return new Core.WorkItemQuery.QueryElements.AssignedTo.UnityAssignedToQueryElement(this);
            }
            else
            {
                return null;
            }
        }

        public override Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM.ApprovalQueueQueryElementBase CreateApprovalQueryElement(ISession session)
        {
            Guard.DoNotVerify(session);

            // The approval element is created for every load balance type.
            return new Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM.UnityApprovalQueueQueryElement(session, this);
        }

        /// <summary>
        /// A null session is rejected, but originalQuery may be null.
        /// </summary>
        public override IWorkItemQuery CreateWorkItemQuery(ISession session, IWorkItemQuery originalQuery)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(originalQuery);

            // A null originalQuery builds a fresh query. Otherwise the new query is derived from
            // the given one.
            if (originalQuery is null)
            {
                return _workItemMetaService.CreateWorkItemQuery(session, this);
            }
            else
            {
                return _workItemMetaService.CreateWorkItemQuery(session, this, originalQuery);
            }
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Assigned in both constructors and never changed afterwards.
        /// </summary>
        private readonly IWorkItemMetaService _workItemMetaService;
        #endregion
    }
}
