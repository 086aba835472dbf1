/*
 * Passes when the workflow log service reports that a work item, or one of its related items, has
 * been in a configured queue. Execute rejects an unset queue ID and chooses the items to test.
 * InternalExecute queries the workflow log service for a single item and turns its boolean answer
 * into an execution result.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInQueue;
using WIQ = Meldanix.Workflow.WorkItemQuery;
using WIQR = Meldanix.Workflow.WorkItemQuery.Results;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.ItemHasBeenInQueue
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
      _taskExecutionUtils = taskExecutionUtils;
      _workflowLogService = workflowLogService;
    }

    public override Tasks.ExecutionResult Execute(
      Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      // The queue passed in may be null and is ignored; only the configured QueueID is tested.
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      var retVal = Tasks.ExecutionResult.False;
      // A QueueID of 0 or below is treated as unconfigured, so the rule throws instead of
      // returning False.
      if (configuration.QueueID <= 0)
      {
        throw new Tasks.TaskTypeConfigurationException("QueueID property was not configured for rule");
      }

      if (configuration.RelatedConfiguration != null)
      {
        // When related items are configured, only the items from this list are tested, not the
        // original item. They are checked in order until the first True, and an empty list leaves
        // the result False.
        using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(
                            session, item, true/*new items list*/, args, configuration.RelatedConfiguration))
        {
          foreach (var item2 in relatedItems)
          {
            retVal = InternalExecute(session, item2, configuration.QueueID);
            if (retVal == Tasks.ExecutionResult.True)
              break;
          }
        }
      }
      else
      {
        retVal = InternalExecute(session, item, configuration.QueueID);
      }
      return retVal;
    }

    private Tasks.ExecutionResult InternalExecute(Meldanix.ISession session, IWorkItem item, long queueID)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));

      bool retBool = _workflowLogService.HasDocumentBeenInQueue(session, queueID, item);

      return retBool ? Tasks.ExecutionResult.True : Tasks.ExecutionResult.False;
    }
  }
}
