/*
 * Marks child work items of the processed item's parent as complete. Depending on configuration,
 * it completes either the processed item alone or every in-progress child under the same parent.
 * Execute first resolves the parent through the child work item service. It then either looks up
 * the processed item's child record and completes it if it is not already complete, or lists the
 * parent's in-progress children and completes each one. Both paths pass the life cycle ID, queue
 * ID and task ID in the settings and report through args.LastExecutionStatus. Execute always
 * returns ExecutionResult.None.
 */
using System;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetChildWorkItemAsComplete;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetChildWorkItemAsComplete
{
	/// <summary>
	/// This is the execute task that will be executed during the life cycle process.
	/// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		private readonly IChildWorkItemService _childWrkItemService;

        /// <summary>
		/// Ctor
		/// </summary>
		public Execution(ITaskExecutionUtils taskExecutionUtils, IChildWorkItemService childWrkItemService)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(childWrkItemService, nameof(childWrkItemService));

			_taskExecutionUtils = taskExecutionUtils;
			_childWrkItemService = childWrkItemService;
		}

        /// <summary>
        /// Execute Task
        /// </summary>
        /// <param name="session"></param>
        /// <param name="childItem"></param>
        /// <param name="queue"></param>
        /// <param name="configuration"></param>
        /// <param name="args"></param>
        /// <returns></returns>
		public override ExecutionResult Execute(ISession session, IWorkItem childItem, IQueue queue,
			TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(childItem, nameof(childItem));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// The status is reset first so that every exit that completes nothing, including a
			// CompleteType matching neither branch, leaves NotExecuted.
			args.LastExecutionStatus = LastExecutionStatus.NotExecuted;

			// Both modes need the parent, so a child without one throws here instead of ending as
			// NotExecuted.
			var parentItem = _childWrkItemService.GetParentForChildWorkItem(session, childItem);
			if (parentItem == null)
			{
				throw new Exception("Unable to find parent item for child " + childItem.IdentificationStringShort);
			}

			if (configuration.CompleteType == TaskConfiguration.CompleteTypeEnum.ThisWorkItem)
			{
				//mark child as complete
				IChildWorkItemInfo childItemInfo =
					_childWrkItemService.GetChildWorkItemInfo(session, parentItem,
						childItem);
				// Null means the parent holds no child record for this item, so the item cannot be
				// completed as its child.
				if (childItemInfo == null)
					throw new Exception("The item " + childItem.IdentificationStringShort +
						" is not a child of parent " + parentItem.IdentificationStringShort);

                // Only a child that is not yet Complete is changed. Running the task again on a
                // completed child writes a trace message and leaves the status NotExecuted.
                if (childItemInfo.Status != ChildWorkItemCompleteStatus.Complete)
                {
                    // The queue was never verified, so it may be null. In that case the
                    // null-conditional operators send 0 as both the LifeCycleID and the QueueID.
                    _childWrkItemService.SetChildWorkItemAsComplete(session, parentItem, childItemInfo, new SetCompleteChildWorkItemsSettings
                    {
                        LifeCycleID = queue?.LifeCycleID ?? 0,
                        QueueID = queue?.ID ?? 0,
                        ActionID = args.TaskID,
                    });

                    args.LastExecutionStatus = LastExecutionStatus.Executed;
                    args.WorkflowTrace.Write("The child item " + childItem.IdentificationStringShort
						+ " was set as complete (Parent item is " + parentItem.IdentificationStringShort + ")");
				}
				else
				{
					args.WorkflowTrace.Write(String.Format(
						"The child item {0} could not be set as complete because its status is {1} (Parent item is {2})",
						childItem.IdentificationStringShort, childItemInfo.Status, parentItem.IdentificationStringShort));
				}
			}
			else if (configuration.CompleteType == TaskConfiguration.CompleteTypeEnum.AllInProgress)
			{
				// Records whether the in-progress query returned at least one child, since the
				// loop itself gives no count.
				var executed = false;

				// Loop over all children and mark incomplete items as complete
				foreach (var childWrkItemInfo in _childWrkItemService.GetChildWorkItemIdsForParentItem(session, parentItem, ChildWorkItemCompleteStatus.InProgress))
				{
                    // Each child returned by the InProgress filter is completed with the same
                    // settings that the single-item branch uses.
                    _childWrkItemService.SetChildWorkItemAsComplete(session, parentItem, childWrkItemInfo, new SetCompleteChildWorkItemsSettings
                    {
                        LifeCycleID = queue?.LifeCycleID ?? 0,
                        QueueID = queue?.ID ?? 0,
                        ActionID = args.TaskID,
                    });
                    executed = true;

					args.WorkflowTrace.Write("The child item " + childItem.IdentificationStringShort
						+ " was set as complete (Parent item is " + parentItem.IdentificationStringShort + ")");
				}

                // With no in-progress children, the status stays at the NotExecuted set at the
                // start and only a trace message is written.
                if (executed)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Executed;
                }
                else
                {
                    args.WorkflowTrace.Write("The parent item " + parentItem.IdentificationStringShort + " does not have any children that are in progress");
                }
			}
			return ExecutionResult.None;
		}
	}
}
