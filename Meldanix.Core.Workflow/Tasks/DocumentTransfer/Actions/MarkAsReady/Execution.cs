/*
 * Reports a document as marked for retention purge. The work item is resolved to its Document, and
 * a MarkedForRetentionPurge event, with no flags and empty event properties, is handed to the
 * synch document listener along with the concrete session. The action then returns None.
 */
namespace Meldanix.Core.Workflow.Tasks.DocumentTransfer.Actions.MarkAsReady
{
	using Meldanix.Common;
	using Meldanix.Core.Workflow.Tasks.Configuration.DocumentTransfer.Actions.MarkAsReady;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			_taskExecutionUtils = taskExecutionUtils;
		}

		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var session = (Session)sessionIn;

			// The resolved work item must be a concrete Document; otherwise an
			// InvalidCastException ends the task.
			Document doc = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);

			Meldanix.Core.SynchListener.SynchDocumentListener.DocumentEventHandler(session, doc, EventManager.DocumentEventType.MarkedForRetentionPurge, EventManager.DocumentEventFlags.None, new EventManager.DocumentEventProperties());

			return ExecutionResult.None;
		}
	}
}
