/*
 * Looks up the work item's entry under its parent and answers True when its child status matches
 * the configured state. With the in-progress setting, the status must be incomplete. With the done
 * setting, it must be completed, removed or rolled back.
 */
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckChildWorkItemStatus;
using System;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckChildWorkItemStatus
{
  internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly IChildWorkItemService _childItemService;

    public Execution(IChildWorkItemService childWorkItemService)
    {
      Guard.VerifyArgumentNotNull(childWorkItemService, nameof(childWorkItemService));

      _childItemService = childWorkItemService;
    }

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify( queue );
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      ExecutionResult result = ExecutionResult.False;

      bool ruleStatus = configuration.IsInProgress;
      IChildWorkItemInfo childInfo = null;

      // Child info is fetched only when a parent is found. An item with no parent, or one its
      // parent does not list, ends in the same exception.
      IWorkItem parentItem = _childItemService.GetParentForChildWorkItem(session, item);

      if(parentItem is not null)
      {
        childInfo = _childItemService.GetChildWorkItemInfo(session, parentItem, item);
      }

      if (childInfo is null)
      {
        throw new InvalidOperationException($"Invalid operation: content (ID: #{item.ID}; Content Type: {item.WorkItemType}; Class ID: #{item.ClassID}) is not a child work item");
      }

      // With the in-progress setting, only the Incomplete status gives True.
      if (ruleStatus) // In Progress
      {
        if (childInfo.Status == ChildWorkItemCompleteStatus.Incomplete)
        {
          result = ExecutionResult.True;
        }
      }
      else // Done
      {
        // With the done setting, any of these three final statuses gives True. Any status not
        // listed in either branch gives False.
        if (childInfo.Status == ChildWorkItemCompleteStatus.Completed   ||
            childInfo.Status == ChildWorkItemCompleteStatus.Removed     ||
            childInfo.Status == ChildWorkItemCompleteStatus.RolledBack
            )
        {
          result = ExecutionResult.True;
        }
      }

      return result;
    }
  }
}
