using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The repository item type that holds the types of a workflow content type's items.
    /// </summary>
    public static class WorkItemContentTypeExtensions
    {
        /// <summary>
        /// Documents are typed by document types, folders by folder types, WorkView objects by
        /// classes, entity items by entity types and message items by message item types; any
        /// other content type gives None.
        /// </summary>
        public static RepositoryItemType GetRepositoryItemType(this WorkItemType contentType)
        {
            switch (contentType)
            {
                case WorkItemType.Document:
                    return RepositoryItemType.DocumentType;
                case WorkItemType.Folder:
                    return RepositoryItemType.FolderType;
                case WorkItemType.WorkViewItem:
                    return RepositoryItemType.WorkViewClass;
                case WorkItemType.EntityItem:
                    return RepositoryItemType.EntityType;
                case WorkItemType.EISMessageItem:
                    return RepositoryItemType.EISMessageItemType;
                default:
                    return RepositoryItemType.None;
            }
        }
    }
}
