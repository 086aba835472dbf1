/*
 * Adds one work item to a list of queues as a resumable suspended task, stopping at the first
 * queue whose add call returns a suspended task of its own. AddContentToQueues locks the item,
 * walks the queues, skips any queue whose lifecycle already holds the item, and stores the inner
 * task through SetInnerSuspendedTask. Resume advances that inner task and, once it finishes,
 * unlocks the item and runs AddContentToQueues again. Both methods share the _unlockDocAfter flag,
 * which decides whether this object releases the lock. Every explicitly implemented ITaskExecutor
 * member throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
		internal class SuspendedAddToWorkflow : SuspendedTaskContainer, ITaskExecutor
		{
				/// <summary>
				/// Bundles the allowed suspended task types and scoped user properties into one
				/// settings object, which is passed to every queue add call.
				/// </summary>
				public SuspendedAddToWorkflow(Session session, ICoreObjectList<IQueue> queues, IWorkItem content, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedUserProperties) : this(session, queues, content)
				{
						Guard.VerifyArgumentNotNull(session, nameof(session));
						Guard.DoNotVerify(queues);
						Guard.DoNotVerify(content);
						Guard.DoNotVerify(allowedSuspendedTaskTypes);
						Guard.DoNotVerify(scopedUserProperties);

						_addItemToQueueSettings = new AddWorkItemSettings
						{
								AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes,
								ScopedPropertyBag = scopedUserProperties
						};
				}

				private SuspendedAddToWorkflow(Session session, ICoreObjectList<IQueue> queues, IWorkItem content) : base(session)
				{
						Guard.VerifyArgumentNotNull(session, nameof(session));
						Guard.DoNotVerify(queues);
						Guard.DoNotVerify(content);

						_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
						_queues = queues;
						_content = content;
						_unlockDocAfter = false;
				}

				#region ITaskExecutor members
				long ITaskExecutor.ProcessedItemCount => throw new NotImplementedException();

				long ITaskExecutor.TotalItemCount => throw new NotImplementedException();

				IEnumerable<WorkItemID> ITaskExecutor.LockedWorkItems => throw new NotImplementedException();

				IEnumerable<WorkItemID> ITaskExecutor.NotInQueueWorkItems => throw new NotImplementedException();

				IEnumerable<WorkItemID> ITaskExecutor.NotOwnedByUserWorkItems => throw new NotImplementedException();

				public SuspendedTask AddContentToQueues()
				{
						// With no queues nothing is locked or added, and null signals that there
						// is nothing to suspend.
						if (_queues.Count == 0)
						{
								return null;
						}

						var lockedByCurrentUser = false;
						// The out flag, not the return value, decides whether this object unlocks
						// the item afterwards.
						var locked = WorkflowUtils.TryLockWorkItem(Session, _content, out lockedByCurrentUser);
						_unlockDocAfter = lockedByCurrentUser;
                try
                {
                    if (locked)
						{
								foreach (var queue in _queues)
								{
										var lifeCycle = _lifeCycleProvider.GetLifeCycle(Session.DataSourceName, queue.LifeCycleID);
										// When the lifecycle lookup returns null, the add still
										// goes ahead; only a found lifecycle that already contains
										// the item causes the skip and warning.
										if (lifeCycle != null && lifeCycle.ContainsWorkItem(Session.DataSourceName, _content))
										{
												WorkflowTrace.GetWorkflowTrace(Session).Write(WorkflowTraceLevel.Warnings, "Can't Add Work Item {0} to Lifecycle Id {1} Queue {2} (already in Lifecycle)", _content.IdentificationStringShort, queue.LifeCycleID, queue.ToString());
										}
										else
										{
												var innerSuspendedTask = queue.AddWorkItem(Session, _content, _addItemToQueueSettings).SuspendedTask;
												SetInnerSuspendedTask(innerSuspendedTask);
												if (InnerSuspendedTask != null)
												{
														// Later queues are not visited here; they are
														// reached when Resume finishes the inner task and
														// calls AddContentToQueues again.
														break;
												}
										}
								}
						}
						if (InnerSuspendedTask != null)
						{
								return this;
						}
				}
				finally
                {
                    // Runs even when an exception escapes; while an inner task is pending, the
                    // lock is kept so the item stays locked across the suspension.
                    if (InnerSuspendedTask == null && _unlockDocAfter)
                    {
                        WorkflowUtils.UnlockWorkItem(Session, _content);
                    }
                }
						return null;
				}

				public override SuspendedTask Resume()
				{
						// A null result from the inner task means it completed; otherwise this
						// container stays suspended and is returned again.
						SetInnerSuspendedTask(InnerSuspendedTask.Resume());
						if (InnerSuspendedTask == null)
						{
								if (_unlockDocAfter)
								{
										WorkflowUtils.UnlockWorkItem(Session, _content);
								}
								// Restarts from the first queue, relocking the item; queues whose
								// lifecycle now contains it are skipped by the check in the loop.
								return AddContentToQueues();
						}
						return this;
				}

				Guid ITaskExecutor.ID => throw new NotImplementedException();

				/// <summary>
				/// Returns the container itself, so callers resume through this object's Resume
				/// rather than the inner task.
				/// </summary>
				public ISuspendedTask CurrentSuspendedTask => this;

				IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsNotInQueue => throw new NotImplementedException();

				IEnumerable<Tuple<WorkItemID, long>> ITaskExecutor.WorkItemsLockedByOtherUsers => throw new NotImplementedException();

				IReadOnlyList<WorkItemID> ITaskExecutor.WorkItemsOwnedByOtherUsers => throw new NotImplementedException();

				IQueue ITaskExecutor.Queue => throw new NotImplementedException();

				IApiTask ITaskExecutor.ApiTask => throw new NotImplementedException();

				IWorkItem ITaskExecutor.ApiTaskCreatedWorkItem => throw new NotImplementedException();

				ExecutionResult ITaskExecutor.Execute()
				{
                    throw new NotImplementedException();
				}
                #endregion

				#region Fields

                private readonly ILifeCycleProvider _lifeCycleProvider;
                private readonly ICoreObjectList<IQueue> _queues;
				private readonly IWorkItem _content;
				/// <summary>
				/// Not readonly because each lock attempt overwrites it, and Resume reads it before
				/// unlocking.
				/// </summary>
				private bool _unlockDocAfter;
				private readonly AddWorkItemSettings _addItemToQueueSettings;

                #endregion
        }
}
