/*
 * Typed overloads of the execution methods; they take a Tconfig, a class that implements
 * ITaskTypeConfiguration, instead of an object.
 */
namespace Meldanix.Workflow.Tasks;

public interface ITaskTypeExecution<Tconfig> : ITaskTypeExecution where Tconfig : class, Meldanix.Workflow.Tasks.ITaskTypeConfiguration
{
  ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args);

  ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, Tconfig configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask);
}
