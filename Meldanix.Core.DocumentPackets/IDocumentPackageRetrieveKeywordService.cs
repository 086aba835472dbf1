using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// An interface that provides methods for retrieving keyword data when 
    /// performing 
    /// a retrieval operation on a document or portfolio (or oter eng 
    /// packages).  
    /// </summary>
    public interface IDocumentPackageRetrieveKeywordService
    {
        /// <summary>
        /// Gets the keyword records for the packet or document.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="archiveDocTypeID"></param>
        /// <param name="primaryDocID"></param>
        /// <param name="keywordMap"></param>
        /// <param name="template"></param>
        /// <param name="keywordDataValidationGuid"></param>
        /// <returns></returns>
        IEnumerable<KeywordRecord> GetKeywordRecords(
            Session session,
            long archiveDocTypeID,
            long primaryDocID,
            List<KeyValuePair<long, string>> keywordMap,
            DocPacketTemplate template,
            out string keywordDataValidationGuid);

        /// <summary>
        /// Same lookup as the overload above, but it takes the archive document type object instead
        /// of its ID.
        /// </summary>
        IEnumerable<KeywordRecord> GetKeywordRecords(
            Session session,
            DocumentType archiveDocType,
            long primaryDocID,
            List<KeyValuePair<long, string>> keywordMap,
            DocPacketTemplate template,
            out string keywordDataValidationGuid);

        /// <summary>
        /// This overload starts from keyword records that already exist rather than a keyword map;
        /// canChangeKeywords is passed with them.
        /// </summary>
        IEnumerable<KeywordRecord> GetKeywordRecords(
            Session session,
            DocumentType archiveDocType,
            long primaryDocID,
            KeywordRecordList keywordRecords,
            bool canChangeKeywords,
            out string keywordDataValidationGuid);
    }
}
