/*
 * Looks up work items, collects the tasks available to a set of work items, deletes and undeletes
 * work items, and finds the life cycles and initial queues tied to a work item type. GetTasks
 * counts how many of the given work items each queue holds and keeps only queues that hold all of
 * them. For each kept queue it gathers that queue's ad hoc tasks, filters them and orders them,
 * and it adds the system tasks for the whole set. DeleteWorkItem and UndeleteWorkItem adjust
 * legacy statuses before toggling availability, and the delete also marks a child item as deleted
 * in its parent. GetInitialQueuesForWorkItemType builds on GetLifeCyclesForWorkItemType, which
 * uses the keys of GetLifeCyclesForWorkItemTypeWithAssociations. That method merges legacy
 * associations with Unity ones.
 */
using Meldanix.Expressions;
using Meldanix.Workflow;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Core.EqualityComparers;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Default implementation of <see cref="IWorkItemService"/>.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IWorkItemService))]
    internal class WorkItemService : IWorkItemService
    {
        private readonly IQueueProvider _queueProvider;
        private readonly ITaskListProvider _taskListProvider;
        private readonly IFilterRuleService _filterRuleService;
        private readonly IWorkItemMetaService _workItemMetaService;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkItemService"/> class.
        /// </summary>
        /// <param name="queueProvider">The queue provider.</param>
        /// <param name="taskListProvider">The task list provider.</param>
        /// <param name="filterRuleService">The filter rule service.</param>
        /// <param name="workItemMetaService">The work item meta service.</param>
        public WorkItemService(IQueueProvider queueProvider,
            ITaskListProvider taskListProvider,
            IFilterRuleService filterRuleService,
            IWorkItemMetaService workItemMetaService)
        {
            // Each injected dependency is checked here, so later methods use the fields without
            // their own null checks.
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(taskListProvider, nameof(taskListProvider));
            Guard.VerifyArgumentNotNull(filterRuleService, nameof(filterRuleService));
            Guard.VerifyArgumentNotNull(workItemMetaService, nameof(workItemMetaService));

            this._queueProvider = queueProvider;
            this._taskListProvider = taskListProvider;
            this._filterRuleService = filterRuleService;
            this._workItemMetaService = workItemMetaService;
        }

        /// <inheritdoc/>
        public IWorkItem GetWorkItem(ISession session, WorkItemType workItemType, long workItemID, long workItemClassID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(workItemID);
            Guard.DoNotVerify(workItemClassID);
            return _workItemMetaService.FindWorkItem(session, workItemType, workItemID, workItemClassID, true);
        }

        /// <inheritdoc/>
        public IWorkItem GetWorkItem(ISession session, WorkItemID id)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            return _workItemMetaService.FindWorkItem(session, id, true);
        }

        /// <inheritdoc/>
        public WorkItemAdHocAndSystemTasks GetTasks(ISession session,
            long? queueID,
            IEnumerable<IWorkItem> workItems)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queueID);
            Guard.VerifyArgumentNotNull(workItems, nameof(workItems));

            // Both dictionaries use QueueComparer to decide when two queue objects are the same
            // key, so a queue returned separately for each work item can add to one count.
            Dictionary<IQueue, IEnumerable<ITaskList>> queueTaskLists = new Dictionary<IQueue, IEnumerable<ITaskList>>(
                new QueueComparer());
            IEnumerable<ITaskList> systemTasks = Enumerable.Empty<ITaskList>();
            // An empty work item set skips every provider call and returns an empty queue map and
            // no system tasks. The set is enumerated several times below, so it should yield the
            // same items on each pass.
            if (workItems.Any())
            {
                // Checks to see which Queues contain all of the WorkItems to get the Queues that all
                // of the WorkItems are on.
                Dictionary<IQueue, int> queueCountDict = new Dictionary<IQueue, int>(new QueueComparer());
                foreach (IWorkItem wi in workItems)
                {
                    IEnumerable<IQueue> queues = _queueProvider.GetQueuesForItem(session.DataSourceName, wi);
                    foreach (IQueue queue in queues)
                    {
                        // A null queueID counts every queue. Otherwise only the queue with that ID
                        // is counted, so the result holds at most that one queue.
                        if (queueID == null || queueID.Value == queue.ID)
                        {
                            int queueCount;
                            // The count is the number of work items for which the provider
                            // returned this queue. For example, with three items, queue A returned
                            // for all three reaches 3 and queue B returned for two reaches 2.
                            if (!queueCountDict.TryGetValue(queue, out queueCount))
                            {
                                queueCount = 1;
                            }
                            else
                            {
                                queueCount++;
                            }
                            queueCountDict[queue] = queueCount;
                        }
                    }
                }

                foreach (KeyValuePair<IQueue, int> queueCount in queueCountDict)
                {
                    // Only queues whose count equals the number of work items are kept. In the
                    // example above, A passes and B is dropped. A queue returned twice for one
                    // item, or a repeated item, also raises the count.
                    if (queueCount.Value == workItems.Count())
                    {
                        IQueue queue = queueCount.Key;
                        // The queue is fetched again through this session, and a queue for which
                        // GetQueue returns null is left out of the result.
                        if (_queueProvider.GetQueue(session, queue.ID) != null)
                        {
                            var adHocTasks = queue.GetAdHocUserTasks(session);
                            // The ad hoc tasks are filtered against the whole work item set, not
                            // against a single item, before being put in the user's order.
                            var filteredTasks = _filterRuleService.Filter(session, queue, adHocTasks, workItems);
                            queueTaskLists[queue] = queue.GetAdhocTasksInUserOrder(session, filteredTasks);
                        }
                    }
                }

                // System tasks are gathered for all the work items, whatever queueID was given.
                systemTasks = _taskListProvider.GetSystemTasks(session, workItems);
            }

            return new WorkItemAdHocAndSystemTasks(queueTaskLists, systemTasks);
        }

        /// <inheritdoc/>
        public void DeleteWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            // The child work item service is taken from the global service provider at call time
            // rather than injected.
            IChildWorkItemService childWorkItemService = Common.Core.ServiceProvider.GetRequiredService<IChildWorkItemService>();
            IWorkItem parentWorkItem = childWorkItemService.GetParentForChildWorkItem(session, workItem);

            // A parent is found only when the item is a child. The child's completion status is
            // then set to Deleted under the life cycle ID recorded in the child info.
            if (parentWorkItem != null)
            {
                IChildWorkItemInfo childInfo = childWorkItemService.GetChildWorkItemInfo(session, parentWorkItem, workItem);
                childWorkItemService.UpdateWorkItemStatusIfItIsAChild(session, workItem, childInfo.LifeCycleID, ChildWorkItemCompleteStatus.Deleted);
            }

            if (workItem.WorkItemType == WorkItemType.Legacy)
            {
                if (workItem is ILegacyWorkItem legacyItem)
                {
                    // Only the passed object's in-memory status is set here, and only when it
                    // implements ILegacyWorkItem.
                    legacyItem.Status = (long)LegacyWorkItemStatus.Deleted;
                }

                ILegacyQueueDataAccess legacyQueueDataAccess = Common.Core.ServiceProvider.GetRequiredService<ILegacyQueueDataAccess>();
                ILegacyWorkItemDataAccess legacyWorkItemDataAccess = Common.Core.ServiceProvider.GetRequiredService<ILegacyWorkItemDataAccess>();
                // These are the legacy work items stored for the document with this ID. Items
                // already marked Deleted are skipped, so only changed rows are written.
                foreach (ILegacyWorkItem childLegacyItem in legacyWorkItemDataAccess.GetWorkItemsForDocument(session, workItem.ID))
                {
                    if (childLegacyItem.Status != Convert.ToInt64(LegacyWorkItemStatus.Deleted))
                    {
                        // We need to ensure that this unacknowledged work item will be
                        // excluded from the queue document table
                        childLegacyItem.Status = Convert.ToInt64(LegacyWorkItemStatus.Deleted);
                        legacyQueueDataAccess.UpdateWorkItem(session.DataSourceName, childLegacyItem);
                    }
                }
            }

            // Both legacy and non-legacy items end by being marked unavailable by ID, class ID and
            // type.
            MakeWorkItemUnvailable(session, workItem);
        }

        /// <inheritdoc/>
        public void UndeleteWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            if (workItem.WorkItemType == WorkItemType.Legacy)
            {
                if (workItem is ILegacyWorkItem legacyItem)
                {
                    legacyItem.Status = (long)LegacyWorkItemStatus.NotAcknowledged;
                }

                ILegacyQueueDataAccess legacyQueueDataAccess = Common.Core.ServiceProvider.GetRequiredService<ILegacyQueueDataAccess>();
                ILegacyWorkItemDataAccess legacyWorkItemDataAccess = Common.Core.ServiceProvider.GetRequiredService<ILegacyWorkItemDataAccess>();
                // Every legacy work item for the document is reset to NotAcknowledged, with no
                // check of its current status.
                foreach (ILegacyWorkItem childLegacyItem in legacyWorkItemDataAccess.GetWorkItemsForDocument(session, workItem.ID))
                {
                    childLegacyItem.Status = Convert.ToInt64(LegacyWorkItemStatus.NotAcknowledged);
                    legacyQueueDataAccess.UpdateWorkItem(session.DataSourceName, childLegacyItem);
                }
            }

            // Availability is restored with the same ID, class ID and type key used when deleting.
            MakeWorkItemAvailable(session, workItem);
        }

        private void MakeWorkItemUnvailable(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            IUnityWorkItemDataAccess itemAccess = Common.Core.ServiceProvider.GetRequiredService<IUnityWorkItemDataAccess>();
            itemAccess.MakeWorkItemUnavailable(session, workItem.ID, workItem.ClassID, workItem.WorkItemType);
        }

        private void MakeWorkItemAvailable(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            IUnityWorkItemDataAccess itemAccess = Common.Core.ServiceProvider.GetRequiredService<IUnityWorkItemDataAccess>();
            itemAccess.MakeWorkItemAvailable(session, workItem.ID, workItem.ClassID, workItem.WorkItemType);
        }

        /// <inheritdoc/>
        public ICoreObjectList<ILifeCycle> GetLifeCyclesForWorkItemType(string dataSourceName, WorkItemType workItemType, long itemTypeID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(itemTypeID);
            // The list is built from the dictionary's keys, so each life cycle appears once.
            return new Common.Core.CoreObjectList<ILifeCycle>(
                GetLifeCyclesForWorkItemTypeWithAssociations(dataSourceName, workItemType, itemTypeID).Keys);
        }

        /// <inheritdoc/>
        public IReadOnlyDictionary<ILifeCycle, LifeCycleAssociatedItemType> GetLifeCyclesForWorkItemTypeWithAssociations(string dataSourceName, WorkItemType workItemType, long itemTypeID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(itemTypeID);
            // The cache supplies two separate maps from life cycle ID to associated item types,
            // one legacy and one Unity. The provider supplies the life cycle objects that those
            // IDs are resolved against.
            Internal.IDataSourceCache cache = Common.Core.ServiceProvider.GetRequiredService<Internal.IDataSourceCache>();
            var result = Common.Core.ServiceProvider.GetRequiredService<ILifeCycleProvider>()
                .GetLifeCycles(dataSourceName);
            var lifeCycles = new Dictionary<ILifeCycle, LifeCycleAssociatedItemType>();

            // The old way to get lifecycles... we need to keep this somewhat for backward
            // compatibility and catching lifecycles that are attached by folder instead of properly
            // associated with the document type.
            if (workItemType == WorkItemType.Legacy || workItemType == WorkItemType.None)
            {
                // This pass runs for Legacy and for None. For each legacy life cycle ID, only the
                // first association whose ItemTypeID matches is used.
                foreach (var kvp in cache.GetLegacyLifeCycleIdToAssociatedItemTypes(dataSourceName))
                {
                    foreach (LifeCycleAssociatedItemType assocType in kvp.Value)
                    {
                        if (assocType.ItemTypeID == itemTypeID)
                        {
                            var lifeCycle = result.Find(kvp.Key);
                            // A life cycle that is missing from the provider's list or is disabled
                            // ends the search for that ID without adding it.
                            if (lifeCycle == null || lifeCycle.IsDisabled)
                            {
                                break;
                            }

                            lifeCycles[lifeCycle] = assocType;
                            break;
                        }
                    }
                }
            }

            // This is how you should get Unity lifecycles...
            var unityLifeCycles = cache.GetUnityLifeCycleIdToAssociatedItemTypes(dataSourceName);
            // Only life cycles whose WorkItemType equals the requested type are considered here,
            // so for None this means life cycles typed None.
            foreach (ILifeCycle lifeCycle in result.Where(o => o.WorkItemType == workItemType))
            {
                if (!lifeCycle.IsDisabled && unityLifeCycles.TryGetValue(lifeCycle.ID, out var associatedTypes))
                {
                    foreach (LifeCycleAssociatedItemType assocType in associatedTypes)
                    {
                        if (assocType.ItemTypeID == itemTypeID)
                        {
                            // This assignment overwrites any legacy entry for the same life cycle.
                            // If a life cycle matched in both passes, the Unity association is the
                            // one returned.
                            lifeCycles[lifeCycle] = assocType;
                            break;
                        }
                    }
                }
            }

            return lifeCycles;
        }

        /// <inheritdoc/>
        public ICoreObjectList<IQueue> GetInitialQueuesForWorkItemType(string dataSourceName, WorkItemType workItemType, long itemTypeID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(itemTypeID);

            var lifeCycles = GetLifeCyclesForWorkItemType(dataSourceName, workItemType, itemTypeID);
            // A null or empty life cycle list gives an empty queue list.
            if (lifeCycles != null && lifeCycles.HasItems())
            {
                // Life cycles without an initial queue are skipped. The Select does not remove
                // duplicates, so two life cycles sharing an initial queue list it twice.
                return new Common.Core.CoreObjectList<IQueue>(
                    lifeCycles.Where(o => o.InitialQueue != null)
                    .Select(o => o.InitialQueue));
            }

            return new Common.Core.CoreObjectList<IQueue>();
        }
    }
}
