/*
 * Supplies the document-specific side of work item handling: table info for queries, lookup by ID,
 * document type resolution, query creation and deletion, each carried out through Meldanix.Core
 * document types or document query classes. Most arguments other than the session and the work
 * item pass through unchecked, and several methods ignore the class ID entirely. The table info is
 * one static instance, so every caller shares the same object.
 */
using FenteLor;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Query;
using System;
using IS = Meldanix;

namespace Meldanix.Workflow.Core.WorkItemMeta
{
    internal class DocumentWorkItemMeta : IWorkItemMeta
    {
        public DocumentWorkItemMeta()
        {
        }

        public WorkItemType WorkItemType { get { return WorkItemType.Document; } }

        public bool DoesWorkItemTypeRequireClassID(long classID)
        {
            Guard.DoNotVerify(classID);

            // The shared table info marks item IDs as unique, so this returns false for any
            // classID.
            return !_workItemTypeTableInfo.ItemIdIsUnique;
        }

        public bool SupportsItemTypes { get { return true; } }

        /// <summary>
        /// Built once per process; GetWorkItemTypeTableInfo returns this same object whatever data
        /// source or class ID it is given.
        /// </summary>
        private static readonly WorkItemTypeTableInfo _workItemTypeTableInfo = new WorkItemTypeTableInfo("dranerel.itemdata",
                                                                                                            "itd",
                                                                                                            itemdata.Columns.ITEMNUM,
                                                                                                            itemdata.Columns.ITEMTYPENUM,
                                                                                                            itemdata.Columns.ITEMNAME,
                                                                                                            itemIdIsUnique: true);

        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(string dataSourceName, long classID)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(classID);

            return _workItemTypeTableInfo;
        }

        /// <summary>
        /// Returns a work item for a specified type and ID
        /// </summary>
        public IWorkItem FindWorkItem(IS.ISession session, long id, long classID, bool applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(classID);

            Meldanix.Core.Document document = null;
            // When applySecurity is false, document query security checks are overridden only for
            // the FromID call; when true, the using statement receives null, which C# allows and
            // which disposes nothing.
            using (GetDocumentQueryOverride(session, applySecurity))
            {
                // The session is cast to Meldanix.Core.Session, so any other ISession
                // implementation throws InvalidCastException here; classID plays no part in the
                // lookup.
                document = Meldanix.Core.Document.FromID((Meldanix.Core.Session)session, id);
            }
            return document;
        }

        private static IDisposable GetDocumentQueryOverride(IS.ISession session, bool applySecurity)
        {
            Guard.DoNotVerify(session);
            // A null result means no override, which is what lets FindWorkItem use one using block
            // for both cases.
            return applySecurity ? null : session.Security.OverrideDocumentQuerySecurityChecks();
        }

        /// <summary>
        /// Returns the mapped class type for this class ID
        /// </summary>
        public IWorkItemTypeClass GetWorkItemClass(IS.ISession session, long classID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(classID);

            // Class IDs are taken as document type IDs; an unknown one throws
            // InvalidOperationException instead of returning null.
            Meldanix.Core.DocumentType documentType = Meldanix.Core.DocumentType.FromID(session.DataSourceName, classID);
            if (null == documentType)
            {
                throw new InvalidOperationException(string.Format("Document Type {0} not found", classID));
            }
            return documentType;
        }

        /// <summary>
        /// Creates a work item query instance
        /// </summary>
        public IWorkItemQuery CreateWorkItemQuery(IS.ISession session, IQueueQueryStrategy characteristics)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(characteristics);

            return new DocumentWorkItemQuery(session, characteristics);
        }

        /// <summary>
        /// Creates a work item query instance from an existing query
        /// </summary>
        public IWorkItemQuery CreateWorkItemQuery(IS.ISession session, IQueueQueryStrategy characteristics, IWorkItemQuery originalQuery)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(characteristics);
            Guard.DoNotVerify(originalQuery);

            // Only queries derived from DocumentWorkItemQueryBase can be copied, because the new
            // query is built from their DocumentQuery.
            var originalDocumentQuery = originalQuery as DocumentWorkItemQueryBase;
            if (null == originalDocumentQuery)
            {
                throw new InvalidOperationException("Invalid original IWorkItemQueryImpl");
            }
            return new DocumentWorkItemQuery(session, characteristics, originalDocumentQuery.DocumentQuery);
        }

        /// <summary>
        /// Deletes a work item
        /// </summary>
        public void DeleteWorkItem(IS.ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            var document = workItem as Meldanix.Core.Document;
            // Any work item that is not a Meldanix.Core.Document throws a plain Exception whose
            // message carries the item's short identification string.
            if (null == document)
            {
                throw new Exception("Work Item Content " + workItem.IdentificationStringShort + " is not a document");
            }

            // The permanent-delete privilege check on the document type is overridden only for the
            // duration of the Delete call.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(IS.DocumentPrivilege.Delete_Permanent))
            {
                document.Delete();
            }
        }

        /// <summary>
        /// Returns a related items query instance
        /// </summary>
        public IRelatedWorkItemQuery CreateRelatedItemsQuery(IS.ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(relation);
            Guard.DoNotVerify(options);

            return new RelatedDocumentWorkItemQuery(session, relation, options);
        }
    }
}
