/*
 * The RepositoryItem attribute ties RepositoryItemType.WVOutlookContactDocumentKeyWordType to this
 * class, which adds no members of its own to KeywordType.
 */
using Meldanix.Configuration;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;


namespace Meldanix.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// A Keyword with keyword type
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVOutlookContactDocumentKeyWordType)]
    public class WVOutlookContactDocumentKeyWordType : KeywordType
    {
        /// <summary>
        /// Passes the repository, item type and item data straight to KeywordType, with no checks
        /// of its own.
        /// </summary>
        public WVOutlookContactDocumentKeyWordType(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }
    }
}
