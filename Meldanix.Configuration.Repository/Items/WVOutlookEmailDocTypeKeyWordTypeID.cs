using Meldanix.Localization;
using Meldanix.Configuration;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;


using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Describes the well known <see cref="RepositoryItem"/> components of a WVOutlookEmailDocTypeKeyWordType
    /// </summary>
    public static class WVOutlookEmailDocTypeKeyWordTypeID
    {
        /// <summary>
        /// The AlternateRecipientAllowed component
        /// </summary>
        public static readonly ItemID AlternateRecipientAllowed = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -1L);

        /// <summary>
        /// The Body component
        /// </summary>
        public static readonly ItemID Body = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -2L);

        /// <summary>
        /// The CcDisplayName component
        /// </summary>
        public static readonly ItemID CcDisplayName = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -3L);

        /// <summary>
        /// The CcSMTPAddress component
        /// </summary>
        public static readonly ItemID CcSMTPAddress = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -4L);

        /// <summary>
        /// The CreationTime component
        /// </summary>
        public static readonly ItemID CreationTime = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -5L);

        /// <summary>
        /// The EntryID component
        /// </summary>
        public static readonly ItemID EntryID = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -6L);

        /// <summary>
        /// The ExpiryTime component
        /// </summary>
        public static readonly ItemID ExpiryTime = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -7L);

        /// <summary>
        /// The FromDisplayName component
        /// </summary>
        public static readonly ItemID FromDisplayName = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -8L);

        /// <summary>
        /// The FromSMTPAddress component
        /// </summary>
        public static readonly ItemID FromSMTPAddress = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -9L);

        /// <summary>
        /// The Importance component
        /// </summary>
        public static readonly ItemID Importance = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -10L);

        /// <summary>
        /// The MessageType component
        /// </summary>
        public static readonly ItemID MessageType = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -11L);

        /// <summary>
        /// The NumberofAttachments component
        /// </summary>
        public static readonly ItemID NumberofAttachments = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -12L);

        /// <summary>
        /// The ReadReceipt component
        /// </summary>
        public static readonly ItemID ReadReceipt = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -13L);

        /// <summary>
        /// The ReceivedTime component
        /// </summary>
        public static readonly ItemID ReceivedTime = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -14L);

        /// <summary>
        /// The Sensitivity component
        /// </summary>
        public static readonly ItemID Sensitivity = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -15L);

        /// <summary>
        /// The SubmitTime component
        /// </summary>
        public static readonly ItemID SubmitTime = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -16L);

        /// <summary>
        /// The Subject component
        /// </summary>
        public static readonly ItemID Subject = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -17L);

        /// <summary>
        /// The ToDisplayName component
        /// </summary>
        public static readonly ItemID ToDisplayName = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -18L);

        /// <summary>
        /// The ToSMTPAddress component
        /// </summary>
        public static readonly ItemID ToSMTPAddress = new ItemID(RepositoryItemType.WVOutlookEmailDocumentKeyWordType, -19L);
    }
}
