/*
 * Passes a work item when a rule-based load-balanced queue has assigned it to a given user, group
 * or role. Execute checks either the item itself or, when a related-item configuration is present,
 * each related item in turn until one passes. InternalExecute loads the configured queue, requires
 * it to be rule-based, and chooses the member ID to test from the queue's member type.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Tasks.Rules.ItemAssignedToUser;
using WIQ = Meldanix.Workflow.WorkItemQuery;
using WIQR = Meldanix.Workflow.WorkItemQuery.Results;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemAssignedToUser
{
  using Tasks = Meldanix.Workflow.Tasks;
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly Tasks.ITaskExecutionUtils _taskExecutionUtils;
    private readonly IQueueProvider _queueProvider;

    public Execution(Tasks.ITaskExecutionUtils taskExecutionUtils, IQueueProvider queueProvider)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
      _taskExecutionUtils = taskExecutionUtils;
      _queueProvider = queueProvider;
    }

    public override Tasks.ExecutionResult Execute(
     Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      // The incoming queue may be null; the queue actually checked is the configured one, loaded
      // in InternalExecute.
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      var retval = Tasks.ExecutionResult.False;
      if (configuration.RelatedConfiguration == null)
      {
        retval = InternalExecute(session, item, args, configuration);
      }
      else
      {
        // The related items list is disposed after the loop. With no related items the result
        // stays False; otherwise it is the first True, or else the last item's False.
        // Configuration exceptions thrown by InternalExecute propagate out of the loop.
        using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(
                              session, item, true/*new items list*/, args, configuration.RelatedConfiguration))
        {
          foreach (var item2 in relatedItems)
          {
            retval = InternalExecute(session, item2, args, configuration);
            if (retval == Tasks.ExecutionResult.True)
              break;
          }
        }
      }
      return retval;
    }
    
    private Tasks.ExecutionResult InternalExecute(
      Meldanix.ISession session, IWorkItem item, ITaskExecutionArgs args, TaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(args, nameof(args));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // The queue is loaded again by ID for each item checked, and a queue that is not found
      // throws instead of failing the rule.
      var queue = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
      if (queue == null)
      {
        throw new Tasks.TaskTypeConfigurationException(
                        $"Queue ID {configuration.QueueID} no longer exists, it may have been deleted");
      }

      // Any other balancing type is treated as a configuration error, so such a queue never yields
      // a plain False.
      if (queue.LoadBalanceType != Meldanix.Workflow.LoadBalancer.LoadBalanceType.Rule)
      {
        throw new Tasks.TaskTypeConfigurationException(
                        string.Format("Queue {0} is not of Rule-based type.", queue));
      }

      // Determine what to check on the queue. We confirmed matching type above.
      var queueMemberID = 0L;
      switch(queue.LoadBalanceMemberType)
      {
        case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User:
          // A negative UserID stands for the current session user. For example, UserID -1 with
          // session user 17 tests member 17, while UserID 5 tests member 5.
          queueMemberID = (configuration.UserID < 0 ? session.User.ID : configuration.UserID);
          break;
        case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group:
          queueMemberID = configuration.UserGroupID;
          break;
        case Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role:
          queueMemberID = configuration.RoleID;
          break;
      }

      // Query the confirured queue with the matching type and id for the work item
      if (!queue.IsWorkItemLoadBalancedToUserOrGroupOrRole(session, item, queueMemberID))
      {
        return Tasks.ExecutionResult.False;
      }
      
      return Tasks.ExecutionResult.True;
    }
  }
}
