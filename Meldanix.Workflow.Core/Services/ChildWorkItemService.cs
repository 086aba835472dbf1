using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Services
{
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IChildWorkItemService))]
	internal class ChildWorkItemService : IChildWorkItemService
	{
		private readonly ILifeCycleProvider _lifeCycleProvider;
		private readonly IQueueProvider _queueProvider;
		private readonly IChildWorkItemDataAccess _dataAccess;
		private readonly IWorkflowService _workflowService;
		private readonly IWorkItemMetaService _workItemMetaService;
		private readonly IPropertyBagProvider _propertyBagProvider;
		private readonly IWorkflowTraceProvider _workflowTraceProvider;

		public ChildWorkItemService(
			ILifeCycleProvider lifeCyclProvider,
			IQueueProvider queueProvider,
			IChildWorkItemDataAccess dataAccess,
			IWorkflowService workflowService,
			IWorkItemMetaService workItemMetaService,
			IPropertyBagProvider propertyBagProvider,
			IWorkflowTraceProvider workflowTraceProvider)
		{
			Guard.VerifyArgumentNotNull(lifeCyclProvider, nameof(lifeCyclProvider));
			Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
			Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
			Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));
			Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));
			Guard.VerifyArgumentNotNull(propertyBagProvider, nameof(propertyBagProvider));
			Guard.VerifyArgumentNotNull(workflowTraceProvider, nameof(workflowTraceProvider));

			_lifeCycleProvider = lifeCyclProvider;
			_queueProvider = queueProvider;
			_dataAccess = dataAccess;
			_workflowService = workflowService;
			_workItemMetaService = workItemMetaService;
			_propertyBagProvider = propertyBagProvider;
			_workflowTraceProvider = workflowTraceProvider;
		}

		/// <summary>
		/// Performs validation that the parent work item does not have any errors which would prevent it from having children
		/// and the settings are valid.
		/// </summary>
		/// <param name="session">The Meldanix session</param>
		/// <param name="parentItem">The parent work item which has been placed in a parent queue</param>
		/// <param name="settings">The child work item settings</param>
		/// <exception cref="Exception">Thrown if there is an error with the parent</exception>
		public void AssociateChildWorkItemsPreValidation(ISession session, IWorkItem parentItem, AssociateChildWorkItemsSettings settings)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));
			Guard.VerifyArgumentNotNull(settings, nameof(settings));

			Guard.VerifyArgumentGreaterThanZero(settings.ParentLifeCycleID, nameof(settings.ParentLifeCycleID));
			Guard.VerifyArgumentGreaterThanZero(settings.ParentQueueID, nameof(settings.ParentQueueID));
			Guard.VerifyArgumentGreaterThanZero(settings.ParentCompletionQueueID, nameof(settings.ParentCompletionQueueID));
			Guard.VerifyArgumentGreaterThanZero(settings.ChildLifeCycleID, nameof(settings.ChildLifeCycleID));

			// Same life cycle means children are placed straight into a named queue; different
			// life cycles mean children enter the child life cycle at its own start, so a queue ID
			// there is rejected. Example: parent 5, child 7, child queue 12 fails; parent 5, child
			// 5, child queue 0 fails.
			if (settings.ParentLifeCycleID != settings.ChildLifeCycleID && settings.ChildQueueID != 0)
			{
				throw new Exception("A queue cannot be specified for the child work items if the life cycles are different");
			}
			if (settings.ParentLifeCycleID == settings.ChildLifeCycleID && settings.ChildQueueID == 0)
			{
				throw new Exception("A queue must be specified for the child work items if the life cycles are the same");
			}

			var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, settings.ParentLifeCycleID);
			if (lifeCycle == null)
			{
				throw new Exception($"Unable to find parent life cycle: {settings.ParentLifeCycleID}");
			}

			if (!lifeCycle.IsUnityLifeCycle)
			{
				throw new Exception("The parent life cycle must be a unity life cycle");
			}

			var queues = lifeCycle.GetQueues();
			var parentInitialQueue = queues.Find(settings.ParentQueueID);
			if (parentInitialQueue == null)
			{
				throw new Exception($"Unable to find the parent queue {settings.ParentQueueID} in the life cycle {lifeCycle}");
			}
			var completionQueue = queues.Find(settings.ParentCompletionQueueID);
			if (completionQueue == null)
			{
				throw new Exception($"Unable to find the queue {settings.ParentCompletionQueueID} that the parent work item will be transitioned to when the children are complete in the life cycle {lifeCycle}");
			}

			var parentItemQueues = _queueProvider.GetQueuesForItem(session.DataSourceName, parentItem);
			if (!parentItemQueues.Contains(parentInitialQueue))
			{
				throw new Exception($"The parent work item {parentItem.IdentificationStringShort} is not in the specified parent queue {parentInitialQueue}");
			}

			ILifeCycle childLifeCycle;
			IQueue childInitialQueue;
			// Called only for its validation; it throws if the child life cycle or child queue is
			// missing or not a unity life cycle, and the outputs are discarded.
			GetChildLifeCycleAndQueue(session, settings, out childLifeCycle, out childInitialQueue);
			// Existing children are only tolerated when the caller asks for them to be replaced;
			// otherwise a second association on the same parent is refused.
			if (!settings.DeleteExistingChildWorkItems && _dataAccess.IsParentAssociatedWithChildren(session.DataSourceName, parentItem))
			{
				throw new Exception("The parent item " + parentItem.IdentificationStringShort + " already has child work items associated with it");
			}

			// verify the parent does not already have a parent
			IParentWorkItemInfo grandParent = _dataAccess.GetParentForChildWorkItem(session.DataSourceName, parentItem);
			if (grandParent != null)
			{
				throw new Exception($"The parent item {parentItem.IdentificationStringShort} is a child of an existing parent {grandParent.ID}");
			}

		}

		/// <summary>
		/// Associates child work items to a parent work item after performing pre-validation on the parent item
		/// </summary>
		/// <param name="session">The Meldanix session</param>
		/// <param name="parentItem">The parent work item which has been placed in a parent queue</param>
		/// <param name="childItemList">List of the child work items to associate</param>
		/// <param name="settings">The child work item settings</param>
		/// <exception cref="Exception">Thrown if there is an error with the parent</exception>
		public void AssociateChildWorkItems(ISession session, IWorkItem parentItem, IEnumerable<IWorkItem> childItemList, AssociateChildWorkItemsSettings settings)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));
			Guard.VerifyArgumentNotNull(childItemList, nameof(childItemList));
			Guard.VerifyArgumentNotNull(settings, nameof(settings));

			// An empty list is rejected before any validation or database work, so First() below
			// always has an element.
			if (!childItemList.Any())
			{
				throw new Exception("Unable to associate children to parent work item because no children have been specified");
			}

			// Validation runs before anything is deleted or written, so a bad setting leaves
			// existing children and associations untouched.
			AssociateChildWorkItemsPreValidation(session, parentItem, settings);
			// All children must share the work item type of the first one and that of the child
			// life cycle.
			var childWorkItemType = childItemList.First().WorkItemType;
			foreach (var childItem in childItemList)
			{
				if (childItem.WorkItemType != childWorkItemType)
				{
					throw new Exception("The children are not all of the same work item content type");
				}
			}

			var parentLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, settings.ParentLifeCycleID);
			if (parentLifeCycle == null)
			{
				throw new Exception($"Unable to find parent life cycle: {settings.ParentLifeCycleID}");
			}

			ILifeCycle childLifeCycle;
			IQueue childInitialQueue;
			GetChildLifeCycleAndQueue(session, settings, out childLifeCycle, out childInitialQueue);
			if (childLifeCycle.WorkItemType != childWorkItemType)
			{
				throw new Exception($"The children {childWorkItemType} is not the same work item content type of the life cycle {childLifeCycle.WorkItemType}");
			}

			// Every child is checked before any write, so one already-linked child aborts the
			// whole call with nothing changed.
			foreach (var childItem in childItemList)
			{
				// verify the child doesn't already have a parent
				IParentWorkItemInfo parentWorkItemInfo = _dataAccess.GetParentForChildWorkItem(session.DataSourceName, childItem);
				if (parentWorkItemInfo != null)
				{
					throw new Exception($"The child work item {childItem.IdentificationStringShort} is already associated with the parent item {parentWorkItemInfo.ID}");
				}
			}

			// The batch ID is read before the old associations are deleted because deleting them
			// removes the record it is looked up from; children still annotated with this batch
			// need it to be cleared.
			long batchIDForOldChildren = 0;
			List<IWorkItem> oldChildrenWorkItems = new List<IWorkItem>();
			if (settings.DeleteExistingChildWorkItems)
			{
				// the batch ID is linked to child item annotations, record it here in case we still have children
				// so we can properly remove those annotations
				WorkItemID customWorkItemId = new WorkItemID(parentItem.WorkItemType, parentItem.ID, parentItem.ClassID, null);
				batchIDForOldChildren = _dataAccess.GetBatchIdForParentItem(session.DataSourceName, customWorkItemId);

				// Children whose work item can no longer be found are skipped here, but their
				// associations are still removed by the batch deletion below.
				foreach (IChildWorkItemInfo oldChild in _dataAccess.GetChildWorkItems(session.DataSourceName, parentItem, ChildWorkItemCompleteStatus.All))
				{
					IWorkItem oldChildItem = _workItemMetaService.FindWorkItem(session, oldChild.ID);

					if (oldChildItem != null)
					{
						oldChildrenWorkItems.Add(oldChildItem);
					}
				}

				// Associations are removed before the old child items are deleted, so no
				// association row is left pointing at a deleted item if a deletion fails partway
				// through.
				_dataAccess.DeleteParentChildAssociations(session.DataSourceName, batchIDForOldChildren);

				foreach (IWorkItem oldChild in oldChildrenWorkItems)
				{
					_workItemMetaService.DeleteWorkItem(session, oldChild);
				}
			}

			Trace(session, $"Associating {childItemList.Count()} child items to {parentItem.IdentificationStringShort}...");
			// Associations for all children are written in one call before any child enters
			// workflow; if routing any child fails, the catch below removes these associations for
			// the whole parent.
			_dataAccess.AssociateChildWorkItems(session.DataSourceName, parentItem, childItemList, session.UserID, settings);

			// add each to the life cycle and the add workflow information and set their source item to be the parent
			foreach (var childItem in childItemList)
			{
				try
				{
					// Reference comparison: GetChildLifeCycleAndQueue returns the same parent life
					// cycle object when the IDs match, so this branch follows the settings' life
					// cycle IDs.
					if (parentLifeCycle != childLifeCycle)
					{
						Trace(session, $"Adding child item {childItem.IdentificationStringShort} to life cycle {childLifeCycle} for parent item {parentItem.IdentificationStringShort}...");
						_workflowService.AddWorkItemToLifeCycle(session, childItem, childLifeCycle, Enumerable.Empty<SuspendedTaskType>());
					}
					else
					{
						Trace(session, $"Adding child item {childItem.IdentificationStringShort} to life cycle {childLifeCycle} and queue {childInitialQueue} for parent item {parentItem.IdentificationStringShort}...");
						// An empty set of allowed suspended task types is passed so that no
						// suspended task types are allowed when the child is added to the queue.
						childInitialQueue.AddWorkItem(
							session,
							childItem,
							new AddWorkItemSettings
							{
								AllowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>()
							});
					}


					if (settings.CopyPersistPropBagToChildWorkItems)
					{
						Trace(session, $"Copying persistent property bag contents from {parentItem.IdentificationStringShort} to {childItem.IdentificationStringShort}...");
						var parentPropbag = _propertyBagProvider.GetWorkItemPersistentPropertyBag(session, parentLifeCycle.ID, parentItem);
						// The child bag is only opened when there is something to copy; the parent
						// bag is reread for every child.
						if (parentPropbag.Count > 0)
						{
							var childPropbag = _propertyBagProvider.GetWorkItemPersistentPropertyBag(session, childLifeCycle.ID, childItem);
							parentPropbag.CopyTo(childPropbag);
						}
					}
				}
				catch (Exception e)
				{
					Trace(session, "Failed to add child work item " + childItem.IdentificationStringShort + " to workflow");
					Trace(session, e);
					try
					{

						_dataAccess.DeleteParentChildAssociations(session.DataSourceName, new WorkItemID(parentItem.WorkItemType, parentItem.ID, parentItem.ClassID, null));
					}
					catch (Exception e2)
					{
						Trace(session, "Failed to clean up parent to child associations");
						Trace(session, e2);
					}

					throw;
				}
			}
		}

		private void GetChildLifeCycleAndQueue(ISession session, AssociateChildWorkItemsSettings settings, out ILifeCycle childLifeCycle, out IQueue childInitialQueue)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(settings, nameof(settings));

			var parentLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, settings.ParentLifeCycleID);
			if (parentLifeCycle == null)
			{
				throw new Exception($"Unable to find parent life cycle: {settings.ParentLifeCycleID}");
			}

			var queues = parentLifeCycle.GetQueues();

			// When life cycles match the child queue must belong to the parent life cycle;
			// otherwise the child queue is null and callers must not use it.
			if (settings.ParentLifeCycleID == settings.ChildLifeCycleID)
			{
				childLifeCycle = parentLifeCycle;
				childInitialQueue = queues.Find(settings.ChildQueueID);
				if (childInitialQueue == null)
				{
					throw new Exception($"Unable to find the child queue {settings.ChildQueueID} in the life cycle {parentLifeCycle}");
				}
			}
			else
			{
				childLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, settings.ChildLifeCycleID);
				if (childLifeCycle == null)
				{
					throw new Exception($"Unable to find child life cycle: {settings.ChildLifeCycleID}");
				}

				if (!childLifeCycle.IsUnityLifeCycle)
				{
					throw new Exception("The child life cycle must be a unity life cycle");
				}
				childInitialQueue = null;
			}
		}

		/// <summary>
		/// Sets the specified child item of the work item to complete.  Note if all of the children become complete and the complete queue
		/// is not the current queue of the parent the parent will be transitioned to the complete queue defined in the AssociateChildWorkItemsSettings(). If the complete queue is the same as the parent queue then the parent
		/// state will be set to complete.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The parent item</param>
		/// <param name="childWorkItemInfo">Details about the child workitem from the child work item service</param>
		/// <param name="settings">The child work item settings</param>
		/// <exception cref="Exception">Thrown if the child does not have a parent</exception>
		public void SetChildWorkItemAsComplete(ISession session, IWorkItem parentItem, IChildWorkItemInfo childWorkItemInfo, SetCompleteChildWorkItemsSettings settings)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));
			Guard.VerifyArgumentNotNull(childWorkItemInfo, nameof(childWorkItemInfo));
			Guard.VerifyArgumentNotNull(settings, nameof(settings));

			var parentId = new WorkItemID(parentItem.WorkItemType, parentItem.ID, parentItem.ClassID, null);

			// The stored parent of the child must match the given parent on ID, class ID and work
			// item type before anything is marked complete.
			IParentWorkItemInfo currentParentChildInfo = _dataAccess.GetParentForChildWorkItem(session.DataSourceName, childWorkItemInfo.ID);
			if (currentParentChildInfo == null)
			{
				throw new Exception($"The child item {childWorkItemInfo.ID} does not have a parent");
			}

			if (currentParentChildInfo.ID.ID != parentItem.ID ||
			    currentParentChildInfo.ID.ClassID != parentItem.ClassID ||
			    currentParentChildInfo.ID.WorkItemType != parentItem.WorkItemType)
			{
				throw new Exception($"The parent of child item {childWorkItemInfo.ID} is {currentParentChildInfo.ID} and not {parentItem.IdentificationStringShort}");
			}

			// the parent to child batch is annotated in the child item. If they are different then the parent item is not really the child/parent
			var parentBatchId = currentParentChildInfo.BatchId;
			if (parentBatchId == 0 || childWorkItemInfo.BatchId != parentBatchId)
			{
				throw new Exception($"Child item {childWorkItemInfo.ID} is not a child of {parentItem.IdentificationStringShort}");
			}

			Trace(session, $"Setting child item {childWorkItemInfo.ID} of parent {parentItem.IdentificationStringShort} to complete");
			_dataAccess.SetChildWorkItemAsComplete(session.DataSourceName, parentId, childWorkItemInfo.ID, session.UserID, settings);

			// if all children are complete... 
			var childItems = GetChildWorkItemIdsForParentItem(session, parentId, ChildWorkItemCompleteStatus.IsIncomplete);
			if (!childItems.Any())
			{
				Trace(session, $"All children of parent item " + parentItem.IdentificationStringShort + " are complete");
				_dataAccess.RemoveChildItemsInProgressFlagFromParentItem(session.DataSourceName, currentParentChildInfo);

				var queue = _queueProvider.GetQueue(session.DataSourceName, currentParentChildInfo.QueueID);
				if (queue == null)
				{
					throw new Exception($"Unable to find queue {currentParentChildInfo.QueueID} the parent item {parentItem.IdentificationStringShort} should be in");
				}
				var completionQueue = _queueProvider.GetQueue(session.DataSourceName, currentParentChildInfo.CompleteQueueID);
				if (completionQueue == null)
				{
					throw new Exception($"Unable to find queue {currentParentChildInfo.CompleteQueueID} to transition parent item to ({parentItem.IdentificationStringShort})");
				}
				// When the completion queue is the parent's current queue no transition is made;
				// only the in-progress flag is removed.
				if (queue != completionQueue)
				{
					// just transition the parent to the completion queue. This will send emails and add task events which do not need to occur (but are not harmful)
					queue.TransitionWorkItem(session, completionQueue, parentItem, Enumerable.Empty<SuspendedTaskType>());
				}
			}
		}

		/// <summary>
		/// Deletes the children of the parent work item.  The child work item must be an instance of the same kind of work item 
		/// as the parent.  This method does not delete the parent work item.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The parent item</param>
		/// <returns>true if one or more child work items were deleted, false if there were no children</returns>
		public bool DeleteChildrenAndAssociations(ISession session, IWorkItem parentItem)
		{

			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));

			bool ret = false;

			var childIDs = _dataAccess.GetChildWorkItems(session.DataSourceName, parentItem, ChildWorkItemCompleteStatus.All);

			foreach (IChildWorkItemInfo childItemId in childIDs)
			{
				var childItem = _workItemMetaService.FindWorkItem(session, childItemId.ID);
				if (childItem != null)
				{
					_workItemMetaService.DeleteWorkItem(session, childItem);
				}
				// True is returned for every association found, even if its work item could no
				// longer be found and nothing was deleted.
				ret = true;
			}

			if (ret)
			{
				var parentInfo = _dataAccess.GetParentInfoForWorkItem(session.DataSourceName, parentItem);
				if (parentInfo != null)
				{
					_dataAccess.RemoveChildItemsInProgressFlagFromParentItem(session.DataSourceName, parentInfo);
				}
			}
			// Associations are removed whether or not any children existed, so stale rows are
			// cleared too.
			_dataAccess.DeleteParentChildAssociations(session.DataSourceName, parentItem);
			return ret;
		}

		/// <summary>
		/// Attempts to get the parent work item 
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="childItem">The child item</param>
		/// <returns>The parent work item or null if there is no parent</returns>
		public IWorkItem GetParentForChildWorkItem(ISession session, IWorkItem childItem)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(childItem, nameof(childItem));

			WorkItemID childItemId = new WorkItemID(childItem.WorkItemType, childItem.ID, childItem.ClassID, null);
			return GetParentForChildWorkItemId(session, childItemId);
		}

		/// <summary>
		/// Attempts to get the parent work item 
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="childItemId">The child item</param>
		/// <returns>The parent work item or null if there is no parent</returns>
		public IWorkItem GetParentForChildWorkItemId(ISession session, WorkItemID childItemId)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			IParentWorkItemInfo parentInfo = _dataAccess.GetParentForChildWorkItem(session.DataSourceName, childItemId);
			if (parentInfo != null)
			{
				return _workItemMetaService.FindWorkItem(session, parentInfo.ID);
			}
			return null;
		}

		/// <summary>
		/// Gets the name of child work item's parent work item and if the parent has incomplete children
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="childItem">The child work item</param>
		/// <param name="parentName">The outputted parent name if there is one</param>
		/// <param name="parentHasIncompleteChildren">If the parent has incomplete children</param>
		/// <param name="parentLifeCycle">Outputs the current life cycle of the parent if the child item has a parent</param>
		/// <returns>If the child item has a parent</returns>
		public bool GetParentNameAndStatusForChildWorkItem(ISession session, IWorkItem childItem, out string parentName, out bool parentHasIncompleteChildren, out ILifeCycle parentLifeCycle)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(childItem, nameof(childItem));

			WorkItemID childItemId = new WorkItemID(childItem.WorkItemType, childItem.ID, childItem.ClassID, null);
			IParentWorkItemInfo parentInfo = _dataAccess.GetParentForChildWorkItem(session.DataSourceName, childItemId);
			if (parentInfo != null)
			{
				parentHasIncompleteChildren = _dataAccess.DoesParentItemHaveIncompleteChildren(session.DataSourceName, parentInfo);
				// The first lookup passes true and the second does not; a parent found only by the
				// second lookup is reported as restricted, and one found by neither as invalid.
				var parent = _workItemMetaService.FindWorkItem(session, parentInfo.ID, true);
				if (parent == null)
				{
					var res = _workItemMetaService.FindWorkItem(session, parentInfo.ID);
					if (res == null)
						parentName = Strings.GetString("STR_RC_INVALID");
					else
						parentName = Strings.GetString("STR_RC_RESTRICTED");
				}
				else
					parentName = parent.Name;
				// Only reached when a parent association exists; the life cycle comes from the
				// association record, not from the parent item itself.
				parentLifeCycle = _lifeCycleProvider.GetLifeCycle(session, parentInfo.LifeCycleID);
				return true;
			}
			else
			{
				parentName = string.Empty;
				parentHasIncompleteChildren = false;
				parentLifeCycle = null;
				return false;
			}
		}
		/// <summary>
		/// Determines if the parent work item is in child/parent life cycle
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The parent item</param>
		/// <returns>The life cycle ID or 0 if there is none</returns>
		public long LifeCycleWhereThisIsAParent(ISession session, IWorkItem parentItem)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));

			IParentWorkItemInfo parentInfo = _dataAccess.GetParentInfoForWorkItem(session.DataSourceName, parentItem);
			if (parentInfo == null)
				return 0;
			return parentInfo.LifeCycleID;
		}

		/// <summary>
		/// Gets the child work item info
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The parent work item</param>
		/// <param name="childItem">The child work item</param>
		/// <returns>The child work item info or null if the child is not in the system</returns>
		public IChildWorkItemInfo GetChildWorkItemInfo(ISession session, IWorkItem parentItem, IWorkItem childItem)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));
			Guard.VerifyArgumentNotNull(childItem, nameof(childItem));

			return _dataAccess.GetChildWorkItemInfo(session.DataSourceName, parentItem, new WorkItemID(childItem.WorkItemType, childItem.ID, childItem.ClassID, null));
		}

		/// <summary>
		/// Gets the child work item info
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The parent work item</param>
		/// <param name="childItemId">The child work item ID</param>
		/// <returns>The child work item info or null if the child is not in the system</returns>
		public IChildWorkItemInfo GetChildWorkItemInfo(ISession session, IWorkItem parentItem, WorkItemID childItemId)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));

			return _dataAccess.GetChildWorkItemInfo(session.DataSourceName, parentItem, childItemId);
		}

		/// <summary>
		/// Gets the IDs of the child work items for a parent item.  The IDs are always the same work item type as the parent item.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The item to get the child work items for</param>
		/// <param name="childStatus">The status of the child work items that will be returned</param>
		/// <returns>The list of child item IDs or empty list if there are none</returns>
		public IEnumerable<IChildWorkItemInfo> GetChildWorkItemIdsForParentItem(ISession session, IWorkItem parentItem, ChildWorkItemCompleteStatus childStatus)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));

			return GetChildWorkItemIdsForParentItem(session, new WorkItemID(parentItem.WorkItemType, parentItem.ID, parentItem.ClassID, null), childStatus);
		}

		/// <summary>
		/// Gets the IDs of the child work items for a parent item.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItemId">The item to get the child work items for</param>
		/// <param name="childStatus">The status of the child work items that will be returned</param>
		/// <returns>The list of child work item IDs or empty list if there are none</returns>
		public IEnumerable<IChildWorkItemInfo> GetChildWorkItemIdsForParentItem(ISession session, WorkItemID parentItemId, ChildWorkItemCompleteStatus childStatus)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			return _dataAccess.GetChildWorkItems(session.DataSourceName, parentItemId, childStatus);
		}

		/// <summary>
		/// Marks all of the child items of the parent item complete in preperation of complete the parent item.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="parentItem">The parent work item</param>
		/// <exception cref="Exception">Thrown if the action fails</exception>
		public void MarkAllChildWorkItemsAsAutoComplete(ISession session, IWorkItem parentItem)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(parentItem, nameof(parentItem));


			var parentItemID = new WorkItemID(parentItem.WorkItemType, parentItem.ID, parentItem.ClassID, null);
			_dataAccess.SetAllChildItemsAsParentAutoComplete(session.DataSourceName, parentItemID, session.UserID);
		}

		/// <summary>
		/// Updates the workitem status if it is a child of another workitem.
		/// </summary>
		/// <param name="session">Session of the workitem</param>
		/// <param name="content">Child workitem</param>
		/// <param name="lifecycleID">LifecycleID that the workitem is in.</param>
		/// <param name="status">Workitem status to be updated.</param>
		/// <exception cref="Exception">Thrown if the parent work item cannot be found.</exception>
		public void UpdateWorkItemStatusIfItIsAChild(ISession session, IWorkItem content, long lifecycleID, ChildWorkItemCompleteStatus status)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(content, nameof(content));
			Guard.VerifyArgumentGreaterThanZero(lifecycleID, nameof(lifecycleID));

			IChildWorkItemInfo childWorkItemInfo = _dataAccess.GetChildWorkItemInLifeCyclet(session.DataSourceName, content, lifecycleID);

			// if not a child or if the status was auto_complete then return
			if (childWorkItemInfo == null || childWorkItemInfo.Status != ChildWorkItemCompleteStatus.IsIncomplete)
			{
				return;
			}

			IParentWorkItemInfo currentParentChildInfo = _dataAccess.GetParentForChildWorkItem(session.DataSourceName, childWorkItemInfo.ID);
			if (currentParentChildInfo == null)
			{
				return;
			}

			WorkItemID childId = childWorkItemInfo.ID;
			WorkItemID parentId = currentParentChildInfo.ID;

			// The status is written before counting incomplete children, so this child's new
			// status is already reflected in the count below.
			_dataAccess.UpdateChildWorkItemStatus(session.DataSourceName, parentId, childId, session.UserID, status);

			if (status != ChildWorkItemCompleteStatus.IsIncomplete)
				this.Trace(session, "Child is auto-complete. Should we complete Parent?");

			var parentItem = _workItemMetaService.FindWorkItem(session, currentParentChildInfo.ID);

			// A missing parent throws after the child status has already been updated; that update
			// is not reversed.
			if (parentItem == null)
			{
				throw new Exception($"Failed to find the WorkItemContent for parent ID {currentParentChildInfo.ID} ");
			}

			// This completion check repeats the one in SetChildWorkItemAsComplete; a change to one
			// should be matched in the other.
			var childItems = GetChildWorkItemIdsForParentItem(session, parentId, ChildWorkItemCompleteStatus.IsIncomplete);
			if (!childItems.Any())
			{
				Trace(session, $"All children of parent item " + parentItem.IdentificationStringShort + " are complete");
				_dataAccess.RemoveChildItemsInProgressFlagFromParentItem(session.DataSourceName, currentParentChildInfo);

				var queue = _queueProvider.GetQueue(session.DataSourceName, currentParentChildInfo.QueueID);
				if (queue == null)
				{
					throw new Exception($"Unable to find queue {currentParentChildInfo.QueueID} the parent item {parentItem.IdentificationStringShort} should be in");
				}
				var completionQueue = _queueProvider.GetQueue(session.DataSourceName, currentParentChildInfo.CompleteQueueID);
				if (completionQueue == null)
				{
					throw new Exception($"Unable to find queue {currentParentChildInfo.CompleteQueueID} to transition parent item to ({parentItem.IdentificationStringShort})");
				}
				if (queue != completionQueue)
				{
					// just transition the parent to the completion queue. This will send emails and add task events which do not need to occur (but are not harmful)
					queue.TransitionWorkItem(session, completionQueue, parentItem, Enumerable.Empty<SuspendedTaskType>());
				}
			}
		}

		private void Trace(ISession session, string message)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			// Message is deliberately left unchecked, so a null message is passed to the trace as
			// is.
			Guard.DoNotVerify(message);

			var wfTrace = _workflowTraceProvider.GetWorkflowTrace(session);
			wfTrace.Write(message);
		}

		private void Trace(ISession session, Exception e)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(e, nameof(e));

			var wfTrace = _workflowTraceProvider.GetWorkflowTrace(session);
			wfTrace.Write(e.ToString());
		}

	}
}
