/*
 * Adapts an ICustomQueryContext for custom query data. Read methods fetch rows from the context
 * and convert them with ConvertTo into the matching list or object type, passing _dataSourceName
 * to each conversion. Write methods run inside one database transaction: they update or insert the
 * query row, delete its child rows where needed, and then rebuild those child rows from a
 * CustomQueryProperties object in a fixed order. Display and sort tokens are numbered from 1 as a
 * string in idchar3; the other child kinds are numbered from 0 in a sequence field. The two small
 * wrapper classes at the end have virtual members, so a subclass can replace them.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CustomQueryDataAccessAdapter : ICustomQueryDataAccess
    {
        /// <summary>
        /// Passed to every ConvertTo call and also assigned to queries created by
        /// SaveNewUserDefinedQueryData.
        /// </summary>
        private string _dataSourceName;

        private ICustomQueryContext _context;
        /// <summary>
        /// Used only when saving display tokens, to fill in the default heading of a keyword
        /// column.
        /// </summary>
        private NameLocalizedWrapper _nameLocalizedCache;
        /// <summary>
        /// Used only when saving keyword values, to obtain the keywords of a QueryRecord.
        /// </summary>
        private KeywordWrapper _keywordCache;
        public CustomQueryDataAccessAdapter(string dataSourceName, ICustomQueryContext context, NameLocalizedWrapper nameLocalizedCache, KeywordWrapper keywordCache)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _nameLocalizedCache = nameLocalizedCache;
            _keywordCache = keywordCache;
        }

        /// <summary>
        /// Returns a list of all the Keyword Types used by a Custom Query.
        /// </summary>
        /// <returns>Custom Query Keyword Type List</returns>
        public CustomQueryXKeywordTypeList GetCQKeywordTypes()
        {
            // ConvertTo turns the context's customkeytype rows into the list type and passes it
            // the data source name; every read method below works the same way.
            return _context.GetCQKeywordTypes().ConvertTo<customkeytype, CustomQueryXKeywordTypeList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Document Types used by Custom Queries in Studio.
        /// </summary>
        /// <returns>Custom Query Document Type List</returns>
        public CustomQueryXDocumentTypeList GetCQXDocumentTypes()
        {
            return _context.GetCQXDocumentTypes().ConvertTo<customit, CustomQueryXDocumentTypeList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Document Types used by the specified Custom Query.
        /// </summary>
        /// <returns>Custom Query Document Type List</returns>
        public CustomQueryXDocumentTypeList GetCQXDocumentTypesByID(long cqNum)
        {
            return _context.GetCQXDocumentTypesByID(cqNum).ConvertTo<customit, CustomQueryXDocumentTypeList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Folder Types used by Custom Queries in Studio.
        /// </summary>
        /// <returns>Custom Query Folder Type List</returns>
        public CustomQueryXFolderTypeList GetCQXFolderTypes()
        {
            return _context.GetCQXFolderTypes().ConvertTo<customft, CustomQueryXFolderTypeList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Document Type Groups used by Custom Queries in Studio.
        /// </summary>
        /// <returns>Custom Query Document Type Group List</returns>
		public CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroups()
        {
            return _context.GetCQXDocumentTypeGroups().ConvertTo<customdtg, CustomQueryXDocumentTypeGroupList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Document Type Groups used by the specified Custom Query.
        /// </summary>
        /// <returns>Custom Query Document Type Group List</returns>
		public CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroupsByID(long cqNum)
        {
            return _context.GetCQXDocumentTypeGroupsByID(cqNum).ConvertTo<customdtg, CustomQueryXDocumentTypeGroupList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Custom Keyword Types used by a given Custom Query.
        /// </summary>
        /// <param name="cqNum"> Custom Query ID</param>
        /// <returns>Custom Keyword Types</returns>
        public DataObjectList<customkeytype> GetCQKeywordTypes(long cqNum)
        {
            // Unlike the overload without parameters, this returns a DataObjectList<customkeytype>
            // and reads only the keyword types of the given query.
            return _context.GetCQKeywordTypesByID(cqNum).ConvertTo<customkeytype, DataObjectList<customkeytype>>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the Custom Queries in the current data source.
        /// </summary>
        /// <returns>Custom Query List</returns>
        public CustomQueryList GetAllCustomQueries()
        {
            return _context.GetAllCustomQueries().ConvertTo<customquery, CustomQueryList>(_dataSourceName);
        }

        /// <summary>
        /// Returns a list of all the user defined Custom Queries.
        /// </summary>
        /// <returns>CustomQueryList</returns>
        public CustomQueryList GetUserDefinedCustomQueries()
        {
            return _context.GetUserDefinedCustomQueries().ConvertTo<customquery, CustomQueryList>(_dataSourceName);
        }

        public CustomQueryList GetUserDefinedCustomQueries(Session session)
        {
            // Forwards only session.User.ID, so session and its User must not be null.
            return GetUserDefinedCustomQueries(session.User.ID);
        }

        public CustomQueryList GetUserDefinedCustomQueries(long userID)
        {
            return _context.GetUserDefinedCustomQueriesForUser(userID).ConvertTo<customquery, CustomQueryList>(_dataSourceName);
        }

        public CustomQuery GetUserDefinedCustomQueryByID(long userID, long cqNum)
        {
            // The context takes cqNum first and userID second, which is the reverse of this
            // method's parameter order.
            customquery customQuery = _context.GetUserDefinedCustomQueryByID(cqNum, userID);
            // No match returns null without calling ConvertTo.
            if (customQuery == null)
            {
                return null;
            }
            return customQuery.ConvertTo<customquery, CustomQuery>(_dataSourceName);
        }

        public UserDefinedQueryKeywordList GetUserDefinedKeywords(long cqNum)
        {
            return _context.GetUserDefinedQueryKeywordsForQuery(cqNum).ConvertTo<udqkeyword, UserDefinedQueryKeywordList>(_dataSourceName);
        }

        public CustomQueryTokenList GetCQTokens(long cqNum, long type)
        {
            return _context.GetCQTokensByCqNumAndType(cqNum, type).ConvertTo<cqquerytokens, CustomQueryTokenList>(_dataSourceName);
        }

        public CustomQueryTokenList GetAllCQTokens(long type)
        {
            return _context.GetAllCQTokensByType(type).ConvertTo<cqquerytokens, CustomQueryTokenList>(_dataSourceName);
        }

        public CustomQueryUserColumnList GetCQUserColumns(long cqNum, long userID)
        {
            return _context.GetCQUserColumnsByCqNumAndUserID(cqNum, userID).ConvertTo<cqusercolumns, CustomQueryUserColumnList>(_dataSourceName);
        }

        public CustomQueryUserColumnList GetCQUserColumns(long userID)
        {
            return _context.GetCQUserColumnsByUserID(userID).ConvertTo<cqusercolumns, CustomQueryUserColumnList>(_dataSourceName);
        }

        public QueryPropertyList GetQueryProperties()
        {
            return _context.GetCQProperties().ConvertTo<queryproperty, QueryPropertyList>(_dataSourceName);
        }

        public void UpdateUserDefinedQueryData(CustomQuery query, CustomQuery.CustomQueryProperties props)
        {
            // The query row update, the deletes and the reinserts all share one transaction; an
            // exception skips Commit and leaves the transaction to its Dispose.
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                // The update runs only when the query is dirty, because && short-circuits. Zero
                // affected rows throws before any child rows are touched.
                if (query.IsDirty && _context.UpdateCustomQuery(query.As<CustomQuery, customquery>()) == 0)
                {
                    throw new Exception("Failed to update User Defined Custom Query");
                }

                // Deleting first makes the save a full replacement; without it, the save would add
                // a second copy of every token and link row.
                deleteUserDefinedQueryData(query);
                saveUserDefinedQueryData(query, props);

                transaction.Commit();
            }
        }

        public void DeletedUserDefinedQuery(CustomQuery query)
        {
            // Queries of any other type are ignored without error.
            if (query.Type == CustomQueryType.UserDefined)
            {
                using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
                {
                    // Child rows are removed before the query row itself.
                    deleteUserDefinedQueryData(query);
                    _context.DeleteUserDefinedCustomQuery(query.ID);
                    transaction.Commit();
                }
            }
        }

        public CustomQuery SaveNewUserDefinedQueryData(customquery cq, CustomQuery.CustomQueryProperties props)
        {
            bool result = false;
            CustomQuery newQuery;

            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                // A new row is inserted and a dirty row is updated. A row that is neither leaves
                // result false, so an unchanged existing cq throws below.
                if (cq.IsNew)
                {
                    result = _context.InsertCustomQuery(cq);
                }
                else if (cq.IsDirty)
                {
                    result = _context.UpdateCustomQuery(cq) != 0;
                }

                if (!result)
                {
                    throw new Exception("Failed to create User Defined Custom Query");
                }

                // The conversion happens after the insert or update, and child rows are keyed by
                // the resulting newQuery.ID.
                newQuery = cq.As<customquery, CustomQuery>();
                newQuery.DataSourceName = _dataSourceName;

                saveUserDefinedQueryData(newQuery, props);

                transaction.Commit();
            }

            return newQuery;
        }

        /// <summary>
        /// Removes six kinds of child rows keyed by query.ID. It leaves the query row and the
        /// cqusercolumns rows in place.
        /// </summary>
        private void deleteUserDefinedQueryData(CustomQuery query)
        {
            _context.DeleteCQQueryTokensForCustomQuery(query.ID);
            _context.DeleteDocumentTypeGroupsForCustomQuery(query.ID);
            _context.DeleteDocumentTypesForCustomQuery(query.ID);
            _context.DeleteKeysetsForCustomQuery(query.ID);
            _context.DeleteKeyTypesForCustomQuery(query.ID);
            _context.DeleteKeywordsForCustomQuery(query.ID);
        }

        /// <summary>
        /// Both arguments are checked before anything is written. The seven save steps then run in
        /// this order, each reading one collection from props.
        /// </summary>
        private void saveUserDefinedQueryData(CustomQuery query, CustomQuery.CustomQueryProperties props)
        {
            Guard.VerifyArgumentNotNull(query, "query");
            Guard.VerifyArgumentNotNull(props, "props");

            saveDisplayItemQueryTokens(props.GetDisplayItems(), query);

            saveSortItemQueryTokens(props.GetSortItems(), query);

            saveKeywordTypes(props.GetKeywordTypes(), query);

            saveKeySets(props.GetKeywordRecordTypes(), query);

            saveKeywordValues(props.GetKeywordValues(), query);

            saveDocumentTypes(props.GetDocumentTypes(), query);

            saveDocumentTypeGroups(props.GetDocumentTypeGroups(), query);

        }

        /// <summary>
        /// Writes one DisplayColumn token per item, with a 1-based position stored as text. For
        /// example, the third item gets idchar3 = "3". Keyword items record the keyword type ID in
        /// idchar1. Attribute items take their identifiers, width and fallback heading from
        /// ColumnInfoFromAttribute.
        /// </summary>
        private void saveDisplayItemQueryTokens(IEnumerable<QueryDisplayItem> displayItems, CustomQuery query)
        {
            long i = 1;
            foreach (QueryDisplayItem dispItem in displayItems)
            {
                cqquerytokens token = new cqquerytokens();
                token.tokentype = (long)CustomQueryToken.TokenType.DisplayColumn;
                token.cqnum = query.ID;
                // A custom heading sets the ColumnTitle flag and keyvaluechar. The fallback
                // headings below apply only when keyvaluechar is still empty.
                if (dispItem.UseCustomHeading)
                {
                    token.tokenflags = FlagUtility.SetFlag(token.tokenflags, CustomQueryToken.TokenFlags.ColumnTitle, true);
                    token.keyvaluechar = dispItem.Heading;
                }
                token.columnwidth = dispItem.ColumnWidth;
                token.idchar3 = i.ToString();
                token.idchar4 = String.Empty;

                if (dispItem.Type == DisplayItemTokenType.Keyword)
                {
                    //set this to something other than the default of 0 to tell us it's something other thsn an attribute
                    token.tokenflags = FlagUtility.SetFlag(token.tokenflags, CustomQueryToken.TokenFlags.ReservedKeyword, true);

                    //set things up so we can figure out what the keyword is
                    token.idchar1 = dispItem.KeywordType.ID.ToString();
                    token.idchar2 = string.Empty;

                    //set the keyvaluechar with the keywordname if it's not already set
                    if (token.keyvaluechar.Equals(string.Empty))
                    {
                        // The localized name comes through the wrapper, so a subclass can supply
                        // it.
                        token.keyvaluechar = _nameLocalizedCache.NameLocalized(dispItem.KeywordType);
                    }
                }
                else if (dispItem.Type == DisplayItemTokenType.Attribute)
                {
                    //crack the custquerystuff to get some extra column info
                    var columnInfo = QueryDisplayItem.ColumnInfoFromAttribute(dispItem.TokenValue);

                    if (columnInfo != null)
                    {
                        token.idchar1 = columnInfo.Item1;
                        token.idchar2 = columnInfo.Item2;
                        // Replaces the width copied from dispItem.ColumnWidth above when column
                        // info is available.
                        token.columnwidth = columnInfo.Item3;

                        if (token.keyvaluechar.Equals(string.Empty))
                        {
                            token.keyvaluechar = columnInfo.Item4;
                        }
                    }

                }

                // The insert happens only when IsNew reports true for the token just constructed.
                if (token.IsNew)
                {
                    _context.InsertCustomQueryToken(token);
                }

                // The position advances for every item, including items of a type that neither
                // branch handles.
                i++;
            }
        }

        /// <summary>
        /// Each sort item is a tuple of either an attribute or a keyword type with a sort order. A
        /// Descending order sets the Descending flag, and the 1-based position goes in idchar3 as
        /// text.
        /// </summary>
        private void saveSortItemQueryTokens(IEnumerable<object> sortItems, CustomQuery query)
        {
            long i = 1;
            foreach (object sortItem in sortItems)
            {
                cqquerytokens token = new cqquerytokens();
                token.tokentype = (long)CustomQueryToken.TokenType.Sort;
                token.cqnum = query.ID;
                token.idchar3 = i.ToString();
                token.idchar4 = String.Empty;

                // Attribute sorts store the column identifiers from ColumnInfoFromAttribute in
                // idchar1 and idchar2, and leave them unset if that returns null.
                if (sortItem is Tuple<DisplayItemAttribute, DisplayItemOrder>)
                {
                    Tuple<DisplayItemAttribute, DisplayItemOrder> attribTuple = (Tuple<DisplayItemAttribute, DisplayItemOrder>)sortItem;
                    if (attribTuple.Item2 == DisplayItemOrder.Descending)
                    {
                        token.tokenflags = FlagUtility.SetFlag(token.tokenflags, CustomQueryToken.TokenFlags.Descending, true);
                    }

                    var columnInfo = QueryDisplayItem.ColumnInfoFromAttribute(attribTuple.Item1);

                    if (columnInfo != null)
                    {
                        token.idchar1 = columnInfo.Item1;
                        token.idchar2 = columnInfo.Item2;
                    }
                }
                else
                {
                    // Any item that is not an attribute tuple takes this branch as a keyword tuple
                    // and is flagged ReservedKeyword, like a keyword display column.
                    Tuple<KeywordType, DisplayItemOrder> kwTuple = sortItem as Tuple<KeywordType, DisplayItemOrder>;
                    token.tokenflags = FlagUtility.SetFlag(token.tokenflags, CustomQueryToken.TokenFlags.ReservedKeyword, true);
                    if (kwTuple.Item2 == DisplayItemOrder.Descending)
                    {
                        token.tokenflags = FlagUtility.SetFlag(token.tokenflags, CustomQueryToken.TokenFlags.Descending, true);
                    }

                    token.idchar1 = kwTuple.Item1.ID.ToString();
                    token.idchar2 = String.Empty;
                }

                if (token.IsNew)
                {
                    _context.InsertCustomQueryToken(token);
                }

                i++;
            }
        }

        /// <summary>
        /// Records each keyword type with its keyset and a 0-based seqnum in the enumeration order.
        /// </summary>
        private void saveKeywordTypes(IEnumerable<KeywordType> keywordTypes, CustomQuery query)
        {
            long i = 0;
            foreach (KeywordType kwType in keywordTypes)
            {
                customkeytype cqKeyType = new customkeytype();
                cqKeyType.cqnum = query.ID;
                cqKeyType.keysetnum = kwType.KeysetID;
                cqKeyType.keytypenum = kwType.ID;
                cqKeyType.seqnum = i;

                if (cqKeyType.IsNew)
                {
                    _context.InsertCustomKeyType(cqKeyType);
                }

                i++;
            }
        }

        /// <summary>
        /// Stores each record type's ID in keysettablenum, with a 0-based seqnum.
        /// </summary>
        private void saveKeySets(IEnumerable<KeywordRecordType> recordTypes, CustomQuery query)
        {
            long i = 0;
            foreach (KeywordRecordType ksType in recordTypes)
            {
                customxkeyset cqKeySet = new customxkeyset();
                cqKeySet.cqnum = query.ID;
                cqKeySet.seqnum = i;
                cqKeySet.keysettablenum = ksType.ID;

                if (cqKeySet.IsNew)
                {
                    _context.InsertCustomxKeySet(cqKeySet);
                }

                i++;
            }
        }

        /// <summary>
        /// A QueryRecord expands into one row per keyword. All of those rows share the record's
        /// sequence number and carry its KeywordGroup ID as KeysetID. A standalone QueryKeyword
        /// gets its own sequence number and no KeysetID here. For example, a record with two
        /// keywords followed by a keyword gives sequences 0, 0 and 1.
        /// </summary>
        private void saveKeywordValues(IEnumerable<object> keywordValues, CustomQuery query)
        {
            {
                long i = 0;
                foreach (object obj in keywordValues)
                {
                    if (obj is QueryRecord)
                    {
                        QueryRecord qr = (QueryRecord)obj;
                        // handle the records keywords
                        foreach (QueryKeyword qk in _keywordCache.Keyword(((QueryRecord)obj).Keywords))
                        {
                            UserDefinedQueryKeyword udQryKw = UserDefinedQueryKeyword.FromQueryKeyword(qk);
                            udQryKw.QueryID = query.ID;
                            udQryKw.Sequence = i;
                            udQryKw.KeysetID = qr.KeywordGroup.ID;

                            if (udQryKw.IsNew)
                            {
                                _context.InsertUserDefinedQueryKeyword(udQryKw.As<UserDefinedQueryKeyword, udqkeyword>());
                            }
                        }
                    }
                    else if (obj is QueryKeyword)
                    {
                        QueryKeyword qk = (QueryKeyword)obj;
                        UserDefinedQueryKeyword udQryKw = UserDefinedQueryKeyword.FromQueryKeyword(qk);
                        udQryKw.QueryID = query.ID;
                        udQryKw.Sequence = i;

                        if (udQryKw.IsNew)
                        {
                            _context.InsertUserDefinedQueryKeyword(udQryKw.As<UserDefinedQueryKeyword, udqkeyword>());
                        }
                    }

                    // Advances for every object, so an object of neither type still uses up a
                    // sequence number.
                    i++;
                }
            }
        }

        /// <summary>
        /// Links each document type ID to the query with a 0-based seqnum.
        /// </summary>
        private void saveDocumentTypes(IEnumerable<DocumentType> documentTypes, CustomQuery query)
        {
            long i = 0;
            foreach (DocumentType docType in documentTypes)
            {
                customit cqDocType = new customit();
                cqDocType.cqnum = query.ID;
                cqDocType.itemtypenum = docType.ID;
                cqDocType.seqnum = i;

                if (cqDocType.IsNew)
                {
                    _context.InsertCustomIt(cqDocType);
                }
                i++;
            }
        }

        /// <summary>
        /// Links each document type group ID to the query with a 0-based seqnum.
        /// </summary>
        private void saveDocumentTypeGroups(IEnumerable<DocumentTypeGroup> groups, CustomQuery query)
        {
            long i = 0;
            foreach (DocumentTypeGroup group in groups)
            {
                customdtg cqGroup = new customdtg();
                cqGroup.cqnum = query.ID;
                cqGroup.seqnum = i;
                cqGroup.itemtypegroupnum = group.ID;

                if (cqGroup.IsNew)
                {
                    _context.InsertCustomDtg(cqGroup);
                }

                i++;
            }
        }

        /// <summary>
        /// Passes straight to the context, with no transaction and no conversion.
        /// </summary>
        public bool InsertCqUserColumns(cqusercolumns cqUserColumns)
        {
            return _context.InsertCqUserColumns(cqUserColumns);
        }

        /// <summary>
        /// Returns the context's result for the update unchanged.
        /// </summary>
        public long UpdateCqUserColumns(cqusercolumns cqUserColumns)
        {
            return _context.UpdateCqUserColumns(cqUserColumns);
        }
    }

    /// <summary>
    /// Mockable wrapper class for NameLocalized
    /// </summary>
    public class NameLocalizedWrapper
    {
        /// <summary>
        /// Reads KeywordType.NameLocalized; a subclass can override it to return another name.
        /// </summary>
        public virtual string NameLocalized(KeywordType keywordType)
        {
            return keywordType.NameLocalized;
        }
    }

    public class KeywordWrapper
    {
        /// <summary>
        /// Returns the list it is given; a subclass can override it to substitute keywords.
        /// </summary>
        public virtual List<QueryKeyword> Keyword(List<QueryKeyword> qkw)
        {
            return qkw;
        }
    }
}
