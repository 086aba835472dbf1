using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core
{
    /// <summary>
    /// Expands keysets into a plain keyword list (Keyset.ExpandKeysets(session, keywords,
    /// properties)): the list's primary keywords are looked up and the keyset's other values are
    /// added to the list itself.
    /// </summary>
    internal class KeywordExpansionStrategy : KeysetExpansionStrategy
    {
        private readonly KeywordList _keywords;

        internal KeywordExpansionStrategy(Session session, KeywordList keywords) : base(session)
        {
            _keywords = keywords;
        }

        /// <summary>
        /// The list is gathered as one stand-alone record holding its keywords.
        /// </summary>
        protected override void preExpansion()
        {
            KeywordRecordList records = new KeywordRecordList();
            records.Add(KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(_session, _keywords));
            CurrentKeywordRecordList = records;
        }

        protected override void postExpansion()
        {
            if (RemoveBlanks)
            {
                _keywords.RemoveBlanks();
            }

            if (RemoveDuplicates)
            {
                _keywords.RemoveDuplicates();
            }
        }

        protected override void preKeywordRecordExpansion() { }

        protected override void postKeywordRecordExpansion() { }

        protected override void preKeywordRecordFilled() { }

        protected override void postKeywordRecordFilled() { }

        protected override bool preKeysetExpansion(KeysetValueList keysetValueList)
        {
            return false;
        }

        protected override void postKeysetExpansion(KeysetValueList keysetValueList) { }

        protected override bool keysetExpanded(KeysetValueList keysetValueList)
        {
            return false;
        }

        /// <summary>
        /// The value overwrites the list's one keyword of its type when the options ask to
        /// overwrite; otherwise it is added to the list.
        /// </summary>
        protected override void fillKeysetValue(KeysetValueList keysetValueList, KeysetValue keysetValue)
        {
            KeywordList existingKeywords = _keywords.GetKeywordsOfType(keysetValue.KeywordType);
            if (existingKeywords.Count == 1 && FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.OverwritePreviousValue))
            {
                keysetValue.CopyValueToKeyword(existingKeywords[0]);
            }
            else
            {
                _keywords.Add(keysetValue.CreateKeyword(false));
            }
        }
    }
}
