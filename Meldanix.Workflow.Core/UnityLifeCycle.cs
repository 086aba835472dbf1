/*
 * UnityLifeCycle is a life cycle whose per-work-item state is held behind an
 * IUnityWorkItemDataAccess. It reads its type, class and ownership limit straight from the
 * lifecycle data object, and gets its associated item types from the data source cache. Each work
 * item query or update checks its arguments and then forwards to the data access, passing this
 * life cycle so the lookup is scoped to it. Queue IDs that come back are turned into IQueue
 * objects through the queue provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using Meldanix.Core;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Common;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Data;

namespace Meldanix.Workflow.Core
{
    internal class UnityLifeCycle : LifeCycle, IUnityLifeCycle
    {
        /// <summary>
        /// Kept for turning a queue ID found by the data access into an IQueue in
        /// GetQueueContainingWorkItem.
        /// </summary>
        private readonly IQueueProvider _queueProvider;
        private readonly IDataSourceCache _dataSourceCache;
        /// <summary>
        /// Only this class gets this dependency, since the base constructor is not given it; every
        /// work item method below goes through it.
        /// </summary>
        private readonly IUnityWorkItemDataAccess _unityWorkItemDataAccess;

        /// <summary>
        /// Eight of the nine arguments go to the base constructor, and this class keeps three of
        /// them.
        /// </summary>
        public UnityLifeCycle(
            string dataSourceName,
            lifecycle dataObject,
            IQueueProvider queueProvider,
            ILifeCycleGraphicalLayoutProvider lifeCycleGraphicalLayoutProvider,
            IOrganizationalChartDataAccess organizationalChartDataAccess,
            ICalendarDataAccess calendarDataAccess,
            ISystemPropertiesProvider systemPropertiesProvider,
            IDataSourceCache dataSourceCache,
            IUnityWorkItemDataAccess unityWorkItemDataAccess
        ) : base(
            dataSourceName,
            dataObject,
            queueProvider,
            lifeCycleGraphicalLayoutProvider,
            organizationalChartDataAccess,
            calendarDataAccess,
            systemPropertiesProvider,
            dataSourceCache
        )
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<lifecycle>(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull<IQueueProvider>(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull<ILifeCycleGraphicalLayoutProvider>(lifeCycleGraphicalLayoutProvider, nameof(lifeCycleGraphicalLayoutProvider));
            Guard.VerifyArgumentNotNull<IOrganizationalChartDataAccess>(organizationalChartDataAccess, nameof(organizationalChartDataAccess));
            Guard.VerifyArgumentNotNull<ICalendarDataAccess>(calendarDataAccess, nameof(calendarDataAccess));
            Guard.VerifyArgumentNotNull<ISystemPropertiesProvider>(systemPropertiesProvider, nameof(systemPropertiesProvider));
            Guard.VerifyArgumentNotNull<IDataSourceCache>(dataSourceCache, nameof(dataSourceCache));
            // This guard is the only one here for an argument the base constructor never receives.
            Guard.VerifyArgumentNotNull<IUnityWorkItemDataAccess>(unityWorkItemDataAccess, nameof(unityWorkItemDataAccess));

            _queueProvider = queueProvider;
            _dataSourceCache = dataSourceCache;
            _unityWorkItemDataAccess = unityWorkItemDataAccess;
        }

        /// <summary>
        /// The cast is not range-checked, so a stored value with no matching WorkItemType member
        /// comes through as an unnamed enum value.
        /// </summary>
        public override WorkItemType WorkItemType => (WorkItemType)dataObject.wfcontenttype;

        [TestDatabaseColumn("contentclassnum")]
        public override long WorkItemClassID => dataObject.contentclassnum;

        /// <summary>
        /// Ownership limits apply only when SupportsOwnership is true. For example, a stored
        /// maxitemsowned of 5 gives 5 when ownership is supported and 0 when it is not.
        /// </summary>
        public override long MaximumNumberOfItemsCanBeOwned => SupportsOwnership
                    ? dataObject.maxitemsowned
                    : 0;

        public override IEnumerable<LifeCycleAssociatedItemType> AssociatedItemTypeIDs
        {
            get
            {
                // The cache maps each life cycle ID to its item types for the named data source,
                // and the lookup uses this life cycle's ID.
                if (_dataSourceCache.GetUnityLifeCycleIdToAssociatedItemTypes(DataSourceName).TryGetValue(ID, out var associatedItemTypes))
                {
                    return associatedItemTypes;
                }

                // A life cycle with no cache entry returns an empty sequence rather than null, so
                // callers can enumerate it without a null check.
                return Enumerable.Empty<LifeCycleAssociatedItemType>();
            }
        }

        public override bool ContainsWorkItem(string dataSourceName, IWorkItem workItem)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            // This passes the caller's dataSourceName, not this object's DataSourceName, so the
            // two can differ.
            return _unityWorkItemDataAccess.ContainsWorkItem(dataSourceName, workItem, this);
        }

        public override IQueue GetQueueContainingWorkItem(string dataSourceName, IWorkItem workItem)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            if (workItem.ID == 0)
            {
                //there is no way this work item would be found in any queue 
                //and doing so would cause an error because there can't be two work items in the system with same ID
                return null;
            }

            // If the data access does not find the work item, null is returned. If it does, the ID
            // it gives back is turned into the queue.
            if (_unityWorkItemDataAccess.TryGetQueueIdContainingWorkItem(dataSourceName, workItem, this, out long queueId))
            {
                return _queueProvider.GetQueue(dataSourceName, queueId);
            }

            return null;
        }

        /// <summary>
        /// This method has no zero-ID shortcut, unlike GetQueueContainingWorkItem.
        /// </summary>
        public override long GetIdOfQueueContainingWorkItem(string dataSourceName, IWorkItem workItem)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // The success flag is thrown away, so the result is whatever value the data access put
            // in queueId.
            _unityWorkItemDataAccess.TryGetQueueIdContainingWorkItem(dataSourceName, workItem, this, out long queueId);

            return queueId;
        }

        public override bool TryGetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, out long priority)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            // The returned bool says whether a priority was found, and priority is only meaningful
            // when it is true.
            return _unityWorkItemDataAccess.TryGetPriorityForWorkItem(dataSourceName, workItem, this, out priority);
        }

        public override bool SetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, long priority)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));
            // Priority has no range check, so any long value is passed through.
            Guard.DoNotVerify<long>(priority);

            return _unityWorkItemDataAccess.SetPriorityForWorkItem(dataSourceName, workItem, this, priority);
        }

        public override bool TryGetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, out System.DateTime entryDate)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            // As with priority, entryDate is only meaningful when the call returns true.
            return _unityWorkItemDataAccess.TryGetEntryDateForWorkItem(dataSourceName, workItem, this, out entryDate);
        }

        public override bool SetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, System.DateTime entryDate)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            // The bool result from the data access is handed back unchanged.
            return _unityWorkItemDataAccess.SetEntryDateForWorkItem(dataSourceName, workItem, this, entryDate);
        }

        public override bool TryGetOwnerIDForWorkItem(string dataSourceName, IWorkItem workItem, out long ownerID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            // ownerID comes back through the out parameter, and the bool says whether it was
            // found.
            return _unityWorkItemDataAccess.TryGetOwnerIDForWorkItem(dataSourceName, workItem, this, out ownerID);
        }

        public override bool TryGetOwnedStatusForWorkItem(string dataSourceName, IWorkItem workItem, out OwnedStatus ownedStatus)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull<IWorkItem>(workItem, nameof(workItem));

            // ownedStatus is filled in by the data access, and the return value says whether the
            // lookup succeeded.
            return _unityWorkItemDataAccess.TryGetOwnedStatusForWorkItem(dataSourceName, workItem, this, out ownedStatus);
        }
    }
}
