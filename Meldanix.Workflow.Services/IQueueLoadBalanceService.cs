/*
 * Choose the next load balance member for a queue and return it as an IDNamePair. The public
 * service takes the queue and the work item in it, optionally with an explicit LoadBalanceType.
 * Each internal interface covers one balancing strategy, and its parameters show what that
 * strategy uses: only the queue, the item's keywords, or a priority.
 */
using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Services
{
  internal interface IQueueAllocPercentageLoadBalanceService
  {
    IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue);
  }

  internal interface IQueueInOrderLoadBalanceService
  {
    IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue);
  }

  internal interface IQueueKeywordBasedLoadBalanceService
  {
    /// <summary>
    /// Keyword-based balancing is the only strategy given the item's keywords.
    /// </summary>
    IDNamePair GetNextLoadBalanceMemberAssignment(
      ISession session,
      IQueue queue,
      IEnumerable<IKeyword> keywords);
  }

  public interface IQueueLoadBalanceService
  {
    IDNamePair GetNextLoadBalanceMemberAssignment(
      ISession session,
      IQueue queue,
      IWorkItemInQueue workItemInQueue);

    /// <summary>
    /// Same as the overload above, but the caller names the LoadBalanceType rather than leaving it
    /// out.
    /// </summary>
    IDNamePair GetNextLoadBalanceMemberAssignment(
      ISession session,
      IQueue queue,
      IWorkItemInQueue workItemInQueue,
      LoadBalanceType loadBalanceType);
  }

  internal interface IQueuePriorityLoadBalanceService
  {
    /// <summary>
    /// Priority balancing receives the priority as a plain long rather than the work item.
    /// </summary>
    IDNamePair GetNextLoadBalanceMemberAssignment(
      ISession session,
      IQueue queue,
      long priority);
  }

  internal interface IQueueShortestQueueLoadBalanceService
  {
    IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue);
  }
}
