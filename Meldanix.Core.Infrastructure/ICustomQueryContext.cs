using System.Collections.Generic;

using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Maintains the ability to interface with the core CustomQuery tables
    /// </summary>
    public interface ICustomQueryContext
    {
        /// <summary>
        /// Get KeywordTypes for custom query
        /// </summary>
        /// <returns></returns>
        IEnumerable<customkeytype> GetCQKeywordTypes();

        /// <summary>
        /// Get Itemtypes for custom query
        /// </summary>
        /// <returns></returns>
        IEnumerable<customit> GetCQXDocumentTypes();

        /// <summary>
        /// Get Itemtypes for custom query based on customquerynum
        /// </summary>
        /// <param name="cqNum">customQueryNum</param>
        /// <returns></returns>
        IEnumerable<customit> GetCQXDocumentTypesByID(long cqNum);

        /// <summary>
        /// Get Fieldtypes for custom query
        /// </summary>
        /// <returns></returns>
        IEnumerable<customft> GetCQXFolderTypes();

        /// <summary>
        /// Get document type groups for queries
        /// </summary>
        /// <returns></returns>
        IEnumerable<customdtg> GetCQXDocumentTypeGroups();

        /// <summary>
        /// Get document type groups for queries by customQueryNum
        /// </summary>
        /// <param name="cqNum">customQueryNum</param>
        /// <returns></returns>
        IEnumerable<customdtg> GetCQXDocumentTypeGroupsByID(long cqNum);

        /// <summary>
        /// Get keywordTypes by customQueryNum
        /// </summary>
        /// <param name="cqNum">customQueryNum</param>
        /// <returns></returns>
        IEnumerable<customkeytype> GetCQKeywordTypesByID(long cqNum);

        /// <summary>
        /// Get entries in the sqcustomquery table
        /// </summary>
        /// <returns></returns>
        IEnumerable<customquery> GetAllCustomQueries();

        /// <summary>
        /// Get all user-defined entries in the sqcustomquery table
        /// </summary>
        /// <returns></returns>
        IEnumerable<customquery> GetUserDefinedCustomQueries();

        /// <summary>
        /// Get a user_defined entry from the sqcustomquery table for the given user
        /// </summary>
        /// <param name="cqNum"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        customquery GetUserDefinedCustomQueryByID(long cqNum, long userID);

        /// <summary>
        /// Get all user-defined entries in the sqcustomquery table for the given user
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        IEnumerable<customquery> GetUserDefinedCustomQueriesForUser(long userID);

        /// <summary>
        /// Get all keywords and keytypes for a user-defined custom query.
        /// </summary>
        /// <param name="cqNum"></param>
        /// <returns></returns>
        IEnumerable<udqkeyword> GetUserDefinedQueryKeywordsForQuery(long cqNum);

        /// <summary>
        /// Returns query tokens matching a specific custom query by type
        /// </summary>
        /// <param name="cqNum">Custom Query Num</param>
        /// <param name="type">CQQueryType</param>
        /// <returns></returns>
        IEnumerable<cqquerytokens> GetCQTokensByCqNumAndType(long cqNum, long type);

        /// <summary>
        /// Returns all InCanvasSearch token entries of the specified type
        /// </summary>
        /// <param name="type">CQQueryType</param>
        /// <returns></returns>
        IEnumerable<cqquerytokens> GetAllCQTokensByType(long type);

        /// <summary>
        /// Get column settings for custom query by custom query number and user ID
        /// </summary>
        /// <param name="cqNum"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        IEnumerable<cqusercolumns> GetCQUserColumnsByCqNumAndUserID(long cqNum, long userID);

        /// <summary>
        /// Get a cqusercolumns list for the given user
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        IEnumerable<cqusercolumns> GetCQUserColumnsByUserID(long userID);

        /// <summary>
        /// Get custom query properties
        /// </summary>
        /// <returns></returns>
        IEnumerable<queryproperty> GetCQProperties();

        /// <summary>
        /// Acquire a transaction on the data source to prevent data corruption when deleting or creating custom queries.
        /// </summary>
        /// <returns></returns>
        DatabaseTransaction ObtainDatabaseTransaction();

        /// <summary>
        /// Delete custom query tokens from data source
        /// </summary>
        /// <param name="cqNum"></param>
        /// <returns></returns>
        long DeleteCQQueryTokensForCustomQuery(long cqNum);

        /// <summary>
        /// Delete keytypes from data source
        /// </summary>
        long DeleteKeyTypesForCustomQuery(long cqNum);

        /// <summary>
        /// Delete keysets from data source
        /// </summary>
        /// <param name="cqNum"></param>
        /// <returns></returns>
        long DeleteKeysetsForCustomQuery(long cqNum);

        /// <summary>
        /// Delete keywords from data source
        /// </summary>
        long DeleteKeywordsForCustomQuery(long cqNum);

        /// <summary>
        /// Delete docTypes from data source
        /// </summary>
        long DeleteDocumentTypesForCustomQuery(long cqNum);

        /// <summary>
        /// Delete docTypeGroups from data source
        /// </summary>
        long DeleteDocumentTypeGroupsForCustomQuery(long cqNum);

        /// <summary>
        /// Delete specified cqnum from sqcustomquery table
        /// </summary>
        /// <param name="cqNum"></param>
        /// <returns></returns>
        long DeleteUserDefinedCustomQuery(long cqNum);

        /// <summary>
        /// Inserts a new custom query into the data source.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        bool InsertCustomQuery(customquery query);

        /// <summary>
        /// Commits changes on a custom query to data source.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        long UpdateCustomQuery(customquery query);

        /// <summary>
        /// Inserts a query counter for a custom query.
        /// </summary>
        /// <param name="cqt"></param>
        /// <returns></returns>
        bool InsertCustomQueryToken(cqquerytokens cqt);

        /// <summary>
        /// Inserts a cq keyType into the data source.
        /// </summary>
        /// <param name="ckt"></param>
        /// <returns></returns>
        bool InsertCustomKeyType(customkeytype ckt);

        /// <summary>
        /// Inserts cq key keyset into data source.
        /// </summary>
        /// <param name="cks"></param>
        /// <returns></returns>
        bool InsertCustomxKeySet(customxkeyset cks);

        /// <summary>
        /// Inserts a new cq user define keyword for a custom query.
        /// </summary>
        /// <param name="udqk"></param>
        /// <returns></returns>
        bool InsertUserDefinedQueryKeyword(udqkeyword udqk);

        /// <summary>
        /// Inserts an entry that stipulates which itemtypes may be queried by a customquery.
        /// </summary>
        /// <param name="cit"></param>
        /// <returns></returns>
        bool InsertCustomIt(customit cit);

        /// <summary>
        /// Inserts an entry that stipulates which itemtype groups may be queried by a customquery.
        /// </summary>
        /// <param name="ctg"></param>
        /// <returns></returns>
        bool InsertCustomDtg(customdtg ctg);

        /// <summary>
        /// Inserts a new cqusercolumns object
        /// </summary>
        /// <param name="cqUserColumns"></param>
        /// <returns></returns>
        bool InsertCqUserColumns(cqusercolumns cqUserColumns);

        /// <summary>
        /// Deletes old usercolumns object and inserts new ones given.
        /// </summary>
        /// <param name="cqUserColumns"></param>
        /// <returns></returns>
        long UpdateCqUserColumns(cqusercolumns cqUserColumns);
    }
}
