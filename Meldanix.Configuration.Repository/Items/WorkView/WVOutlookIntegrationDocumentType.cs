/*
 * The RepositoryItem attribute ties RepositoryItemType.WVOutlookIntegrationDocumentType to this
 * class, which adds no members of its own to DocumentType.
 */
using Meldanix.Configuration;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;


namespace Meldanix.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The document type used by the Outlook integration
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVOutlookIntegrationDocumentType)]
    public class WVOutlookIntegrationDocumentType : DocumentType
    {
        /// <summary>
        /// Passes the repository, item type and item data straight to DocumentType, with no checks
        /// of its own.
        /// </summary>
        public WVOutlookIntegrationDocumentType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }
    }
}
