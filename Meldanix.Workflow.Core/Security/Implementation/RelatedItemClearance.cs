/*
 * Grants clearance to an item through its relation to a primary item. Validation holds only when
 * the primary item is found in its recorded queue and a related-document query run from that
 * primary item returns the cleared item with the same ID and type. The primary item comes from the
 * properties, or is reloaded by ID for documents and folders. Re-evaluation always yields no
 * privileges.
 */
using System.Linq;
using Meldanix.Core;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Data;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    internal class RelatedItemClearance : WorkflowSecurityClearance
    {
        #region Fields

        private readonly RelatedItemClearanceProperties _properties;

        #endregion

        #region Construction

        internal RelatedItemClearance(
            ISession session,
            DocumentPrivilege documentPrivilege,
            RelatedItemClearanceProperties properties,
            IWorkflowSecurityClearanceBroker broker)
            : base(session, documentPrivilege, broker)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(properties);
            Guard.DoNotVerify(broker);

            _properties = properties;
        }

        #endregion

        #region WorkflowSecurityClearanceImpl

        public override IWorkflowSecurityClearanceProperties Properties => _properties;

        protected override bool ValidateImpl()
        {
            return IsContentInRelatedDocumentQuery();
        }

        protected override DocumentPrivilege ReEvaluateImpl()
        {
            return Document.Privileges.None;
        }

        #endregion

        #region Private Methods

        private bool IsContentInRelatedDocumentQuery()
        {
            bool toReturn = false;

            // The queue check runs first, against the session's data source. If it fails, no item
            // is loaded and the result stays false.
            if (ServiceProvider.GetRequiredService<IWFSecurityClearanceDataAccess>().IsContentInQueue(
                    Session.DataSourceName,
                    _properties.PrimaryContentType,
                    _properties.PrimaryContentID,
                    _properties.PrimaryContentClassID,
                    _properties.PrimaryContentItemIDRequiresClassID,
                    _properties.PrimaryContentQueueID,
                    _properties.PrimaryContentQueueIsUnity))
            {
                IWorkItem primaryItem = GetPrimaryItem();
                if (primaryItem != null)
                {
                    if (_properties.HasFilterQuery)
                    {
                        // Each validation swaps in a fresh clone of the stored filter query before
                        // the options are handed to the new RelatedDocumentQuery.
                        _properties.RelatedItemQueryOptions.DocumentFilterQuery =
                            (DocumentQuery)_properties.RelatedItemQueryOptions.DocumentFilterQuery.Clone();
                    }

                    RelatedDocumentQuery relatedDocumentQuery = new RelatedDocumentQuery(
                        Session,
                        _properties.SupportRelatedDocumentQuery,
                        _properties.RelatedItemQueryOptions);

                    // A document primary item that has none of the folder type's keyword types
                    // cannot match a folder relation, so validation stops with false.
                    if (RelationIsUsingFolderWithNoKeywords(primaryItem))
                    {
                        return false;
                    }

                    relatedDocumentQuery.RelatedContentID = Properties.ContentID;
                    // Both ID and type must match, so a document and a folder that share ID 7 are
                    // not treated as the same item. The primary item is cast to
                    // IWorkItemWithKeywords, so it must implement that interface or the cast
                    // throws.
                    toReturn = relatedDocumentQuery.GetDocuments((IWorkItemWithKeywords)primaryItem).Any(
                        i => i.ID.Equals(_properties.ContentID) && i.WorkItemType.Equals(_properties.ContentType));
                }
            }

            return toReturn;
        }

        private IWorkItem GetPrimaryItem()
        {
            if (_properties.PrimaryItem != null)
            {
                return _properties.PrimaryItem;
            }

            // Documents and folders are never stored as objects in the properties, so they are
            // loaded again by ID. Any other type without a stored item throws
            // NotSupportedException.
            switch (_properties.PrimaryContentType)
            {
                case WorkItemType.Document:
                    return Document.FromID(GetSession(), _properties.PrimaryContentID);
                case WorkItemType.Folder:
                    return Folder.FromID(GetSession(), _properties.PrimaryContentID);
                default:
                    throw new System.NotSupportedException("Invalid content type");
            }
        }

        private bool RelationIsUsingFolderWithNoKeywords(IWorkItem primary)
        {
            if (primary.WorkItemType == WorkItemType.Document &&
                _properties.SupportRelatedDocumentQuery.RelationType == PortfolioRelationType.Folder &&
                !((Document) primary).GetKeywordsOfType(_properties.SupportRelatedDocumentQuery.FolderType.KeywordTypes).Any())
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
