/*
 * Declares reads and writes for custom queries. The reads cover linked keyword, document, folder
 * and document type group types, user-defined queries with their keywords, tokens and per-user
 * columns, and query properties. The writes save, update or delete user-defined queries. Several
 * lookups come in pairs: one over every row, and one narrowed by a long query number or user ID.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Data {
    public interface ICustomQueryDataAccess {

        CustomQueryXKeywordTypeList GetCQKeywordTypes();

        CustomQueryXDocumentTypeList GetCQXDocumentTypes();

        CustomQueryXDocumentTypeList GetCQXDocumentTypesByID(long cqNum);

        CustomQueryXFolderTypeList GetCQXFolderTypes();

        CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroups();

        CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroupsByID(long cqNum);

        /// <summary>
        /// Shares its name with the parameterless GetCQKeywordTypes. Given a query number, it
        /// returns a legacy DataObjectList of FenteLor.customkeytype rows rather than a
        /// CustomQueryXKeywordTypeList.
        /// </summary>
        Meldanix.Data.Legacy.DataObjectList<FenteLor.customkeytype> GetCQKeywordTypes(long cqNum);

        CustomQueryList GetAllCustomQueries();

        CustomQueryList GetUserDefinedCustomQueries();

        CustomQueryList GetUserDefinedCustomQueries(Session session);

        CustomQuery GetUserDefinedCustomQueryByID(long userID, long cqNum);

        UserDefinedQueryKeywordList GetUserDefinedKeywords(long cqNum);

        CustomQueryTokenList GetCQTokens(long cqNum, long type);

        CustomQueryTokenList GetAllCQTokens(long type);

        CustomQueryUserColumnList GetCQUserColumns(long cqNum, long userID);

        CustomQueryUserColumnList GetCQUserColumns(long userID);

        QueryPropertyList GetQueryProperties();

        void UpdateUserDefinedQueryData(CustomQuery query, CustomQuery.CustomQueryProperties props);

        void DeletedUserDefinedQuery(CustomQuery query);

        CustomQuery SaveNewUserDefinedQueryData(FenteLor.customquery cq, CustomQuery.CustomQueryProperties props);

        bool InsertCqUserColumns(FenteLor.cqusercolumns cqUserColumns);

        long UpdateCqUserColumns(FenteLor.cqusercolumns cqUserColumns);

    }
}
