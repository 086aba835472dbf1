/*
 * Moves, adds and removes work items between workflow queues and life cycles in bulk, and writes a
 * verification report for each run. AddMoveWorkItems checks the source and destination queues and
 * then walks every item of the source queue. For each item it adds the item to the destination and
 * can carry over the entry date, persistent properties, ownership and load-balancing assignments;
 * on a move across life cycles it also removes the item from the source life cycle.
 * RemoveWorkItems tries to remove each item of one queue, or of every queue in a life cycle. Both
 * run inside a bulk-operation scope, report progress, honour cancellation and can record the
 * stored report's ID in the session cache. The private helpers rewrite assignments through storage
 * paths that differ for Unity and legacy queues, then raise an assignment-changed queue event.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.Reporting;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Adds no members to DocumentResults; it only supplies a distinct type.
	/// </summary>
	internal class WorkFolderDocumentResults : DocumentResults
	{
		public WorkFolderDocumentResults()
		{
		}
	}

	/// <summary>
	/// Runs bulk work item operations for one session, with access decided by life cycle
	/// configuration rights.
	/// </summary>
	public class WorkItemManagement
	{
		/// <summary>
		/// The queue and life cycle providers are resolved once in the constructor and used to look
		/// up queues and life cycles by ID within the session's data source.
		/// </summary>
		private readonly IQueueProvider _queueProvider;
		private readonly ILifeCycleProvider _lifeCycleProvider;
		private readonly ISession _session;

		/// <summary>
		/// Stores the session and resolves both providers from ServiceProvider, so the required
		/// services must be registered before the first instance is created.
		/// </summary>
		public WorkItemManagement(Session session)
		{
			Guard.DoNotVerify<Session>(session);

			this._session = session;
			this._lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
			this._queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
		}

		/// <summary>
		/// Adds or moves every item of the source queue into the destination queue. A missing queue
		/// or life cycle returns results with ValidConfiguration false. Same queue, missing rights,
		/// mismatched work item types, or adding within one life cycle throw
		/// InvalidOperationException before any item is touched.
		/// </summary>
		public WorkItemManagementResults AddMoveWorkItems(AddMoveWorkItemsConfiguration config, IProgress<WorkItemsProgressInfo> progress, CancellationToken cancellation)
		{
			Guard.VerifyArgumentNotNull<AddMoveWorkItemsConfiguration>(config, "config", null);
			Guard.DoNotVerify<IProgress<WorkItemsProgressInfo>>(progress);
			Guard.DoNotVerify<CancellationToken>(cancellation);

			// Starts out valid; only the early returns below clear the flag.
			WorkItemManagementResults workItemManagementResults = new WorkItemManagementResults();
			workItemManagementResults.ValidConfiguration = true;
			
			IQueue sourceQueue = this._queueProvider.GetQueue(this._session.DataSourceName, config.SourceQueueID);
			IQueue destinationQueue = this._queueProvider.GetQueue(this._session.DataSourceName, config.DestinationQueueID);

			if (sourceQueue == null || destinationQueue == null)
			{
				workItemManagementResults.ValidConfiguration = false;
				return workItemManagementResults;
			}
			if (sourceQueue.ID == destinationQueue.ID)
			{
				throw new InvalidOperationException("The source and destination queue cannot be the same");
			}

			ILifeCycle sourceLifeCycle = sourceQueue.LifeCycle;
			ILifeCycle destinationLifeCycle = destinationQueue.LifeCycle;
			if (sourceLifeCycle == null || destinationLifeCycle == null)
			{
				workItemManagementResults.ValidConfiguration = false;
				return workItemManagementResults;
			}

			IPermissionService permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
			if (!permissionService.CanConfigureLifeCycle(this._session, sourceLifeCycle.ID) || !permissionService.CanConfigureLifeCycle(this._session, destinationLifeCycle.ID))
			{
				throw new InvalidOperationException("The user does not have configuration rights to one of the life cycles");
			}
			if (sourceLifeCycle.WorkItemType != destinationLifeCycle.WorkItemType)
			{
				throw new InvalidOperationException("The source and destination life cycle must have the same work item type");
			}
			// Adding keeps the item in its source life cycle, so adding into that same life cycle
			// is rejected. A plain move within one life cycle is still allowed.
			if (config.AddWorkItems && sourceLifeCycle.ID == destinationLifeCycle.ID)
			{
				throw new InvalidOperationException("Cannot add items to a queue in the same life cycle");
			}

			// ownerID, ownedStatus and assignmentIDs keep their values between loop iterations.
			// They are refreshed only for items that reach the ownership and load-balancing steps,
			// and only when those options are on.
			long processedCount = (long)0;
			long ownerID = (long)0;
			OwnedStatus ownedStatus = OwnedStatus.NotOwned;
			IEnumerable<long> assignmentIDs = Enumerable.Empty<long>();
			List<long> unityLifeCycleIDs = new List<long>();
			List<long> legacyLifeCycleIDs = new List<long>();
			// The destination life cycle ID goes into exactly one of the two lists.
			// IsItemInLifecycles therefore checks membership in only the destination life cycle.
			if (destinationLifeCycle.IsUnityLifeCycle)
			{
				unityLifeCycleIDs.Add(destinationLifeCycle.ID);
			}
			else
			{
				legacyLifeCycleIDs.Add(destinationLifeCycle.ID);
			}

			// True only when both life cycles support ownership and the caller chose
			// MoveOwnership. For example, a destination without ownership support gives false
			// whatever option was selected.
			bool moveOwnership = (!sourceLifeCycle.SupportsOwnership || !destinationLifeCycle.SupportsOwnership ? false : config.OwnershipSelection == OwnershipOptions.MoveOwnership);
			// True only when both queues are load balanced with the same balance type and member
			// type, and the selection is not None. Two user-balanced queues pass; a user-balanced
			// queue and a group-balanced queue do not.
			bool handleLoadBalancing = (!sourceQueue.IsLoadBalanced || !destinationQueue.IsLoadBalanced || sourceQueue.LoadBalanceType != destinationQueue.LoadBalanceType || sourceQueue.LoadBalanceMemberType != destinationQueue.LoadBalanceMemberType ? false : config.LoadBalancingSelection != LoadBalancingOptions.None);

			IWorkItemResultsImpl allWorkItems = (IWorkItemResultsImpl)sourceQueue.GetAllWorkItems(this._session);

			IWorkflowService workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
			// All adds, removals and events below run inside this bulk-operation scope. The scope
			// is disposed only after the report has been stored.
			using (IDisposable disposable = Module.GetWorkflowContext(this._session).BulkOperationFromStudio())
			{
				MoveWorkItemsVerificationReport moveWorkItemsVerificationReport = new MoveWorkItemsVerificationReport(this._session, config);
				moveWorkItemsVerificationReport.MarkStartTime();
				foreach (IWorkItem workItem in allWorkItems)
				{
					// Items already in the destination life cycle are logged and skipped. The
					// second condition turns this check off for moves inside one life cycle, where
					// every item is already a member.
					if (workflowService.IsItemInLifecycles(this._session.DataSourceName, workItem, unityLifeCycleIDs, legacyLifeCycleIDs) && sourceLifeCycle.ID != destinationLifeCycle.ID)
					{
						moveWorkItemsVerificationReport.ItemsAlreadyInLifeCycle.Add(workItem.IdentificationStringLong);
					}
					else
					{
						if (moveOwnership)
						{
							// Ownership is read from the source life cycle before the item is
							// added or removed. It is applied to the destination copy later.
							UnityWorkItem owner = UnityWorkItem.Find(this._session, workItem, sourceLifeCycle);
							ownerID = owner.OwnerID;
							ownedStatus = owner.OwnedStatus;
						}
						if (handleLoadBalancing)
						{
							// Assignments are read from the source queue up front, because
							// removing the item from the source life cycle below could drop them.
							assignmentIDs = sourceQueue.GetAssignmentIDs(this._session, workItem);
						}

						AddWorkItemSettings addWorkItemSettings = new AddWorkItemSettings()
						{
							KeepUserAssignments = false,
							AllowedSuspendedTaskTypes = null,
							ExecuteSystemWork = config.ExecuteSystemWork
						};
						// When SameEntryToQueueDate is set, the item's entry date in the source
						// life cycle is passed on. If the life cycle cannot be found or has no
						// date for the item, EntryDateTime is null.
						if (config.SameEntryToQueueDate)
						{
							ILifeCycle itemLifeCycle = this._lifeCycleProvider.GetLifeCycle(this._session.DataSourceName, sourceQueue.LifeCycleID);
							DateTime entryDate = new DateTime();
							if (itemLifeCycle == null || !itemLifeCycle.TryGetEntryDateForWorkItem(this._session.DataSourceName, workItem, out entryDate))
							{
								addWorkItemSettings.EntryDateTime = new DateTime?();
							}
							else
							{
								addWorkItemSettings.EntryDateTime = new DateTime?(entryDate);
							}
						}
						// Only Success breaks out of the switch and goes on to the steps below.
						// Every other result logs the item and uses continue to move to the next
						// item. Those items are not counted in progress, and the cancellation
						// check is not reached for them.
						switch (destinationQueue.AddWorkItem(this._session, workItem, addWorkItemSettings).ResultType)
						{
							case AddWorkItemResultType.Success:
								{
									moveWorkItemsVerificationReport.MovedItems.Add(workItem.IdentificationStringLong);
									break;
								}
							case AddWorkItemResultType.ItemInactive:
								{
									moveWorkItemsVerificationReport.InactiveItems.Add(workItem.IdentificationStringLong);
									continue;
								}
							case AddWorkItemResultType.ItemAlreadyExistsInMultipleEntryLifeCycle:
								{
									moveWorkItemsVerificationReport.ItemsAlreadyInLifeCycle.Add(workItem.IdentificationStringLong);
									continue;
								}
							case AddWorkItemResultType.ItemMissingRequiredChildItem:
								{
									moveWorkItemsVerificationReport.ItemsWithChildren.Add(workItem.IdentificationStringLong);
									string warning = Strings.GetString("STR_RC_CANNOT_MOVE_ITEMS_THATHAVE_CHILDREN");
									// The warning is added once however many items hit it. Five
									// items with children give five report entries but a single
									// warning.
									if (workItemManagementResults.Warnings.Find((string s) => s.CompareTo(warning) == 0) != null)
									{
										continue;
									}
									workItemManagementResults.Warnings.Add(warning);
									continue;
								}
							default:
								{
									moveWorkItemsVerificationReport.GeneralFailureItems.Add(workItem.IdentificationStringLong);
									continue;
								}
						}
						long sourceLifeCycleID = sourceQueue.LifeCycleID;
						long destinationLifeCycleID = destinationQueue.LifeCycleID;
						// Persistent properties are copied only across different life cycles, and
						// only when the source bag holds at least one property.
						if (sourceLifeCycleID != destinationLifeCycleID && config.IncludePersistentProperties)
						{
							IPropertyBagProvider propertyBagProvider = Module.Provider.GetRequiredService<IPropertyBagProvider>();
							IPropertyBag workItemPersistentPropertyBag = propertyBagProvider.GetWorkItemPersistentPropertyBag(this._session, sourceLifeCycleID, workItem, PropertyBagCachePolicy.BagAndStoreSignal);
							if (workItemPersistentPropertyBag.Count > (long)0)
							{
								IPropertyBag propertyBag = propertyBagProvider.GetWorkItemPersistentPropertyBag(this._session, destinationLifeCycleID, workItem, PropertyBagCachePolicy.BagAndStoreSignal);
								workItemPersistentPropertyBag.CopyTo(propertyBag);
							}
						}
						// On a move across life cycles the item is removed from its source life
						// cycle without removing load balancing or persistent properties. If
						// removal fails, the item is logged and the ownership, load-balancing and
						// progress steps are skipped for it. Adding, or moving within one life
						// cycle, skips removal.
						if (!config.AddWorkItems && sourceLifeCycle.ID != destinationLifeCycle.ID && !sourceLifeCycle.RemoveItemFromLifeCycle(this._session, workItem, false, false))
						{
							moveWorkItemsVerificationReport.ItemsThatCouldNotBeRemoved.Add(workItem.IdentificationStringLong);
						}
						else
						{
							// Ownership moves only if the previous owner can execute in the
							// destination queue; otherwise the destination item keeps whatever
							// ownership adding gave it.
							if (moveOwnership && this.UserHasExecutionRights(destinationQueue, ownerID))
							{
								UnityWorkItem unityWorkItem = UnityWorkItem.Find(this._session, workItem, destinationLifeCycle);
								if (unityWorkItem == null)
								{
									throw new InvalidOperationException("Generic work item could not be found");
								}
								unityWorkItem.ChangeOwnership(ownerID, ownedStatus, false, false);
							}
							if (handleLoadBalancing)
							{
								// Queues that match a keyword to a user name are handled
								// separately, because RemoveAllLoadBalancingAssignments and
								// AssignItem throw for that balance type.
								if (destinationQueue.LoadBalanceType != LoadBalanceType.Match_KW_to_UserName)
								{
									LoadBalancingOptions loadBalancingSelection = config.LoadBalancingSelection;
									switch (loadBalancingSelection)
									{
										case LoadBalancingOptions.NoAction:
											{
												break;
											}
										// Copy clears the destination assignments even when none
										// of the source assignments are valid there, so the item
										// can end up unassigned.
										case LoadBalancingOptions.Copy:
											{
												this.RemoveAllLoadBalancingAssignments(workItem, destinationQueue);
												foreach (long assignmentID in assignmentIDs)
												{
													if (this.IsValidLBMember(destinationQueue, assignmentID))
													{
														this.AssignItem(workItem, destinationQueue, assignmentID);
														moveWorkItemsVerificationReport.LBAssignmentsCopied.Add(new KeyValuePair<long, string>(assignmentID, workItem.IdentificationStringLong));
													}
													else
													{
														moveWorkItemsVerificationReport.LBAssignmentsNotCopied.Add(new KeyValuePair<long, string>(assignmentID, workItem.IdentificationStringLong));
													}
												}
												break;
											}
										case LoadBalancingOptions.UseSpecificNewWorkItem:
											{
												this.RemoveAllLoadBalancingAssignments(workItem, destinationQueue);
												break;
											}
										// Attempt clears the destination assignments only once it
										// meets the first valid member. If every source assignment
										// is invalid, the destination assignments are kept and
										// each one is logged as not copied.
										case LoadBalancingOptions.Attempt:
											{
												bool assignmentsRemoved = false;
												foreach (long assignmentID in assignmentIDs)
												{
													if (!this.IsValidLBMember(destinationQueue, assignmentID))
													{
														moveWorkItemsVerificationReport.LBAssignmentsNotCopied.Add(new KeyValuePair<long, string>(assignmentID, workItem.IdentificationStringLong));
													}
													else
													{
														if (!assignmentsRemoved)
														{
															this.RemoveAllLoadBalancingAssignments(workItem, destinationQueue);
															assignmentsRemoved = true;
														}
														this.AssignItem(workItem, destinationQueue, assignmentID);
														moveWorkItemsVerificationReport.LBAssignmentsCopied.Add(new KeyValuePair<long, string>(assignmentID, workItem.IdentificationStringLong));
													}
												}
												break;
											}
									}
								}
								else if (config.LoadBalancingSelection == LoadBalancingOptions.CopyMatchKeywordToUserName)
								{
									this.HandleCopyMatchKWToUserNameAssignment(workItem, sourceQueue, destinationQueue, moveWorkItemsVerificationReport);
								}
							}
							// Counts only items that got through adding and the optional removal.
							// The progress value is that running count with the destination queue
							// name.
							processedCount = processedCount + (long)1;
							if (progress != null)
							{
								progress.Report(new WorkItemsProgressInfo(processedCount, destinationQueue.NameLocalized));
							}
							cancellation.ThrowIfCancellationRequested();
						}
					}
				}
				moveWorkItemsVerificationReport.MarkStopTime();
				// The report is stored even after zero items. Its document ID becomes the result's
				// VerificationReportID.
				Document document = moveWorkItemsVerificationReport.StoreReport();
				workItemManagementResults.VerificationReportID = document.ID;
				// When the caller asks to see the report and it has a positive ID, the ID is
				// appended to the session's list of unviewed reports, and the list is created on
				// first use.
				if (config.DisplayVerificationReport && workItemManagementResults.VerificationReportID > (long)0)
				{
					((Session)this._session).Cache.TryAddItem<List<long>>(CacheKey.ItemsWithUnviewedReports, () => new List<long>(), out List<long> unviewedReports);
					unviewedReports.Add(workItemManagementResults.VerificationReportID);
				}
			}
			return workItemManagementResults;
		}

		/// <summary>
		/// Removes the items of one queue, or of every queue in a life cycle, depending on
		/// config.IsLifeCycle. An unknown ID returns results with ValidConfiguration false. Missing
		/// configuration rights throw before any item is removed.
		/// </summary>
		public WorkItemManagementResults RemoveWorkItems(RemoveWorkItemsConfiguration config, IProgress<WorkItemsProgressInfo> progress, CancellationToken cancellation)
		{
			Guard.VerifyArgumentNotNull<RemoveWorkItemsConfiguration>(config, "config", null);
			Guard.DoNotVerify<IProgress<WorkItemsProgressInfo>>(progress);
			Guard.DoNotVerify<CancellationToken>(cancellation);

			WorkItemManagementResults workItemManagementResults = new WorkItemManagementResults();
			workItemManagementResults.ValidConfiguration = true;

			ILifeCycle lifeCycle;
			List<IQueue> queues = new List<IQueue>();
			IPermissionService permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
			if (config.IsLifeCycle)
			{
				lifeCycle = this._lifeCycleProvider.GetLifeCycle(this._session.DataSourceName, config.LifeCycleOrQueueID);
				if (lifeCycle == null)
				{
					workItemManagementResults.ValidConfiguration = false;
					return workItemManagementResults;
				}
				if (!permissionService.CanConfigureLifeCycle(this._session, lifeCycle.ID))
				{
					throw new InvalidOperationException("User does not have configuration rights to life cycle.");
				}
				queues.AddRange(lifeCycle.GetQueues());
			}
			else
			{
				IQueue queue = this._queueProvider.GetQueue(this._session.DataSourceName, config.LifeCycleOrQueueID);
				if (queue == null)
				{
					workItemManagementResults.ValidConfiguration = false;
					return workItemManagementResults;
				}
				// In queue mode the queue's own life cycle performs the removals and is checked
				// for configuration rights.
				lifeCycle = queue.LifeCycle;
				if (!permissionService.CanConfigureLifeCycle(this._session, lifeCycle.ID))
				{
					throw new InvalidOperationException("User does not have configuration rights to life cycle.");
				}
				queues.Add(queue);
			}

			using (IDisposable disposable = Module.GetWorkflowContext(this._session).BulkOperationFromStudio())
			{
				RemoveWorkItemsVerificationReport removeWorkItemsVerificationReport = new RemoveWorkItemsVerificationReport(this._session, config);
				removeWorkItemsVerificationReport.MarkStartTime();
				long removedCount = (long)0;
				// Each queue's items are fetched and removed in turn. Progress carries the total
				// of successful removals so far, together with the name of the queue being
				// processed.
				foreach (IQueue currentQueue in queues)
				{
					foreach (IWorkItem allWorkItem in (IWorkItemResultsImpl)currentQueue.GetAllWorkItems(this._session))
					{
						// The config flags decide whether load-balancing assignments and
						// persistent properties are removed with the item. A false return logs the
						// item as not removed and does not stop the run.
						if (lifeCycle.RemoveItemFromLifeCycle(this._session, allWorkItem, config.RemoveLoadBalancing, config.RemovePersistentProperties))
						{
							removedCount++;
							removeWorkItemsVerificationReport.RemovedItems.Add(allWorkItem.IdentificationStringLong);
						}
						else
						{
							removeWorkItemsVerificationReport.ItemsThatCouldNotBeRemoved.Add(allWorkItem.IdentificationStringLong);
						}
						if (progress != null)
						{
							progress.Report(new WorkItemsProgressInfo(removedCount, currentQueue.NameLocalized));
						}
						// Cancellation is checked after every item, so items already removed stay
						// removed when the token fires.
						cancellation.ThrowIfCancellationRequested();
					}
				}
				removeWorkItemsVerificationReport.MarkStopTime();
				Document document = removeWorkItemsVerificationReport.StoreReport();
				workItemManagementResults.VerificationReportID = document.ID;
				// Records the report ID as unviewed in the session cache, as AddMoveWorkItems
				// does.
				if (config.DisplayVerificationReport && workItemManagementResults.VerificationReportID > (long)0)
				{
					((Session)this._session).Cache.TryAddItem<List<long>>(CacheKey.ItemsWithUnviewedReports, () => new List<long>(), out List<long> unviewedReports);
					unviewedReports.Add(workItemManagementResults.VerificationReportID);
				}
			}
			return workItemManagementResults;
		}

		/// <summary>
		/// Clears every load-balancing assignment of the item in the queue, then raises an
		/// assignment-changed event with assignment ID 0. The storage path depends on whether the
		/// queue is Unity and on its balance type.
		/// </summary>
		private void RemoveAllLoadBalancingAssignments(IWorkItem item, IQueue queue)
		{
			Guard.VerifyArgumentNotNull<IWorkItem>(item, "item", null);
			Guard.VerifyArgumentNotNull<IQueue>(queue, "queue", null);

			if (queue.LoadBalanceType == LoadBalanceType.Match_KW_to_UserName)
			{
				throw new InvalidOperationException("Unsupported load balance type: Match Keyword to User Name");
			}

			// Unity queues clear assignments with one data-access call keyed by item ID, class ID,
			// work item type and queue ID.
			if (queue.IsUnityLifeCycle)
			{
				GenericWFDataAccess genericWFDataAccess = new GenericWFDataAccess(this._session);
				genericWFDataAccess.RemoveLoadBalanceAssignmentsForWorkItemInGenericQueue(item.ID, item.ClassID, item.WorkItemType, queue.ID);
			}
			else if (queue.LoadBalanceType != LoadBalanceType.Document_Actions)
			{
				LegacyWorkItem legacyWorkItem = LegacyWorkItem.Find(this._session, item.ID, queue.LifeCycleID);
				if (legacyWorkItem == null)
				{
					throw new InvalidOperationException("Legacy work item could not be found");
				}
				legacyWorkItem.AssignedToGroupID = (long)0;
				legacyWorkItem.AssignedToUserID = (long)0;
				ServiceProvider.GetRequiredService<ILegacyQueueDataAccess>().UpdateWorkItem(this._session.DataSourceName, legacyWorkItem);
			}
			else
			{
				// Legacy document-action queues keep assignments per document and queue, and these
				// are removed by item and queue ID.
				GenericWFDataAccess genericWFDataAccess = new GenericWFDataAccess(this._session);
				genericWFDataAccess.RemoveLoadBalanceAssignmentsForDocumentInLegacyQueue(item.ID, queue.ID);
			}

			AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(this._session, item, queue, (long)0);
			WorkflowEvent.ExecuteQueueEvent(this._session, item, new TaskExecutorSettings(), queue, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
		}

		/// <summary>
		/// Adds one assignment for the item in the queue and then raises an assignment-changed
		/// event carrying that ID. The ID must be positive, and match-keyword-to-user-name queues
		/// are rejected.
		/// </summary>
		private void AssignItem(IWorkItem item, IQueue queue, long assignmentID)
		{
			Guard.VerifyArgumentNotNull<IWorkItem>(item, "item", null);
			Guard.VerifyArgumentNotNull<IQueue>(queue, "queue", null);
			Guard.DoNotVerify<long>(assignmentID);

			if (queue.LoadBalanceType == LoadBalanceType.Match_KW_to_UserName)
			{
				throw new InvalidOperationException("Unsupported load balance type: Match Keyword to User Name");
			}
			if (assignmentID <= (long)0)
			{
				throw new InvalidOperationException(string.Format("Invalid assignment ID: {0}", assignmentID));
			}

			if (queue.IsUnityLifeCycle)
			{
				GenericWFDataAccess genericWFDataAccess = new GenericWFDataAccess(this._session);
				genericWFDataAccess.AddAssignment(item, queue, assignmentID);
			}
			else
			{
				ILegacyQueueDataAccess legacyQueueDataAccess = ServiceProvider.GetRequiredService<ILegacyQueueDataAccess>();
				// A legacy work item row holds a single assignee. Setting the user clears the
				// group and the other way round, and role members are rejected there.
				if (queue.LoadBalanceType != LoadBalanceType.Document_Actions)
				{
					LegacyWorkItem legacyWorkItem = LegacyWorkItem.Find(this._session, item.ID, queue.LifeCycleID);
					if (legacyWorkItem == null)
					{
						throw new InvalidOperationException("The legacy work item could not be found");
					}
					LoadBalanceMemberType loadBalanceMemberType = queue.LoadBalanceMemberType;
					switch (loadBalanceMemberType)
					{
						case LoadBalanceMemberType.Users:
							{
								legacyWorkItem.AssignedToUserID = assignmentID;
								legacyWorkItem.AssignedToGroupID = (long)0;
								break;
							}
						case LoadBalanceMemberType.UserGroups:
							{
								legacyWorkItem.AssignedToGroupID = assignmentID;
								legacyWorkItem.AssignedToUserID = (long)0;
								break;
							}
						default:
							{
								throw new InvalidOperationException("Unsupported load balance member type");
							}
					}
					legacyQueueDataAccess.UpdateWorkItem(this._session.DataSourceName, legacyWorkItem);
				}
				else
				{
					// Document-action assignments take user, group and role IDs in fixed
					// positions, and only the slot for the queue's member type is filled. For
					// example, group 42 is stored as user 0, group 42, role 0.
					LoadBalanceMemberType loadBalanceMemberType = queue.LoadBalanceMemberType;
					switch (loadBalanceMemberType)
					{
						case LoadBalanceMemberType.Users:
							{
								legacyQueueDataAccess.AddDocumentAssignment(this._session.DataSourceName, queue.LifeCycleID, queue.ID, item.ID, assignmentID, (long)0, (long)0);
								break;
							}
						case LoadBalanceMemberType.UserGroups:
							{
								legacyQueueDataAccess.AddDocumentAssignment(this._session.DataSourceName, queue.LifeCycleID, queue.ID, item.ID, (long)0, assignmentID, (long)0);
								break;
							}
						case LoadBalanceMemberType.Roles:
							{
								legacyQueueDataAccess.AddDocumentAssignment(this._session.DataSourceName, queue.LifeCycleID, queue.ID, item.ID, (long)0, (long)0, assignmentID);
								break;
							}
						default:
							{
								throw new InvalidOperationException("Unsupported load balance member type");
							}
					}
				}
			}
			AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(this._session, item, queue, assignmentID);
			WorkflowEvent.ExecuteQueueEvent(this._session, item, new TaskExecutorSettings(), queue, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
		}

		/// <summary>
		/// For match-keyword-to-user-name queues, copies the user-name keywords from the source
		/// queue's keyword type to the destination queue's keyword type, keeping only users who can
		/// execute in the destination. Only documents qualify; any other work item throws. Nothing
		/// happens when both queues use the same keyword type.
		/// </summary>
		private void HandleCopyMatchKWToUserNameAssignment(IWorkItem item, IQueue srcQueue, IQueue destQueue, MoveWorkItemsVerificationReport report)
		{
			Guard.VerifyArgumentNotNull<IWorkItem>(item, "item", null);
			Guard.VerifyArgumentNotNull<IQueue>(srcQueue, "srcQueue", null);
			Guard.VerifyArgumentNotNull<IQueue>(destQueue, "destQueue", null);
			Guard.DoNotVerify<MoveWorkItemsVerificationReport>(report);

			Document document = item as Document;
			if (document == null)
			{
				throw new InvalidOperationException(string.Format("Non-document Work Item {0} invalid for Match KW to User Name Queue {1}", item.IdentificationStringShort, destQueue));
			}
			// A queue with no default recipient counts as keyword type 0, so two queues without
			// default recipients are treated as matching and skipped.
			long sourceKeywordTypeID = srcQueue.LoadBalanceConfiguration.DefaultRecipient?.KeywordTypeID ?? (long)0;
			long destinationKeywordTypeID = destQueue.LoadBalanceConfiguration.DefaultRecipient?.KeywordTypeID ?? (long)0;
			if (sourceKeywordTypeID != destinationKeywordTypeID)
			{
				bool keywordsAdded = false;
				List<long> userIDs = new List<long>();

				KeywordType sourceKeywordType = KeywordType.FromID(this._session.DataSourceName, sourceKeywordTypeID);
				KeywordType destinationKeywordType = KeywordType.FromID(this._session.DataSourceName, destinationKeywordTypeID);
				if (sourceKeywordType != null && destinationKeywordType != null)
				{
					IEnumerable<Keyword> keywordsOfType = document.GetKeywordsOfType(sourceKeywordType);
					if (keywordsOfType != null)
					{
						foreach (Keyword keyword in keywordsOfType)
						{
							// Each keyword value is read as a user name. A name with no matching
							// user resolves to ID 0, and it is then copied only if the queue list
							// returned for ID 0 contains the destination.
							string value = keyword.GetValue<string>();
							long userID = this.GetUserID(value);
							if (!this.UserHasExecutionRights(destQueue, userID))
							{
								report.KeywordsNotCopied.Add(new Tuple<long, long, string, string>(sourceKeywordTypeID, destinationKeywordTypeID, value, item.IdentificationStringLong));
							}
							else
							{
								document.AddKeyword<string>(destinationKeywordTypeID, value);
								// The user IDs are collected so that the assignment events fire
								// only after the document has been stored.
								userIDs.Add(userID);
								keywordsAdded = true;
								report.KeywordsCopied.Add(new Tuple<long, long, string, string>(sourceKeywordTypeID, destinationKeywordTypeID, value, item.IdentificationStringLong));
							}
						}
					}
				}
				if (keywordsAdded)
				{
					// ValidateAll sets every validation flag. Only NonUniqueKwType is then cleared.
					KeywordStorageValidationOptions validationOptions = KeywordStorageValidationOptions.ValidateAll;
					validationOptions = FlagUtility.SetFlag<KeywordStorageValidationOptions>(validationOptions, KeywordStorageValidationOptions.NonUniqueKwType, false);
					// The keywords are stored with the relaxed validation first. The document is
					// then stored image-only with its object properties reloaded, and finally one
					// assignment-changed event is raised for each copied user.
					document.StoreKeywords(new DocumentStorageProperties.DSPKeywordProperties()
					{
						KeywordStorageValidationOptions = validationOptions
					});
					DocumentStorageProperties storageProperties = new DocumentStorageProperties();
					storageProperties.DocumentProperties.StorageType = StorageType.ImageOnly;
					storageProperties.StorageOptions = StorageOptions.ReloadObjectProperties;
					StorageHandler.StoreDocument((Session)this._session, document, storageProperties);
					foreach (long assignedUserID in userIDs)
					{
						AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(this._session, document, destQueue, assignedUserID);
						WorkflowEvent.ExecuteQueueEvent(this._session, document, new TaskExecutorSettings(), destQueue, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
					}
				}
				return;
			}
		}

		/// <summary>
		/// Looks up a user of type User by name in the session's data source and returns 0 when
		/// there is no match.
		/// </summary>
		private long GetUserID(string name)
		{
			Guard.DoNotVerify<string>(name);

			User user = User.FromName(this._session.DataSourceName, name, UserType.User);
			if (user != null)
			{
				return user.ID;
			}
			return (long)0;
		}
		/// <summary>
		/// Checks whether the ID is among the queue's load-balancing members of its member type
		/// (users, user groups or roles). It returns false for any other member type, or when the
		/// members cannot be read.
		/// </summary>
		private bool IsValidLBMember(IQueue queue, long id)
		{
			Guard.VerifyArgumentNotNull<IQueue>(queue, "queue", null);
			Guard.DoNotVerify<long>(id);

			bool isMember = false;
			LoadBalanceMemberType loadBalanceMemberType = queue.LoadBalanceMemberType;
			switch (loadBalanceMemberType)
			{
				case LoadBalanceMemberType.Users:
					{
						ICoreObjectList<IUserInfo> userInfos;
						if (queue.GetLoadBalanceMembers(this._session, out userInfos))
						{
							isMember = userInfos.Any<IUserInfo>((IUserInfo o) => o.ID == id);
						}
						break;
					}
				case LoadBalanceMemberType.UserGroups:
					{
						ICoreObjectList<IUserGroupInfo> userGroupInfos;
						if (queue.GetLoadBalanceMembers(this._session, out userGroupInfos))
						{
							isMember = userGroupInfos.Any<IUserGroupInfo>((IUserGroupInfo o) => o.ID == id);
						}
						break;
					}
				default:
					{
						if (loadBalanceMemberType == LoadBalanceMemberType.Roles)
						{
							ICoreObjectList<IRole> roles;
							if (queue.GetLoadBalanceMembers(this._session, out roles))
							{
								isMember = roles.Any<IRole>((IRole o) => o.ID == id);
							}
						}
						break;
					}
			}
			return isMember;
		}

		/// <summary>
		/// Grants rights when the queue's ID is among the queues returned for the user ID. A null
		/// list from the data access gives false.
		/// </summary>
		private bool UserHasExecutionRights(IQueue queue, long id)
		{
			Guard.VerifyArgumentNotNull<IQueue>(queue, "queue", null);
			Guard.DoNotVerify<long>(id);

			ICoreObjectList<IQueue> queuesForUserID = ServiceProvider.GetRequiredService<IQueueDataAccess>().GetQueuesForUserID(this._session.DataSourceName, id);
			if (queuesForUserID == null)
			{
				return false;
			}
			return queuesForUserID.Find(queue.ID) != null;
		}
	}
}
