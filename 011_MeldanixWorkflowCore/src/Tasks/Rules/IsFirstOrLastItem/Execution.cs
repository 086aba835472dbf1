using Meldanix.Workflow.Shared;
using Tasks = Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.IsFirstOrLastItem;

namespace Meldanix.Workflow.Core.Tasks.Rules.IsFirstOrLastItem
{
  /// <summary>
  /// Rule that checks the item's position in the batch being processed: last when LastItem is set,
  /// otherwise first.
  /// </summary>
  internal class Execution : Tasks.ExecutionBase<TaskConfiguration, IWorkItem>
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

      // When LastItem is false this checks for the first item only; there is no setting that
      // matches both first and last.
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
