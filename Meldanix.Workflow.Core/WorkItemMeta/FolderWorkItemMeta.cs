/*
 * Describes folders as a work item type for workflow. It supplies a single static table
 * description, loads folders by ID, and looks up folder types as work item classes. It also builds
 * folder-backed work item queries, either new or layered on an earlier folder query. Table info
 * and the class-ID requirement are the same for every data source and class ID passed in. When
 * security is not applied, FindWorkItem turns off folder query security checks only for the time
 * of the lookup.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Query;

namespace Meldanix.Workflow.Core.WorkItemMeta
{
    internal class FolderWorkItemMeta : IWorkItemMeta
    {
        /// <summary>
        /// A single shared instance serves all callers, and each call to GetWorkItemTypeTableInfo
        /// returns this same object.
        /// </summary>
        private static readonly WorkItemTypeTableInfo _workItemTypeTableInfo = new WorkItemTypeTableInfo("dranerel.folder", "ft", (string)folder.Columns.FOLDERNUM, 
            (string)folder.Columns.FOLDERTYPENUM, (string)folder.Columns.FOLDERNAME, true);
        public Meldanix.Workflow.WorkItemType WorkItemType => Meldanix.Workflow.WorkItemType.Folder;

        public bool DoesWorkItemTypeRequireClassID(long classID)
        {
            Guard.DoNotVerify(classID);
            // The answer does not depend on classID: it is the negation of the table info's
            // ItemIdIsUnique flag.
            return !_workItemTypeTableInfo.ItemIdIsUnique;
        }
        
        public bool SupportsItemTypes => true;
        
        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, long classID)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(classID);
            // dataSourceName and classID do not select anything, so every data source gets the
            // same folder table description.
            return _workItemTypeTableInfo;
        }

        public IWorkItem FindWorkItem(Meldanix.ISession session, long id, long classID, bool applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(classID);
            IDisposable disposable = null;
            try
            {
                // The override is opened only when security is off. With applySecurity true, the
                // disposable stays null and FromID runs under normal checks.
                if (!applySecurity)
                {
                    disposable = session.Security.OverrideFolderQuerySecurityChecks();
                }
                // The session must be a Meldanix.Core.Session; any other ISession implementation
                // fails this cast with InvalidCastException.
                return Meldanix.Core.Folder.FromID((Meldanix.Core.Session)session, id);
            }
            finally
            {
                // Disposing in finally closes the security override even when FromID throws, so it
                // never outlives this lookup.
                disposable?.Dispose();
            }
        }

        public IWorkItemTypeClass GetWorkItemClass(Meldanix.ISession session, long classID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(classID);
            // The class is found among the folder types of the session's data source, matched by
            // classID.
            return FolderType.GetFolderTypes(session.DataSourceName).Find(classID);
        }

        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(characteristics);
            return new FolderWorkItemQuery(session, characteristics);   
        }

        public IWorkItemQuery CreateWorkItemQuery(Meldanix.ISession session, IQueueQueryStrategy characteristics,
            IWorkItemQuery originalQuery)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(characteristics);
            Guard.DoNotVerify(originalQuery);
            // The original query must be a FolderWorkItemQuery, and its FolderQuery is carried
            // into the new one. Any other type, or null, makes the `is` test fail and throws
            // InvalidOperationException.
            return new FolderWorkItemQuery(session, characteristics, 
                originalQuery is FolderWorkItemQuery folderWorkItemQuery ? folderWorkItemQuery.FolderQuery : throw new InvalidOperationException("Invalid original IWorkItemQueryImpl"));   
        }

        public void DeleteWorkItem(Meldanix.ISession session, IWorkItem workItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(workItem);
            throw new NotImplementedException();
        }

        public IRelatedWorkItemQuery CreateRelatedItemsQuery(Meldanix.ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(relation);
            Guard.DoNotVerify(options);
            throw new NotImplementedException();
        }
    }
}
