/*
 * Declares an object that holds keyword records and their keywords, indexed by position, ID and
 * name, and tied to the keyword type container that lists the types it may hold. Callers add or
 * remove single keywords or whole records, apply sets of records, look keywords up by type or
 * records by record type, and save package changes with validation properties. Several add, apply
 * and lookup members come in pairs: a plain form and one that also takes copy options or failure
 * options.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Keywords
{
    public interface IKeywordContainer : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        IKeywordTypeContainer KeywordTypeContainer { get; }

        ICoreObjectList<IKeywordRecord> KeywordRecords { get; }

        DateTime KeywordModifiedDate { get; }

        bool LogKeywordChanges { get; set; }

        void AddKeyword(IKeyword keyword);

        bool TryAddKeyword(IKeyword keyword);

        /// <summary>
        /// The Try forms report failure through their bool result instead of returning an error,
        /// and this form also takes KeywordCopyOptions, whose flags can be combined, together with
        /// FailureOptions.
        /// </summary>
        bool TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions);

        bool TryRemoveKeyword(IKeyword keyword);

        void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords);

        void ApplyKeywordRecords(IEnumerable<IKeywordRecord> keywordRecords, KeywordCopyOptions options);

        void AddKeywordRecord(IKeywordRecord keywordRecord);

        void AddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options);

        bool TryAddKeywordRecord(IKeywordRecord keywordRecord);

        bool TryAddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options, FailureOptions failureOptions);

        bool TryRemoveKeywordRecord(IKeywordRecord keywordRecord);

        bool TryGetKeywords(IKeywordType keywordType, out IEnumerable<IKeyword> keywordList);

        bool TryGetKeywords(IKeywordType keywordType, FailureOptions options, out IEnumerable<IKeyword> keywordList);

        /// <summary>
        /// The instance ID here is a long, while IKeywordRecord's own InstanceID is a nullable
        /// Guid.
        /// </summary>
        bool TryGetKeywordRecord(IKeywordRecordType keywordRecordType, long instanceID, out IKeywordRecord keywordRecord);

        bool TryGetFirstKeyword(IKeywordType keywordType, out IKeyword keyword);

        ICoreObjectList<IKeywordRecord> GetKeywordRecordsOfType(IKeywordRecordType keywordRecordType);

        IEnumerable<IKeyword> GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes);

        IEnumerable<IKeyword> GetKeywordsOfType(IKeywordType requestedKeywordType);

        /// <summary>
        /// Security keywords are read for a given session, so the result depends on who asks.
        /// </summary>
        ICoreObjectList<IKeyword> GetSecurityKeywords(ISession session, SecurityKeywordType type);

        bool SaveKeywordPackageChanges(KeywordValidationProperties properties);
    }
}
