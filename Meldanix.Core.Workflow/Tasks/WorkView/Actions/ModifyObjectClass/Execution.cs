using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.ModifyObjectClass
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass.Configuration;

	internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
	{
		#region Constructor
		
		public Execution(ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider) 			
			: base(taskExecutionUtils, objectProvider, attributeProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
		}
		#endregion Constructor
		
		#region ITaskExecutionService Members
		
		/// <summary>
		/// Executes a ModifyObjectClass task, causing the execution argument's current object to be transformed to 
		/// -or- reclassified into the target class.
		/// </summary>
		/// <param name="sessionIn">The current open WorkView session.</param>
		/// <param name="itemIn">The Workflow Item being processed.</param>
		/// <param name="queue">The Queue that itemIn resides in.</param>
		/// <param name="configuration">The configuration of this ModifyObjectClass task.</param>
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
			long transformFromClassID = 0;
			long transformToClassID = 0;
			long workItemID = 0;
			SessionDiagnosticsHelper	diagnosticsHelper = GetLoggingHelper(session, "ModifyObjectClass");
			try
			{
				args.LastExecutionStatus = LastExecutionStatus.Success;

				// A class ID of 0 means no class was chosen.
				if (configuration.ClassID == 0)
				{
					throw new TaskTypeConfigurationException("No target class was configured.");
				}
				transformToClassID = configuration.ClassID;

				// get the current worktiem and find the object it references.
				workItemID = itemIn.ID;
				// The source class and item ID are captured before the transform so the failure
				// message can report both even if the transform throws.
				transformFromClassID = itemIn.ClassID;

				// get the WorkView object
				IObject target = GetWorkviewObject(session, itemIn);
				if (target == null)
				{
					throw new TaskTypeConfigurationException($"The Object cannot be found.");
				}

				// The event-mode flag comes from the work item, so reclassification takes account
				// of whether it runs inside an event.
				target.TransformObject(transformToClassID, true, ExecutingInEventMode(itemIn));

				return ExecutionResult.True;
			}
			catch (Exception ex)
			{
				// The interpolated values stay 0 when the failure happens before they are set.
				return HandleExecutionException(
					$"ModifyObjectClass execution failed (object #{workItemID} from class #{transformFromClassID} to class #{transformToClassID})",
						queue, args, ex, diagnosticsHelper);
			}
		}
	
		#endregion 
	}
}
