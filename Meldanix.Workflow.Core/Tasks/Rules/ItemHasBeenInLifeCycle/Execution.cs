/*
 * Passes when the workflow log service reports that a work item, or one of its related items, has
 * been in a configured life cycle. Execute validates the life cycle ID and chooses the items to
 * test. InternalExecute asks the workflow log service about a single item and maps its answer to
 * True or False.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInLifeCycle;
using WIQ = Meldanix.Workflow.WorkItemQuery;
using WIQR = Meldanix.Workflow.WorkItemQuery.Results;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemHasBeenInLifeCycle
{
  using Tasks = Meldanix.Workflow.Tasks;
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly Tasks.ITaskExecutionUtils _taskExecutionUtils;
    private readonly IWorkflowLogService _workflowLogService;

    public Execution(Tasks.ITaskExecutionUtils taskExecutionUtils, IWorkflowLogService workflowLogService)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(workflowLogService, nameof(workflowLogService));
      _workflowLogService = workflowLogService;
      _taskExecutionUtils = taskExecutionUtils;
    }

    public override Tasks.ExecutionResult Execute(
      Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      // The queue argument may be null and is not used by this rule.
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      var retval = Tasks.ExecutionResult.False;
      // A LifeCycleID of 0 or below counts as unconfigured and throws before any item is examined,
      // so such a value never reaches InternalExecute's own guard.
      if (configuration.LifeCycleID <= 0)
      {
        throw new Tasks.TaskTypeConfigurationException("LifeCycleID property was not configured for rule");
      }

      if (configuration.RelatedConfiguration != null)
      {
        // With related items configured, the original item is not tested itself; the related items
        // are checked in order and the loop stops at the first True. An empty list leaves the
        // result False, and the list is disposed when the using block ends.
        using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(
                            session, item, true/*new items list*/, args, configuration.RelatedConfiguration))
        {
          foreach (var item2 in relatedItems)
          {
            retval = InternalExecute(session, item2, configuration.LifeCycleID);
            if (retval == Tasks.ExecutionResult.True)
              break;
          }
        }
      }
      else
      {
        retval = InternalExecute(session, item, configuration.LifeCycleID);
      }
      return retval;
    }

    private Tasks.ExecutionResult InternalExecute(Meldanix.ISession session, IWorkItem item, long lifeCycleID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));

      bool retBool = _workflowLogService.HasDocumentBeenInLifeCycle(session, lifeCycleID, item);

      return retBool ? Tasks.ExecutionResult.True : Tasks.ExecutionResult.False;
    }
  }
}
