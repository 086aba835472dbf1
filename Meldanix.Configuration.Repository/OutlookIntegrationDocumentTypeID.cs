using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Support building UI for outlook integrations built into core product
    /// </summary>
    public static class OutlookIntegrationDocumentTypeID
    {
        /// <summary>
        /// Document type for out Outlook Email WebView application website
        /// </summary>
        public static readonly ItemID WVOutlookEmail = new ItemID(RepositoryItemType.WVDocumentType, -101);

        /// <summary>
        /// Document type for out Outlook contact WebView application website
        /// </summary>
        public static readonly ItemID WVOutlookContact = new ItemID(RepositoryItemType.WVDocumentType, -102);
    }
}
