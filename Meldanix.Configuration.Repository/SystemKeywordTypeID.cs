/*
 * Holds fixed ItemID values for built-in keyword types, so callers can compare or look them up
 * without querying the repository. Each field pairs a RepositoryItemType with a negative number.
 * The first group uses KeywordType and the other two groups use WFKeywordType. The fields are
 * static readonly, so every caller shares the same instance for a given key.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;


namespace Meldanix.Configuration.Repository
{
    public static class SystemKeywordTypeID
    {
        #region system keyword type

        /// <summary>
        /// The numbers are neither contiguous nor ordered by field: DocumentHandle uses -26 between
        /// -7 and -8, and the workflow fields jump to -71 through -77 with -76 unused here.
        /// </summary>
        public static readonly ItemID FileName = new ItemID(RepositoryItemType.KeywordType, -3);
        public static readonly ItemID FilePath = new ItemID(RepositoryItemType.KeywordType, -4);
        public static readonly ItemID DocumentDate = new ItemID(RepositoryItemType.KeywordType, -6);
        public static readonly ItemID DateStored = new ItemID(RepositoryItemType.KeywordType, -7);
        public static readonly ItemID DocumentHandle = new ItemID(RepositoryItemType.KeywordType, -26);
        public static readonly ItemID DocumentName = new ItemID(RepositoryItemType.KeywordType, -8);
        public static readonly ItemID DocumentType = new ItemID(RepositoryItemType.KeywordType, -9);
        public static readonly ItemID WorkflowEntryToQueueDate = new ItemID(RepositoryItemType.KeywordType, -71);
        public static readonly ItemID WorkflowAssignedTo = new ItemID(RepositoryItemType.KeywordType, -72);
        public static readonly ItemID WorkflowRevision = new ItemID(RepositoryItemType.KeywordType, -73);
        public static readonly ItemID WorkflowVersion = new ItemID(RepositoryItemType.KeywordType, -74);
        public static readonly ItemID WorkflowBatchNumber = new ItemID(RepositoryItemType.KeywordType, -75);
        public static readonly ItemID DocumentAuthor = new ItemID(RepositoryItemType.KeywordType, -77);

        #endregion

        #region system workflow keyword type

        /// <summary>
        /// Workflow keyword types run from -201 to -213 across this region and the next; -208 and
        /// -209 sit in the following region, so the two regions together cover the range without
        /// gaps.
        /// </summary>
        public static readonly ItemID ContentType = new ItemID(RepositoryItemType.WFKeywordType, -201);
        public static readonly ItemID ContentClass = new ItemID(RepositoryItemType.WFKeywordType, -202);
        public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.WFKeywordType, -203);
        public static readonly ItemID CurrentQueueName = new ItemID(RepositoryItemType.WFKeywordType, -204);
        public static readonly ItemID Priority = new ItemID(RepositoryItemType.WFKeywordType, -205);
        public static readonly ItemID OwnedBy = new ItemID(RepositoryItemType.WFKeywordType, -206);
        public static readonly ItemID OwnershipStatus = new ItemID(RepositoryItemType.WFKeywordType, -207);
        public static readonly ItemID ItemTypeID = new ItemID(RepositoryItemType.WFKeywordType, -210);
        /// <summary>
        /// The field name matches its type name, but C# still resolves ItemID in this class's
        /// initializers to the type, because the field is of that same type.
        /// </summary>
        public static readonly ItemID ItemID = new ItemID(RepositoryItemType.WFKeywordType, -211);
        public static readonly ItemID CurrentLifeCycleID = new ItemID(RepositoryItemType.WFKeywordType, -212);
        public static readonly ItemID CurrentLifeCycleName = new ItemID(RepositoryItemType.WFKeywordType, -213);

        #endregion

        #region workflow keyword type

        public static readonly ItemID EntryToQueueDate = new ItemID(RepositoryItemType.WFKeywordType, -208);
        public static readonly ItemID AssignedTo = new ItemID(RepositoryItemType.WFKeywordType, -209);

        #endregion
    }
}
