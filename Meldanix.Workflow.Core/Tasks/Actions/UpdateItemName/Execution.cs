/*
 * Regenerates a work item's name and stores the item with a reindex, but only when the item's
 * keywords are not read-only. The outcome goes through args.LastExecutionStatus and stays Failed
 * unless the name refresh reports a change and the item is stored.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Tasks;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.UpdateItemName;

namespace Meldanix.Workflow.Core.Tasks.Actions.UpdateItemName
{
	/// <summary>
	/// Execution engine for the UpdateItemName task.
	/// </summary>
	internal class Execution
	  : ExecutionBase<TaskConfiguration,
					  IWorkItemWithKeywords>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils,
										"taskExecutionUtils");

			_taskExecutionUtils = taskExecutionUtils;
		}

		public override ExecutionResult Execute(ISession session,
												IWorkItemWithKeywords item,
												IQueue queue,
												TaskConfiguration configuration,
												ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// Failed is the default result, so the read-only case and the unchanged-name case both
			// end as failures.
			args.LastExecutionStatus = LastExecutionStatus.Failed;

			// A true result means the keywords are read-only, and then the item is left untouched.
			var keywordsRead = _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args);

			if (!keywordsRead)
			{
				var refreshed = ((IWorkItem)item).RefreshName();
				if (refreshed)
				{
					// The item is saved on the server with the Reindex option so that the new name
					// is reflected.
					WorkflowServerUtils.StoreDocument(session,
													  item,
													  StorageType.Server,
													  StorageOptions.Reindex,
													  false
													);
					args.LastExecutionStatus = LastExecutionStatus.Succeeded;
				}
			}
			// Returns None on every path, so callers have to read LastExecutionStatus to learn the
			// outcome.
			return ExecutionResult.None;
		}
	}
}
