using System;
using Meldanix.Common;
using Meldanix.Core.Applications;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Providers;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.ExecuteWorkviewAction
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction.Configuration;

	internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
	{
		#region Constructor
		
		private readonly IActionProvider _actionProvider;
		
		public Execution(ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider, IActionProvider actionProvider) 			
			: base(taskExecutionUtils, objectProvider, attributeProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
			Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
			Guard.VerifyArgumentNotNull(actionProvider, nameof(actionProvider));

			_actionProvider = actionProvider;
		}
		#endregion Constructor
		
		#region ITaskExecutionService Members

		/// <summary>
		/// Executes a ExecuteWorkviewAction task, executing a WorkView Action (defined via AppServer, then Administration)
		/// against an item
		/// </summary>
		/// <param name="sessionIn">The current open WorkView session.</param>
		/// <param name="itemIn">The Workflow Item being processed.</param>
		/// <param name="queue">The Queue that itemIn resides in.</param>
		/// <param name="configuration">The configuration of this ExecuteWorkviewAction task.</param>
		/// <param name="args">The context in which this task is being executed.</param>
		/// <returns>
		/// 		<see cref="ExecutionResult.True"/> once the task completes execution
		/// 		and updates the argument list and/or target items if applicable.
		/// 	<see cref="ExecutionResult.Error"/> if an unhandled exception occurs.
		///   </returns>
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var session = (Session)sessionIn;
			SessionDiagnosticsHelper	diagnosticsHelper = GetLoggingHelper(session, "ExecuteWorkviewAction");
			try
			{
				args.LastExecutionStatus = LastExecutionStatus.Success;
				// An action ID of 0 means none was chosen.
				if (configuration.ActionID == 0)
				{
					// invalid or empty action
					throw new TaskTypeConfigurationException("No valid action was configured");
				}
				long actionID = configuration.ActionID;

				// get the WorkView object referenced by the content item.
				Meldanix.WorkView.IObject obj = base.GetWorkviewObject(session, itemIn);

				// execute the action
				_actionProvider.FromID(session, actionID).Execute(session, obj);
				
				return ExecutionResult.True;

			}
			catch (Exception ex)
			{
				return HandleExecutionException("ExecuteWorkviewAction execution failed", queue, args, ex, diagnosticsHelper);
			}
		}
		#endregion
	}
}
