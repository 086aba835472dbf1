/*
 * Records what a related-item clearance needs: the cleared content's ID and type, identity facts
 * about the primary item and its queue, the relation description, and its own
 * RelatedItemQueryOptions object. That object is built from the caller's options with security
 * overrides turned off, and any filter query in it is replaced by a clone. The identifier list
 * built from the primary item, queue and relation values keys the clearance.
 */
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    internal class RelatedItemClearanceProperties : IWorkflowSecurityClearanceProperties
    {
        public RelatedItemClearanceProperties(
            long contentId,
            WorkItemType contentType,
            IWorkItem primaryItem,
            IQueue primaryQueue,
            ISupportRelatedDocumentQuery supportRelatedDocumentQuery,
            RelatedItemQueryOptions relatedItemQueryOptions)
        {
            Guard.DoNotVerify(contentId);
            Guard.DoNotVerify(primaryItem);
            Guard.DoNotVerify(primaryQueue);
            Guard.DoNotVerify(supportRelatedDocumentQuery);
            Guard.DoNotVerify(relatedItemQueryOptions);

            ContentID = contentId;
            ContentType = contentType;
            // Only items that are neither documents nor folders are kept as objects. For documents
            // and folders PrimaryItem stays null, and validation reloads them from
            // PrimaryContentID.
            if (primaryItem.WorkItemType != WorkItemType.Document &&
                primaryItem.WorkItemType != WorkItemType.Folder)
            {
                PrimaryItem = primaryItem;
            }

            PrimaryContentID = primaryItem.ID;
            PrimaryContentType = primaryItem.WorkItemType;
            PrimaryContentClassID = primaryItem.ClassID;
            PrimaryContentItemIDRequiresClassID = primaryItem.UniqueWorkItemIDRequiresClassID;
            PrimaryContentQueueID = primaryQueue.ID;
            PrimaryContentQueueIsUnity = primaryQueue.IsUnityLifeCycle;

            SupportRelatedDocumentQuery = supportRelatedDocumentQuery;
            RelatedItemQueryOptions = new RelatedItemQueryOptions(relatedItemQueryOptions);
            // This is set on the newly built options object, so the caller's options object keeps
            // its own AllowSecurityOverrides value.
            RelatedItemQueryOptions.AllowSecurityOverrides = false;

            // The check reads the caller's options, not the new object. When it is true, the new
            // object's filter is overwritten with a clone of the caller's filter.
            HasFilterQuery = relatedItemQueryOptions.DocumentFilterQuery != null;
            if (HasFilterQuery)
            {
                RelatedItemQueryOptions.DocumentFilterQuery =
                    (DocumentQuery) relatedItemQueryOptions.DocumentFilterQuery?.Clone();
            }
        }

        public long ContentID { get; }
        public WorkItemType ContentType { get; }
        public WorkflowSecurityClearanceType Type => WorkflowSecurityClearanceType.RelatedItem;

        public IWorkItem PrimaryItem { get; }
        public ISupportRelatedDocumentQuery SupportRelatedDocumentQuery { get; }
        public RelatedItemQueryOptions RelatedItemQueryOptions { get; }

        public long PrimaryContentID { get; }
        public long PrimaryContentClassID { get; }
        public WorkItemType PrimaryContentType { get; }
        public long PrimaryContentQueueID { get; }
        public bool PrimaryContentQueueIsUnity { get; }
        public bool PrimaryContentItemIDRequiresClassID { get; }

        public bool HasFilterQuery { get; }

        /// <summary>
        /// The values come in a fixed order and end with the relation's PortfolioRelationID. The
        /// cleared content's ID and type and the query options are left out.
        /// </summary>
        public List<string> GetIdentifierList()
        {
            return new List<string>
            {
                PrimaryContentID.ToString(),
                PrimaryContentClassID.ToString(),
                PrimaryContentItemIDRequiresClassID.ToString(),
                PrimaryContentType.ToString(),
                PrimaryContentQueueID.ToString(),
                PrimaryContentQueueIsUnity.ToString(),
                SupportRelatedDocumentQuery.PortfolioRelationID.ToString()
            };
        }
    }
}
