/*
 * Answers True when the shared keyword utilities, asked with the row-exists rule type, confirm
 * that the work item's keywords match the configured autofill keyset. It answers False when that
 * check fails.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.AutoFillRowExists;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.Tasks.Rules.AutoFillRowExists
{
  internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

      _taskExecutionUtils = taskExecutionUtils;
    }

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify( queue );
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      // Stays False unless the keyset check below succeeds.
      ExecutionResult result = ExecutionResult.False;

      //cast the item to a Keyword item, Check Autofill Value only works with Keyword Items
      IWorkItemWithKeywords workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);

      //verify the current action has a configreated keyset
      if (configuration.KeySetID <= 0)
      {
        // Keyset IDs of zero or below are rejected as a configuration error rather than producing
        // False. The item has already been converted to a keyword-bearing item by this point.
        throw new TaskTypeConfigurationException("Invalid Keyword Set ID");
      }

      // No check keyword type (0), no values, the Equals operator and no full-field match are
      // passed, so only the keyset, the optional second keyword type and the item's keywords feed
      // this check.
      if (_taskExecutionUtils.Keywords.CheckAutofillKeySetValue(session, RuleType.CheckAutoFillRowExists, configuration.KeySetID, configuration.SecondKeyTypeID, workItem, 0, null, OperatorType.Equals, false, args.WorkflowTrace))
      {
        result = ExecutionResult.True;
      }

      return result;
    }
  }
}
