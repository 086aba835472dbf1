namespace Meldanix.Core.Workflow.Tasks.DocumentRetention.Actions.RemoveExclusionFromDocumentRetention
{
	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Core;
	using Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.RemoveExclusionFromDocumentRetention;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	/// <summary>
	/// Document Retention - Document Exclusion Action
	/// </summary>
	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		/// <summary>
		/// Workflow utilities used to resolve the work item and check keyword write access.
		/// </summary>
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		/// <summary>
		/// Initializes a new instance of the <see cref="Execution" /> class.
		/// </summary>
		/// <param name="taskExecutionUtils">The task execution utils.</param>
		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			_taskExecutionUtils = taskExecutionUtils;
		}

		/// <summary>
		/// Invoked to executing the <see cref="IWorkItem" />  with the supplied <see
		/// cref="ISession" />. The return value indacates the desired outcomem of the execution.
		/// </summary>
		/// <param name="sessionIn">The <see cref="ISession" />.</param>
		/// <param name="item">The <see cref="IWorkItem" />.</param>
		/// <param name="queue">The <see cref="IQueue" />.</param>
		/// <param name="configuration">The <see cref="Configuration" />.</param>
		/// <param name="args">The <see cref="ITaskExecutionArgs" />.</param>
		/// <returns>The desired outcome of the execution.</returns>
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
			Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
			Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
			Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");

			var session = (Session)sessionIn;

			//Get the IStandardDocument from the WorkItem
			var workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);

			// The read-only check is made on the work item, not the resolved document; on
			// read-only keywords the task returns before LastExecutionStatus is assigned, so it
			// keeps whatever value it had before.
			if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
			{
				return ExecutionResult.None;
			}

			// The result of removing the exclusion is not checked, so success is reported even if
			// the document was not excluded.
			workItem.RemoveRetentionExclusion();
			args.LastExecutionStatus = LastExecutionStatus.Success;

			return ExecutionResult.None;
		}
	}
}
