using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Types;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// BLL Object representing an <c>ItemTypeXIHECommunity</c> 
    /// </summary>
    public class ItemTypeXIHECommunity
    {
        /// <summary>
        /// Wrapped data row; every property below reads and writes straight through to it, so
        /// changes are not copied.
        /// </summary>
        internal itemtypexihecommunity itemTypexIHECommunity { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTypeXIHECommunity"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemTypeXIHECommunity(itemtypexihecommunity item)
        {
            this.itemTypexIHECommunity = item;
        }

        /// <summary>
        /// The document type ID
        /// </summary>
        public long ItemTypeID
        {
            get { return this.itemTypexIHECommunity.itemtypenum; }
            set { this.itemTypexIHECommunity.itemtypenum = value; }
        }

        /// <summary>
        /// The community ID
        /// </summary>
        public long CommunityID
        {
            get { return this.itemTypexIHECommunity.ihecommunitynum; }
            set { this.itemTypexIHECommunity.ihecommunitynum = value; }
        }

        /// <summary>
        /// The Item Type ID of the OD Document type from which the XDS document should inherit its content type. This value will only apply if the document does not have a rendition with a content type.
        /// </summary>
        public long DefaultContentType
        {
            get { return this.itemTypexIHECommunity.defaultcontenttype; }
            set { this.itemTypexIHECommunity.defaultcontenttype = value; }
        }

        /// <summary>
        /// The IHE Trigger Type
        /// </summary>
        public long TriggerType
        {
            get { return this.itemTypexIHECommunity.ihetriggertype; }
            set { this.itemTypexIHECommunity.ihetriggertype = value; }
        }

        /// <summary>
        /// A logically OR'ed list of flag values
        /// </summary>
        private long Flags
        {
            get { return this.itemTypexIHECommunity.flags; }
            set { this.itemTypexIHECommunity.flags = value; }
        }


        /// <summary>
        /// Determines if this document type is an outbound document type
        /// </summary>
        public bool IsOutboundDocumentType
        {
            get
            {
                // Flags is a bit set, so one row can be outbound and inbound at once.
                return Meldanix.Common.OnBaseUtility.IsFlagSet(this.Flags, ItemTypeXIHECommunityFlag.OutboundDocumentType);
            }
        }


        /// <summary>
        /// Determines if this document type is an inbound document type
        /// </summary>
        public bool IsInboundDocumentType
        {
            get { return Meldanix.Common.OnBaseUtility.IsFlagSet(this.Flags, ItemTypeXIHECommunityFlag.InboundDocumentType); }
        }


        /// <summary>
        /// Determines if this document type is an inbound default document type
        /// </summary>
        public bool IsInboundDefaultDocumentType
        {
            get { return Meldanix.Common.OnBaseUtility.IsFlagSet(this.Flags, ItemTypeXIHECommunityFlag.InboundDefaultDocumentType); }
        }

        /// <summary>
        /// Get document types by community ID
        /// </summary>
        /// <param name="root"></param>
        /// <param name="communityID"> A community ID</param>
        public static IEnumerable<ItemTypeXIHECommunity> GetDocumentTypesByCommunity(IDataAccessRoot root, long communityID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            // An ILookup returns an empty sequence for an unknown key, so a community with no
            // mappings logs an error and returns empty, never null.
            IEnumerable<ItemTypeXIHECommunity> documentTypes = getCachedProvider(root).GetDocumentTypesByCommunity(root, communityID);

            if (!documentTypes.Any())
            {
                IHEWriter.WriteError(string.Format("No document types were found that mapped to community: {0}", communityID));
            }

            return documentTypes;
        }

        /// <summary>
        /// Get document types by community ID
        /// </summary>
        /// <param name="root"></param>
        /// <param name="communityID"> A community ID</param>
        public static IEnumerable<ItemTypeXIHECommunity> GetInboundDocumentTypes(IDataAccessRoot root, long communityID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));

            // The result includes both inbound and inbound-default types; an unknown community
            // gives an empty sequence.
            return getCachedProvider(root).GetInboundDocumentTypes(root, communityID);
        }

        /// <summary>
        /// Gets the outbound document type by it's document type ID, community ID, and trigger type
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="documentTypeID">The data source item type ID.</param>
        /// <param name="communityID">The community ID.</param>
        /// <param name="parentRuleID">The parent rule identifier.</param>
        /// <returns>the outbound document type</returns>
        public static ItemTypeXIHECommunity GetOutboundDocumentTypeByParentRule(IDataAccessRoot root, long documentTypeID, long communityID, long parentRuleID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));

            // Returns null when no outbound row matches the three-part key.
            return getCachedProvider(root).GetOutboundDocumentTypeByParentRule(root, documentTypeID, communityID, parentRuleID);
        }

        /// <summary>
        /// Get document types by datasource item type ID for registration
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="documentTypeID">The datasource item type ID</param>
        /// <returns></returns>
        public static IEnumerable<ItemTypeXIHECommunity> GetDocumentTypesForRegistration(IDataAccessRoot root, long documentTypeID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));

            // Only rows whose DefaultContentType is 0 are returned, so mappings that inherit a
            // content type from another document type are not registered.
            return getCachedProvider(root).GetDocumentTypesForRegistrationByID(root, documentTypeID);
        }

        /// <summary>
        /// One provider is cached per data source name, so all lookups share a snapshot built once
        /// and do not see rows changed after it was built.
        /// </summary>
        private static ItemTypeProvider getCachedProvider(IDataAccessRoot root)
        {
            return CoreUtility.GetDatasourceCollection(root.Session.DataSourceName,
                                                       dsn => new ItemTypeProvider(root),
                                                       CacheKey.ItemTypeXIHECommunity);
        }

        /// <summary>
        /// An in-memory index of every item type to community row, built in one pass when the cache
        /// is first filled.
        /// </summary>
        private sealed class ItemTypeProvider
        {
            public ItemTypeProvider(IDataAccessRoot root)
            {
                // All rows are loaded once; the queries below each index this same set.
                IEnumerable<ItemTypeXIHECommunity> itemTypes = root.ItemTypeXIHECommunityDataAccess.GetAllItemTypes();

                this.ItemTypesByCommunityID = itemTypes.ToLookup(p => p.CommunityID, p => p);

                this.InboundItemTypes = itemTypes.Where(p => p.IsInboundDocumentType || p.IsInboundDefaultDocumentType)
                                                 .ToLookup(p => p.CommunityID, p => p);

                // ToDictionary throws ArgumentException if two outbound rows share the same item
                // type, community and trigger type, so that key must be unique.
                this.OutboundItemTypesByParentRule = itemTypes.Where(p => p.IsOutboundDocumentType)
                                                              .ToDictionary(p => getOutboundItemTypeByParentRuleKey(p.ItemTypeID, p.CommunityID, p.TriggerType), p => p);

                // A zero DefaultContentType marks a row as a registration candidate; any nonzero
                // value leaves it out of this index.
                this.ItemTypesForRegistrationByID = itemTypes.Where(p => p.DefaultContentType == 0)
                                                             .ToLookup(p => p.ItemTypeID, p => p);
            }

            private ILookup<long, ItemTypeXIHECommunity> ItemTypesByCommunityID { get; }
            private ILookup<long, ItemTypeXIHECommunity> InboundItemTypes { get; }
            private IReadOnlyDictionary<Tuple<long, long, long>, ItemTypeXIHECommunity> OutboundItemTypesByParentRule { get; }
            private ILookup<long, ItemTypeXIHECommunity> ItemTypesForRegistrationByID { get; }

            public IEnumerable<ItemTypeXIHECommunity> GetDocumentTypesByCommunity(IDataAccessRoot root, long communityID)
            {
                return this.ItemTypesByCommunityID[communityID];
            }

            public IEnumerable<ItemTypeXIHECommunity> GetInboundDocumentTypes(IDataAccessRoot root, long communityID)
            {
                return this.InboundItemTypes[communityID];
            }

            public ItemTypeXIHECommunity GetOutboundDocumentTypeByParentRule(IDataAccessRoot root, long documentTypeID, long communityID, long parentRuleID)
            {
                // TryGetValue leaves the out value null on a miss, so a missing key returns null
                // instead of throwing.
                this.OutboundItemTypesByParentRule.TryGetValue(getOutboundItemTypeByParentRuleKey(documentTypeID, communityID, parentRuleID), out ItemTypeXIHECommunity itemTypeXIHECommunity);
                return itemTypeXIHECommunity;
            }

            public IEnumerable<ItemTypeXIHECommunity> GetDocumentTypesForRegistrationByID(IDataAccessRoot root, long documentID)
            {
                return this.ItemTypesForRegistrationByID[documentID];
            }
            
            /// <summary>
            /// Tuple equality is by value, so a newly built key matches one stored in the
            /// dictionary with the same three numbers.
            /// </summary>
            private static Tuple<long, long, long> getOutboundItemTypeByParentRuleKey(long itemTypeID, long communityID, long triggerType)
            {
                return new Tuple<long, long, long>(itemTypeID, communityID, triggerType);
            }
        }
    }
}
