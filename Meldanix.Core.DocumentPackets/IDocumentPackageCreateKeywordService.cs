using Meldanix.Common.Core.Keywords;
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// An interface that provides methods for retrieving keyword data when 
    /// creating
    /// a document or portfolio (or oter eng packages).  
    /// </summary>
    public interface IDocumentPackageCreateKeywordService
    {
        /// <summary>
        /// Gets the keyword records based on the serialized ElementList from 
        /// the Snap docs API call
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="archiveDocType">Archive type for the packet</param>
        /// <param name="primaryDocID">Primary doc ID for the packet. If it's
        /// not for a specific doc, just pass in 0.</param>
        /// <param name="keywordElements">Element list of data from the
        /// createFromTemplate API instance</param>
        /// <param name="keywordValuesCacheGuid">Guid token representing the
        /// elementlist's location in the state store</param>
        /// <returns></returns>
        KeywordRecordList GetKeywordRecordsFromElementList(
            Session session,
            DocumentType archiveDocType,
            long primaryDocID,
            ElementList keywordElements,
            string keywordValuesCacheGuid);

        /// <summary>
        /// Gets the keyword records based on the serialized ElementList from 
        /// the Snap docs API call using a list of keyword/value pairs.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="archiveDocType">Archive type for the packet</param>
        /// <param name="keywordElements">Element list of data from the
        /// createFromTemplate API instance</param>
        /// <param name="keywordValuesCacheGuid">Guid token representing the
        /// elementlist's location in the state store</param>
        /// <returns></returns>
        KeywordRecordList GetAdhocKeywordRecords(
            Session session,
            DocumentType archiveDocType,
            ElementList keywordElements,
            string keywordValuesCacheGuid);
        /// <summary>
        /// Gets set of keyword records from a keyword map and primary document
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="archiveDocType">The primary archive doc type so we
        /// know what docs we need to retrieve.</param>
        /// <param name="primaryDocID">The main doc ID</param>
        /// <param name="keywordMap">The keyword map to use</param>
        /// <param name="templateName"></param>
        /// <returns></returns>
        KeywordRecordList GetKeywordRecordsAutoGenerate(
            Session session,
            DocumentType archiveDocType,
            long primaryDocID,
            List<KeyValuePair<long, string>> keywordMap,
            string templateName);

        /// <summary>
        /// Gets the keyword records from the state store bases on the passed
        /// in guid.
        /// </summary>
        /// <param name="session">Current session object</param>
        /// <param name="keywordCacheGuid">Guid value representing the storage token for
        /// the keyword values for a specific document / packet / file / etc.</param>
        /// <param name="archiveDocType">Archive type for the packet</param>
        /// <returns></returns>
        KeywordRecordList GetKeywordRecordsFromStateStore(
            Session session,
            string keywordCacheGuid,
            DocumentType archiveDocType);

    }
}
