/*
 * Raises a ReceivedFromScan document event for the work item. Execute resolves the item as a
 * document through the task execution utilities and hands it, with the session, to
 * EventManager.OnDocumentEvent. It always returns ExecutionResult.None.
 */
namespace Meldanix.Core.Workflow.Tasks.ERS.Actions.SendDocumentEvent
{
  using Meldanix.Common;
  using Meldanix.Core.Workflow.Tasks.Configuration.ERS.Actions.SendDocumentEvent;
  using Meldanix.Workflow;
  using Meldanix.Workflow.Tasks;

  internal class Execution : ExecutionBase<Configuration, IWorkItem>
  {
    /// <summary>
    /// Held for its WorkItems helper, which Execute uses to turn the work item into a document.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>Initializes a new instance of the <see cref="T:Meldanix.Core.Workflow.Tasks.ERS.Actions.SendDocumentEvent.Execution" /> class.</summary>
    /// <param name="taskExecutionUtils">The task execution utils.</param>
    /// <exception cref="T:System.ArgumentNullException">Thrown when <paramref name="taskExecutionUtils" /> is <see langword="null" />.</exception>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof (taskExecutionUtils));
      this._taskExecutionUtils = taskExecutionUtils;
    }

    /// <inheritdoc />
    public override ExecutionResult Execute(
      ISession sessionIn,
      IWorkItem item,
      IQueue queue,
      Configuration configuration,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, nameof (sessionIn));
      Guard.VerifyArgumentNotNull(item, nameof (item));
      Guard.VerifyArgumentNotNull(configuration, nameof (configuration));
      Guard.VerifyArgumentNotNull(args, nameof (args));
      // Execute relies on the concrete Session type; any other ISession fails here.
      Session session = (Session) sessionIn;
      ExecutionResult executionResult = ExecutionResult.None;
      // The cast to the concrete Document throws InvalidCastException if the returned IDocument is
      // another implementation.
      Document document = (Document) this._taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);
      EventManager.OnDocumentEvent(session, document, EventManager.DocumentEventType.ReceivedFromScan);
      return executionResult;
    }
  }
}
