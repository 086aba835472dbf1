/*
 * Supplies lookup and query support for WorkView work items, all tied to one fixed description of
 * the rmObject table. FindWorkItem picks a lookup path by the sign of the id, then, when security
 * is requested, checks Read access through a security resolver. Query creation hands off to the
 * WorkView query and portfolio query types, while derived queries and deletion throw.
 * WorkviewWorkItemContentCategory is a constant category with a fixed name.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery.Query;
using Meldanix.WorkView.Providers;
using Microsoft.Extensions.DependencyInjection;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.Core.Workview.Workflow
{
    public class WorkviewWorkItemMeta : IWorkItemMeta
    {
        /// <summary>
        /// Shared by every instance; the final false marks item ids as not unique, which
        /// DoesWorkItemTypeRequireClassID reports.
        /// </summary>
        private static readonly WorkItemTypeTableInfo _workItemTypeTableInfo =
          new WorkItemTypeTableInfo(
            "dranerel.rmObject",
            "wvobj",
            Schema.rmobject.Columns.OBJECTID,
            Schema.rmobject.Columns.CLASSID,
            Schema.rmobject.Columns.RMOBJECTNAME,
            false);

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Workview; }
        }

        public bool SupportsItemTypes
        {
            get { return true; }
        }

        public bool DoesWorkItemTypeRequireClassID(long classID)
        {
            // Ignores classID: because ItemIdIsUnique is false, this returns true for every class,
            // so callers must pair an id with its class id.
            return !_workItemTypeTableInfo.ItemIdIsUnique;
        }

        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, long classID)
        {
            // The same instance is returned whatever the data source or class.
            return _workItemTypeTableInfo;
        }

        public IWorkItem FindWorkItem(ISession session, long id, long classID, bool applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            IWorkViewWorkItem workItem = null;

            // A negative id, e.g. -5, is built by the factory from class and id without a table
            // read; 0 and above are read from the rmobject row.
            if (id < 0)
            {
                workItem = findWorkItemForExternalClass(session, id, classID);
            }
            else
            {
                workItem = findWorkItemForInternalClass(session, id, classID);
            }

            // Security is checked only for found items, and a denied item comes back as null, the
            // same as not found.
            if (applySecurity && workItem != null && !userHasAccessToWorkItem(session, workItem))
            {
                return null;
            }

            return workItem;
        }

        private bool userHasAccessToWorkItem(ISession session, IWorkViewWorkItem workItem)
        {
            // Access is resolved against ActualClassID; an unknown class counts as no access.
            IClass workItemClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, workItem.ActualClassID);

            if (workItemClass == null)
            {
                return false;
            }

            ISecurityResolver resolver = ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(session.DataSourceName, SecurityContext.Selection);

            var obj = workItem.Object;

            // The flag is saved and cleared so rights are resolved as if the object did not come
            // from workflow, then restored for later callers.
            bool originatesFromWorkflow = obj.OriginatesFromWorkflow;

            obj.OriginatesFromWorkflow = false;

            AccessRight accessRight = resolver.GetAccessRights(session, workItemClass, workItem.Object);

            obj.OriginatesFromWorkflow = originatesFromWorkflow;

            // Only the Read flag decides access; other rights are ignored here.
            if (!FlagUtility.IsFlagSet(accessRight, AccessRight.Read))
            {
                return false;
            }

            return true;
        }

        private IWorkViewWorkItem findWorkItemForInternalClass(ISession session, long id, long classID)
        {
            // Both Value placeholders are filled in order by the id and classID passed to
            // ExecuteDataReader.
            IQuery query =
              Select.From<Schema.rmobject>()
              .Where.Column(Schema.rmobject.Columns.OBJECTID).Equals.Value
              .And.Column(Schema.rmobject.Columns.CLASSID).Equals.Value
              .EndQuery;

            using (IDisposableResults results = new DatabaseContext(session.DataSourceName).ExecuteDataReader(query, id, classID))
            {
                if (results == null)
                {
                    return null;
                }

                // Moves to the first row so the factory reads the matching record from the current
                // position.
                results.MoveNext();

                return ServiceProvider.GetRequiredService<IWorkViewWorkItemFactory>().CreateWorkViewWorkItem(session, results);
            }
        }

        private IWorkViewWorkItem findWorkItemForExternalClass(ISession session, long id, long classID)
        {
            return ServiceProvider.GetRequiredService<IWorkViewWorkItemFactory>().CreateWorkViewWorkItem(session, classID, id);
        }

        public IWorkItemTypeClass GetWorkItemClass(ISession session, long classID)
        {
            // A new category is made on each call, whatever classID is; its ID stays at the
            // default 0.
            return new WorkviewWorkItemContentCategory();
        }

        public IWorkItemQuery CreateWorkItemQuery(ISession session, Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy strategy)
        {
            // The strategy must also implement IQueueQueryStrategyInternal, or the cast throws
            // InvalidCastException.
            return new WorkviewWorkItemQuery(session, (Meldanix.Workflow.Core.WorkItemQuery.IQueueQueryStrategyInternal)strategy);
        }

        public IWorkItemQuery CreateWorkItemQuery(ISession session, Meldanix.Workflow.WorkItemQuery.IQueueQueryStrategy characteristics, IWorkItemQuery originalQuery)
        {
            // Building a query from an existing query is not available for this item type.
            throw new NotSupportedException();
        }

        public void DeleteWorkItem(ISession session, IWorkItem workItem)
        {
            throw new NotSupportedException();
        }

        public IRelatedWorkItemQuery CreateRelatedItemsQuery(ISession session, Meldanix.Workflow.Portfolios.IPortfolioRelation relation, Meldanix.Workflow.Portfolios.IRelatedItemQueryOptions options)
        {
            return new PortfolioQuery(session, relation, options);
        }
    }

    /// <summary>
    /// Fixed category for WorkView items: its name, localized name and type never vary, and only ID
    /// can be set.
    /// </summary>
    public class WorkviewWorkItemContentCategory : IWorkItemTypeClass
    {
        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Workview; }
        }

        public long ID
        {
            get;

            set;
        }

        #region INameLocalized Members

        public string Name
        {
            get { return "Workview"; }
        }

        public string NameLocalized
        {
            get { return this.Name; }
        }

        #endregion

        /// <summary>
        /// Default no image.
        /// </summary>
        public long IconID
        {
            get { return 0; }
        }
    }
}
