using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core
{
    /// <summary>
    /// Expands keysets into a list of keyword records that belongs to no document type
    /// (Keyset.ExpandKeysets(session, keywordRecords, properties)): each record's primary
    /// keywords are looked up and the keyset's other values are written into that record.
    /// </summary>
    internal class KeywordRecordExpansionStrategy : KeysetExpansionStrategy
    {
        private readonly KeywordRecordList _keywordRecords;

        internal KeywordRecordExpansionStrategy(Session session, KeywordRecordList keywordRecords) : base(session)
        {
            _keywordRecords = keywordRecords;
        }

        protected override void preExpansion()
        {
            CurrentKeywordRecordList = _keywordRecords;
        }

        protected override void postExpansion()
        {
            if (RemoveBlanks)
            {
                _keywordRecords.RemoveBlanks();
            }

            if (RemoveDuplicates)
            {
                _keywordRecords.RemoveDuplicates();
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
        /// A grouped record takes only the keyword types of its group, one value each; a
        /// stand-alone record takes every value, overwriting its one keyword of the type when the
        /// options ask to overwrite.
        /// </summary>
        protected override void fillKeysetValue(KeysetValueList keysetValueList, KeysetValue keysetValue)
        {
            KeywordType keywordType = keysetValue.KeywordType;
            if (CurrentRecord.Type == KeywordStorageType.SingleKeywordRecord || CurrentRecord.Type == KeywordStorageType.MultipleKeywordRecord)
            {
                if (CurrentRecord.KeywordRecordType.IsKeywordTypePresent(keywordType))
                {
                    CurrentRecord.SetKeyword(keysetValue.CreateKeyword(false));
                }
                return;
            }

            KeywordList existingKeywords = CurrentRecord.Keywords.GetKeywordsOfType(keywordType);
            if (existingKeywords.Count == 1 && FlagUtility.IsFlagSet<KeysetExpansionOptions>(KeysetExpansionOptions, KeysetExpansionOptions.OverwritePreviousValue))
            {
                keysetValue.CopyValueToKeyword(existingKeywords[0]);
            }
            else
            {
                CurrentRecord.AddKeyword(keysetValue.CreateKeyword(false));
            }
        }
    }
}
