/*
 * Gives the JSON work item kind an entry in WorkItemMetaRegistration, which adds one instance
 * after the folder and entity metas. Only the kind, the item-type flag and the class-ID answer
 * return values, and every other member throws.
 */
using System;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Query;

namespace Meldanix.Workflow.Core.WorkItemMeta
{
    /// <summary>
    /// Registers the JSON kind so it can be recognised, but it supports no lookup, query, table
    /// info or deletion; those members throw NotImplementedException.
    /// </summary>
    internal class JsonWorkItemMeta : IWorkItemMeta
    {
        /// <summary>
        /// This is the same kind that JsonWorkItem reports, so those items pair with this meta.
        /// </summary>
        public Meldanix.Workflow.WorkItemType WorkItemType => Meldanix.Workflow.WorkItemType.Json;

        /// <summary>
        /// JSON items have no item types, which matches ItemTypeID being 0 on JsonWorkItem.
        /// </summary>
        public bool SupportsItemTypes => false;

        public bool DoesWorkItemTypeRequireClassID(long classID)
        {
                        // This is false for any classID, which agrees with
                        // JsonWorkItem.UniqueWorkItemIDRequiresClassID.
                        return false;
        }

        public IWorkItem FindWorkItem(Meldanix.ISession session, long id, long classID, bool applySecurity)
        {
            // JsonWorkItem is built from JSON text, not found by ID, so a lookup throws to the
            // caller.
            throw new System.NotImplementedException();
        }

        public IWorkItemTypeClass GetWorkItemClass(Meldanix.ISession session, long classID)
        {
            throw new System.NotImplementedException();
        }

        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, long classID)
        {
                        throw new System.NotImplementedException();
        }

        public void DeleteWorkItem(Meldanix.ISession session, IWorkItem workItem)
        {
            throw new System.NotImplementedException();
        }

        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics)
        {
            throw new System.NotImplementedException();
        }

        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics, IWorkItemQuery originalQuery)
        {
            // Unlike FolderWorkItemMeta, this does not unwrap originalQuery. It throws instead.
            throw new System.NotImplementedException();
        }

        public IRelatedWorkItemQuery CreateRelatedItemsQuery(Meldanix.ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
        {
            // Related-item queries throw here, as they do in FolderWorkItemMeta.
            throw new System.NotImplementedException();
        }
    }
}
