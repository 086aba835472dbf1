using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A keyword type in common, as the task's configuration stores it.
    /// </summary>
    public class CommonKeywordTypeImpl : ICommonKeywordType
    {
        private readonly ItemID _keywordTypeID;
        private readonly bool _searchMultipleValuesIndependently;

        public CommonKeywordTypeImpl(ItemID keywordTypeID, bool searchMultipleValuesIndependently)
        {
            _keywordTypeID = keywordTypeID;
            _searchMultipleValuesIndependently = searchMultipleValuesIndependently;
        }

        /// <summary>Takes the keyword type by its database ID.</summary>
        public CommonKeywordTypeImpl(long keywordTypeID, bool searchMultipleValuesIndependently)
            : this(new ItemID(RepositoryItemType.KeywordType, keywordTypeID), searchMultipleValuesIndependently)
        {
        }

        public ItemID KeywordTypeID => _keywordTypeID;

        public bool SearchMultipleValuesIndependently => _searchMultipleValuesIndependently;
    }
}
