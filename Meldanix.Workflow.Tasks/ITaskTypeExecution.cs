/*
 * Untyped entry points that run a task on a work item or resume a suspended one.
 */
namespace Meldanix.Workflow.Tasks;

public interface ITaskTypeExecution
{
  ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, object configuration, ITaskExecutionArgs args);

  ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, object configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask);
}
