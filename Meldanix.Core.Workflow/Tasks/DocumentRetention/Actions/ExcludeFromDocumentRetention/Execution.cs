namespace Meldanix.Core.Workflow.Tasks.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
	using Meldanix.Common;
	using Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention;
	using Meldanix.Workflow;
	using Meldanix.Workflow.Tasks;

	/// <summary>
	/// Class for Implementating the SYS - Exclude Document from Retention Action
	/// </summary>
	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		#region Fields

		private readonly ITaskExecutionUtils _taskExecutionUtils;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Execution" /> class.
		/// </summary>
		/// <param name="taskExecutionUtils">The task execution utils.</param>
		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			_taskExecutionUtils = taskExecutionUtils;
		}

		#endregion Constructors

		#region Methods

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

			var session = (Core.Session)sessionIn;

			//Get the IStandardDocument from the WorkItem
			var workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);
			// The exclusion reason comes from the task configuration and is required.
			string reason = configuration.Reason;
			ExecutionResult result = ExecutionResult.None;
			//default to Fail
			args.LastExecutionStatus = LastExecutionStatus.Fail;

			// The reason is validated before the read-only check, so a missing reason fails even
			// for documents that would otherwise be skipped.
			if (string.IsNullOrWhiteSpace(reason))
			{
				throw new TaskTypeConfigurationException("No reason configured for Excluding document from Retention");
			}

			// Read-only keywords end the task here with status Fail and no trace message.
			if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
			{
				return result;
			}

			// A false result leaves status Fail and writes a trace message instead of throwing, so
			// a repeated exclusion does not stop the workflow.
			if (workItem.ExcludeFromRetention(reason))
			{
				args.LastExecutionStatus = LastExecutionStatus.Success;
			}
			else
			{
				args.WorkflowTrace.Write(
					"Unable to exclude document [{0}] '{1}' from Retention. Probably the document has been already excluded.",
					workItem.ID, workItem.Name);
			}

			return result;
		}

		#endregion Methods
	}
}
