/*
 * Decides whether a work item is a child by asking the child work item service for its parent. No
 * parent yields False, and otherwise the rule passes. When the configuration asks for it, the
 * plain True is replaced by a result built from the parent, so the parent rather than the original
 * item is carried in the result.
 */
using System.Linq;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks.Rules.IsChildWorkItem;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.IsChildWorkItem
{
  using Tasks = Meldanix.Workflow.Tasks;
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly IChildWorkItemService _childItemSrvs;

    public Execution(IChildWorkItemService childWorkItemService)
    {
      Guard.VerifyArgumentNotNull(childWorkItemService, nameof(childWorkItemService));
      _childItemSrvs = childWorkItemService;
    }

    public override Tasks.ExecutionResult Execute(
         Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      // The queue may be null, and this rule never reads it.
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      var parent = _childItemSrvs.GetParentForChildWorkItem(session, item);

      if (parent == null)
        return Tasks.ExecutionResult.False;

      if (configuration.UseParentItemForTasks)
        return new Tasks.ExecutionResult(parent.AsEnumerable());
      
      return Tasks.ExecutionResult.True;
    }
  }
}
