/*
 * Passes or fails a work item by its position in the run, taking the first and last flags from the
 * execution arguments rather than from the item itself.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Rules.IsFirstOrLastItem;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.IsFirstOrLastItem
{
  using Tasks = Meldanix.Workflow.Tasks;
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    public Execution() { }

    public override Tasks.ExecutionResult Execute(
         Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      var retVal = Tasks.ExecutionResult.False;

      // LastItem picks the test: when it is set only an item flagged as last passes, otherwise
      // only one flagged as first. The result starts as False and becomes True only when the
      // chosen flag is set in args.
      if (configuration.LastItem)
      {
        if (args.IsLastItem)
        {
          retVal = Tasks.ExecutionResult.True;
        }
      }
      else
      {
        if (args.IsFirstItem)
        {
          retVal = Tasks.ExecutionResult.True;
        }
      }

      return retVal;
    }
  }
}
