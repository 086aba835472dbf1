/*
 * Picks the next member to assign a queue item to by dispatching on a load-balance type to one of
 * five injected strategy services: in order, shortest queue, priority, keyword and allocated
 * percentage. One public overload takes the type from the queue and the other takes it explicitly.
 * The work item may be null for most types, but the priority and keyword strategies read from it,
 * so for those two types it must be supplied. Each path returns the chosen member's ID and name,
 * or null when the strategy finds no member or the type is not dispatched.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Keywords;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Service which performs queue load balance operations.
    /// </summary>
    [DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IQueueLoadBalanceService))]
    internal class QueueLoadBalanceService : IQueueLoadBalanceService
    {
        #region Private Fields
        /// <summary>
        /// One strategy per load-balance type, set once in the constructor and shared by every call
        /// on this singleton.
        /// </summary>
        private readonly IQueueInOrderLoadBalanceService _inOrderLoadBalanceService;
        private readonly IQueueShortestQueueLoadBalanceService _shortestQueueLoadbalanceService;
        private readonly IQueuePriorityLoadBalanceService _priorityLoadBalanceService;
        private readonly IQueueKeywordBasedLoadBalanceService _keywordBasedLoadBalanceService;
        private readonly IQueueAllocPercentageLoadBalanceService _allocPercentageLoadBalanceService;
        #endregion

        /// <summary>
        /// Constructs and initializes a new instance of the QueueLoadBalanceService  class.
        /// </summary>
        /// <param name="inOrderLoadBalanceService">The service to utilize for performing in order load balancing.</param>
        /// <param name="shortestQueueLoadBalanceService">The service to utilize for performing shortest queue load balancing.</param>
        /// <param name="priorityLoadBalanceService">The service to utilize for performing priority load balancing.</param>
        /// <param name="keywordBasedLoadBalanceService">The service to utilize for performing keyword load balancing.</param>
        /// <param name="allocPercentageLoadBalanceService">The service to utilize for performing alloc percentage load balancing.</param>
        public QueueLoadBalanceService(IQueueInOrderLoadBalanceService inOrderLoadBalanceService,
                                       IQueueShortestQueueLoadBalanceService shortestQueueLoadBalanceService,
                                       IQueuePriorityLoadBalanceService priorityLoadBalanceService,
                                       IQueueKeywordBasedLoadBalanceService keywordBasedLoadBalanceService,
                                       IQueueAllocPercentageLoadBalanceService allocPercentageLoadBalanceService)
        {
            // Every strategy is required, so a missing registration fails here at construction
            // rather than later when that type is first dispatched.
            Guard.VerifyArgumentNotNull(inOrderLoadBalanceService, nameof(inOrderLoadBalanceService));
            Guard.VerifyArgumentNotNull(shortestQueueLoadBalanceService, nameof(shortestQueueLoadBalanceService));
            Guard.VerifyArgumentNotNull(priorityLoadBalanceService, nameof(priorityLoadBalanceService));
            Guard.VerifyArgumentNotNull(keywordBasedLoadBalanceService, nameof(keywordBasedLoadBalanceService));
            Guard.VerifyArgumentNotNull(allocPercentageLoadBalanceService, nameof(allocPercentageLoadBalanceService));

            _inOrderLoadBalanceService = inOrderLoadBalanceService;
            _shortestQueueLoadbalanceService = shortestQueueLoadBalanceService;
            _priorityLoadBalanceService = priorityLoadBalanceService;
            _keywordBasedLoadBalanceService = keywordBasedLoadBalanceService;
            _allocPercentageLoadBalanceService = allocPercentageLoadBalanceService;
        }

        /// <summary>
        /// Balances with the queue's own configured type and hands off to the overload below, which
        /// also performs the work item check.
        /// </summary>
        public IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue, IWorkItemInQueue workItemInQueue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            // A null work item is accepted at this point; ValidateWorkItemInQueueParameters
            // decides, by type, whether it must be present.
            Guard.DoNotVerify(workItemInQueue);

            ValidateWorkItemInQueueParameters(queue.LoadBalanceType, workItemInQueue);
            return GetNextLoadBalanceMemberAssignment(session, queue, workItemInQueue, queue.LoadBalanceType);
        }

        /// <summary>
        /// Lets a caller balance a queue with a type other than its configured one.
        /// </summary>
        public IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue, IWorkItemInQueue workItemInQueue, LoadBalanceType loadBalanceType)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(workItemInQueue);

            // Must run before the switch, because the Priority and Keyword branches dereference
            // workItemInQueue.
            ValidateWorkItemInQueueParameters(loadBalanceType, workItemInQueue);
            IDNamePair idNamePair = null;

            switch (loadBalanceType)
            {
                case LoadBalanceType.InOrder:
                    idNamePair = _inOrderLoadBalanceService.GetNextLoadBalanceMemberAssignment(session, queue);
                    break;
                case LoadBalanceType.Shortest:
                    idNamePair = _shortestQueueLoadbalanceService.GetNextLoadBalanceMemberAssignment(session, queue);
                    break;
                case LoadBalanceType.Priority:
                    // Only the item's priority is passed on; the priority service matches it
                    // against each setting's stored priority value.
                    idNamePair = _priorityLoadBalanceService.GetNextLoadBalanceMemberAssignment(session, queue, workItemInQueue.Priority);
                    break;
                case LoadBalanceType.Keyword:
                    // A work item that does not carry keywords, or whose keyword list is null,
                    // yields an empty sequence; the keyword service then matches no setting and
                    // returns null instead of failing.
                    IEnumerable<IKeyword> keywords = (workItemInQueue.WorkItem as IWorkItemWithKeywords)?.Keywords ?? Enumerable.Empty<IKeyword>();
                    idNamePair = _keywordBasedLoadBalanceService.GetNextLoadBalanceMemberAssignment(session, queue, keywords);
                    break;
                case LoadBalanceType.AllocatedPercentage:
                    idNamePair = _allocPercentageLoadBalanceService.GetNextLoadBalanceMemberAssignment(session, queue);
                    break;
                case LoadBalanceType.None:
                    // No-op.  The queue should not be load balanced.
                    idNamePair = null;
                    break;
                // Any type not listed above, including MatchKeywordToUserName, gives null rather
                // than throwing.
                default:
                    // No-op.  LoadBalanceType.MatchKeywordToUserName should not use this method.
                    idNamePair = null;
                    break;

            }

            return idNamePair;
        }

        /// <summary>
        /// Throws for a null work item only when the type is Priority or Keyword; every other type,
        /// including None, accepts null.
        /// </summary>
        private void ValidateWorkItemInQueueParameters(LoadBalanceType loadBalanceType, IWorkItemInQueue workItemInQueue)
        {
            Guard.DoNotVerify(workItemInQueue);
            if(loadBalanceType == LoadBalanceType.Priority || 
                loadBalanceType == LoadBalanceType.Keyword)
            {
                Guard.VerifyArgumentNotNull(workItemInQueue, nameof(workItemInQueue));
            }
        }
    }
}
