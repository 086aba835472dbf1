/*
 * Sends each work item operation to the IWorkItemMeta registered for the matching WorkItemType.
 * The constructor builds a type-to-meta dictionary once from the registration; every other method
 * checks its arguments, finds the meta through GetWorkItemMeta and forwards the call. The type
 * comes from the characteristics for queries, from the relation's target type for related queries,
 * from the WorkItemID or the explicit argument for lookups, and from the item itself for deletion.
 * As a dependency-injected singleton, the dictionary is filled once and only read afterwards.
 */
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Query;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.WorkItemMeta
{
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IWorkItemMetaService))]
    internal class WorkItemMetaService : IWorkItemMetaService
    {
        public WorkItemMetaService(IWorkItemMetaRegistration workItemMetaRegistration)
        {
            Guard.VerifyArgumentNotNull(workItemMetaRegistration, nameof(workItemMetaRegistration));

            _workItemType2WorkItemMeta = new Dictionary<WorkItemType, IWorkItemMeta>();
            foreach (var item in workItemMetaRegistration.WorkItemMetas)
            {
                // Dictionary.Add throws ArgumentException if two registered metas report the same
                // WorkItemType, so a duplicate registration fails while the service is being
                // constructed.
                _workItemType2WorkItemMeta.Add(item.WorkItemType, item);
            }
        }

        public bool IsValidWorkItemType(long workItemType)
        {
            Guard.DoNotVerify(workItemType);

            // The long is cast straight to the enum, so a number with no named member is still
            // looked up and simply returns false.
            return _workItemType2WorkItemMeta.Keys.Contains((WorkItemType)workItemType);
        }

        public bool IsValidWorkItemType(WorkItemType workItemType)
        {
            return _workItemType2WorkItemMeta.Keys.Contains(workItemType);
        }

        public bool DoesWorkItemTypeRequireClassID(WorkItemType workItemType, long classID)
        {
            Guard.DoNotVerify(classID);

            // An unregistered type throws ArgumentException from GetWorkItemMeta instead of
            // answering false.
            return GetWorkItemMeta(workItemType).DoesWorkItemTypeRequireClassID(classID);
        }

        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, WorkItemType workItemType, long classID)
        {
            // A blank data source name is rejected here before the meta ever sees it.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.DoNotVerify(classID);

            return GetWorkItemMeta(workItemType).GetWorkItemTypeTableInfo(dataSourceName, classID);
        }

        /// <summary>
        /// Returns a work item for a specified type and ID
        /// </summary>
        public IWorkItem FindWorkItem(Meldanix.ISession session, WorkItemID id, bool applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The type, ID and class ID are all taken from the WorkItemID, so its WorkItemType
            // decides which meta does the lookup.
            return FindWorkItem(session, id.WorkItemType, id.ID, id.ClassID, applySecurity);
        }

        /// <summary>
        /// Applies security, as the type-and-ID overload without applySecurity does.
        /// </summary>
        public IWorkItem FindWorkItem(Meldanix.ISession session, WorkItemID id)
        {
            // Lookup by WorkItemID without a flag always applies security.
            return FindWorkItem(session, id, true);
        }

        /// <summary>
        /// Returns a work item for a specified type and ID
        /// </summary>
        public IWorkItem FindWorkItem(Meldanix.ISession session, WorkItemType workItemType, long id, long classID, bool applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(classID);

            // Only the session is checked here; id and classID are passed to the meta as given.
            return GetWorkItemMeta(workItemType).FindWorkItem(session, id, classID, applySecurity);
        }

        /// <summary>
        /// Returns a work item for a specified type and ID
        /// </summary>
        public IWorkItem FindWorkItem(Meldanix.ISession session, WorkItemType workItemType, long id, long classID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(classID);

            // Calls the five-argument overload with applySecurity set to true.
            return FindWorkItem(session, workItemType, id, classID, true);
        }

        public void DeleteWorkItem(Meldanix.ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // The meta is chosen from the item's own WorkItemType, so an item whose type was never
            // registered throws ArgumentException before anything is deleted.
            GetWorkItemMeta(workItem.WorkItemType).DeleteWorkItem(session, workItem);
        }

        /// <summary>
        /// Returns the mapped class type for this work item type and class ID
        /// </summary>
        public IWorkItemTypeClass GetWorkItemClass(Meldanix.ISession session, WorkItemType workItemType, long classID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(classID);

            // Unlike the document meta, this entry point rejects a null session before forwarding.
            return GetWorkItemMeta(workItemType).GetWorkItemClass(session, classID);
        }

        /// <summary>
        /// Creates a work item query instance
        /// </summary>
        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(characteristics, nameof(characteristics));

            // Both the characteristics and its WorkItemType are needed, because the type selects
            // which meta builds the query.
            return GetWorkItemMeta(characteristics.WorkItemType).CreateWorkItemQuery(session, characteristics);
        }

        /// <summary>
        /// Creates a work item query instance
        /// </summary>
        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics, IWorkItemQuery originalQuery)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(characteristics, nameof(characteristics));
            Guard.DoNotVerify(originalQuery);

            // originalQuery may be null here; what happens then is left to the chosen meta.
            return GetWorkItemMeta(characteristics.WorkItemType).CreateWorkItemQuery(session, characteristics, originalQuery);
        }

        /// <summary>
        /// Creates a related items query instance
        /// </summary>
        public IRelatedWorkItemQuery CreateRelatedItemsQuery(Meldanix.ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(relation, nameof(relation));
            Guard.VerifyArgumentNotNull(options, nameof(options));

            // The relation's target type, not its source, selects the meta that builds the related
            // items query.
            return GetWorkItemMeta(relation.TargetWorkItemType).CreateRelatedItemsQuery(session, relation, options);
        }

        public IWorkItemMeta GetWorkItemMeta(WorkItemType workItemType)
        {
            IWorkItemMeta workItemMeta;
            // The single lookup that every forwarding method goes through, so any unregistered
            // type ends in the same ArgumentException naming that type.
            if (!_workItemType2WorkItemMeta.TryGetValue(workItemType, out workItemMeta))
            {
                throw new System.ArgumentException(string.Format("Unknown work item type: {0}", workItemType));
            }
            return workItemMeta;
        }

        /// <summary>
        /// Filled only in the constructor and never changed afterwards.
        /// </summary>
        private readonly Dictionary<WorkItemType, IWorkItemMeta> _workItemType2WorkItemMeta;
    }
}
