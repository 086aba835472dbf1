/*
 * Suspends the workflow so the client displays the current document or its related items, provided
 * the client supports the chosen suspended task type. Execute gathers the items, creates a
 * security clearance for each, and wraps them in a DisplaySuspendedTask or
 * DisplaySeparateSuspendedTask returned inside the ExecutionResult. Resume does nothing further
 * and returns ExecutionResult.None.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks.Actions.DisplayDocument;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Core.Security;

namespace Meldanix.Workflow.Core.Tasks.Actions.DisplayDocument
{
	internal class Execution : ExecutionBase<TaskConfiguration, IDocument>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;

		public Execution(ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

			_taskExecutionUtils = taskExecutionUtils;
		}

		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IDocument document,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(document, nameof(document));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			ExecutionResult resultState = ExecutionResult.None;
			// DisplaySeparate decides both the task type checked against the client here and the
			// suspended task class built below, so the two always agree.
			SuspendedTaskType suspendedTaskType = configuration.DisplaySeparate
				? SuspendedTaskType.DisplaySeparate
				: SuspendedTaskType.DisplayDocument;
			// When the client cannot handle this task type, the method returns None and sets no
			// status itself.
			if (args.IsSuspendedTaskTypeSupportedByClient(suspendedTaskType))
			{
				List<IWorkItem> items = new List<IWorkItem>();

				if (configuration.RelatedConfiguration == null)
				{
					items.Add((IWorkItem)document);
					// The primary item gets a clearance using the queue's primary-item override
					// flag, or false when no queue is passed. This branch always has one item, so
					// it always ends in Success.
					WorkflowSecurityClearance.For(session, (IWorkItem)document, queue != null ? queue.OverridePrimaryItemModificationRights : false).CreateUnmanagedClearance();
				}
				else
				{
					// Related items are only looked up for display, not loaded for change, so
					// items with read-only keywords are included.
					using (IRelatedWorkItemResults workItems =
						_taskExecutionUtils.WorkItems.GetRelatedItems(session, (IWorkItem)document, includeItemsWithReadOnlyKeywords: true, executionArgs: args, relatedConfiguration: configuration.RelatedConfiguration))
					{
						while (workItems.MoveNext())
						{
							items.Add(workItems.Current);
							// Each related item gets its own clearance, using the queue's
							// related-item override flag instead.
							WorkflowSecurityClearance.For(session, workItems.Current, queue != null ? queue.OverrideRelatedItemModificationRights : false).CreateUnmanagedClearance();
						}
					}
				}

				// An empty list can only come from a related lookup with no results. That case is
				// reported as Failure, with no suspension.
				if (items.Count > 0)
				{
					args.LastExecutionStatus = LastExecutionStatus.Success;
					DisplaySuspendedTask suspendedTask;
					if (configuration.DisplaySeparate)
					{
						// Even when related items are shown, the suspended task is built on the
						// primary item. The items to show travel in DisplayItems.
						suspendedTask = new DisplaySeparateSuspendedTask((IWorkItem)document);
					}
					else
					{
						suspendedTask = new DisplaySuspendedTask((IWorkItem)document);
					}
					suspendedTask.DisplayType = configuration.DisplayType;
					suspendedTask.DisplayItems = items;
					// The queue ID comes from args.Queue rather than the queue parameter, and is
					// -1 when args has no queue.
					suspendedTask.QueueID = args.Queue == null ? -1 : args.Queue.ID;

					resultState = new ExecutionResult(suspendedTask);
				}
				else
				{
					args.LastExecutionStatus = LastExecutionStatus.Failure;
				}
			}

			return resultState;
		}

		public override ExecutionResult Resume(
				Meldanix.ISession session,
				IDocument document,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args,
				ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(document, nameof(document));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

			// Resuming changes no state and sets no status.
			return ExecutionResult.None;
		}
	}
}
