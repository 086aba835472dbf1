using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Data
{
    /// <summary>
    /// Keyword data access of a keyword container, in the core or in the disconnected client.
    /// </summary>
    public interface IKeywordDataAccess
    {
        /// <summary>
        /// Keeps one database connection open for the calls made until the result is disposed.
        /// </summary>
        IDisposable SustainConnection();

        KeywordList LoadStandardKeywordTypes(KeywordTypeList requestedKeywordTypes, KeyQueryType type, long id);

        KeywordList LoadStandardKeywordByType(KeywordType keywordType, KeyQueryType type, long id);

        KeywordRecordList LoadKeywordRecord(KeywordRecordType group, KeyQueryType type, long objectID);

        void SaveKeyword(Keyword kwd, KeyQueryType qryType, long objectID);

        void DeleteKeyword(Keyword keyword, KeyQueryType qryType, long objectID);

        void DeleteKeywords(IKeywordType keywordType, KeyQueryType queryType, long objectID);

        bool InsertKeywordRecord(KeywordRecord kwdRec, KeyQueryType type, long id, DateTime time);

        bool UpdateKeywordRecord(KeywordRecord kwdRec, KeyQueryType type, long id, DateTime time);

        bool DeleteKeywordRecord(KeywordRecord keywordRecord, KeyQueryType type, long id);

        void DeleteKeywordRecords(KeywordRecordType keywordRecordType, KeyQueryType type, long objectID);
    }
}
