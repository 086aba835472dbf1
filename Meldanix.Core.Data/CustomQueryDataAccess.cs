/*
 * Reads custom queries and their child rows from the data source, and creates, rewrites and
 * deletes user-defined custom queries. Reads run either prepared static queries held in fields or
 * ad hoc where and order clauses, each on a fresh data operation. Writes run inside a transaction
 * scope. The parent customquery row is saved first, then every child row keyed by that query's
 * CQNUM is deleted and written again from a CustomQueryProperties object.
 * deleteUserDefinedQueryData and saveUserDefinedQueryData must cover the same child tables, or a
 * rewrite leaves stale rows or loses data.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
  /// <summary>
  /// Inherits the data source name, data operations, Save and transaction scopes from
  /// DataAccessBase; holds no mutable state besides the prepared queries below.
  /// </summary>
  internal class CustomQueryDataAccess : DataAccessBase, ICustomQueryDataAccess
  {
    #region Static Queries
    /// <summary>
    /// Selects every custom query whose CQFLAGS lacks the UserDefined flag, ordered by name; it is
    /// the opposite filter of the next query.
    /// </summary>
    private IQuery _getAllCustomQueries = Meldanix.Data.StaticQuery.Select
                                            .From<customquery>()
                                            .Where.Column(customquery.Columns.CQFLAGS).FlagNotSet.ConstantValue(CustomQuery.CQFlags.UserDefined)
                                            .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                                          .EndQuery;

    private IQuery _getUserDefinedCustomQueries = Meldanix.Data.StaticQuery.Select
                                                .From<customquery>()
                                                .Where.Column(customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(CustomQuery.CQFlags.UserDefined)
                                                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                                              .EndQuery;

    /// <summary>
    /// Has two Value placeholders, CQNUM first and USERNUM second; GetUserDefinedCustomQueryByID
    /// passes its arguments in that order, so keep the two in step when editing either.
    /// </summary>
    private IQuery _getUserDefinedCustomQueryByID = Meldanix.Data.StaticQuery.Select
                                                .From<customquery>()
                                                .Where.Column(customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(CustomQuery.CQFlags.UserDefined)
                                                .And.Column(customquery.Columns.CQNUM).Equals.Value
                                                .And.Column(customquery.Columns.USERNUM).Equals.Value
                                                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                                              .EndQuery;

    private IQuery _getUserDefinedCustomQueriesForUser = Meldanix.Data.StaticQuery.Select
                                                .From<customquery>()
                                                .Where.Column(customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(CustomQuery.CQFlags.UserDefined)
                                                .And.Column(customquery.Columns.USERNUM).Equals.Value
                                                .OrderAscendingBy.Column(customquery.Columns.CQNAME)
                                              .EndQuery;

    /// <summary>
    /// Keyword rows come back in SEQNUM order, the same sequence that saveUserDefinedQueryData
    /// writes.
    /// </summary>
    private IQuery _getUserDefinedQueryKeywordsForQuery = Meldanix.Data.StaticQuery.Select
                                                .From<udqkeyword>()
                                                .Where.Column(udqkeyword.Columns.CQNUM).Equals.Value
                                                .OrderAscendingBy.Column(udqkeyword.Columns.SEQNUM)
                                              .EndQuery;

    /// <summary>
    /// Each delete below removes all rows of one child table whose CQNUM equals the single value
    /// passed to Execute.
    /// </summary>
    private IModifierQuery<cqquerytokens> _deleteCQQueryTokensForQuery = Meldanix.Data.Delete<cqquerytokens>
                                                                          .Where.Column(cqquerytokens.Columns.CQNUM).Equals.Value
                                                                        .EndQuery;

    private IModifierQuery<customkeytype> _deleteKeyTypesForQuery = Meldanix.Data.Delete<customkeytype>
                                                                     .Where.Column(customkeytype.Columns.CQNUM).Equals.Value
                                                                   .EndQuery;

    private IModifierQuery<customxkeyset> _deleteKeysetsForQuery = Meldanix.Data.Delete<customxkeyset>
                                                                    .Where.Column(customxkeyset.Columns.CQNUM).Equals.Value
                                                                  .EndQuery;

    private IModifierQuery<udqkeyword> _deleteKeywordsForQuery = Meldanix.Data.Delete<udqkeyword>
                                                                  .Where.Column(udqkeyword.Columns.CQNUM).Equals.Value
                                                                .EndQuery;

    private IModifierQuery<customit> _deleteDocumentTypesForQuery = Meldanix.Data.Delete<customit>
                                                                     .Where.Column(customit.Columns.CQNUM).Equals.Value
                                                                   .EndQuery;

    private IModifierQuery<customdtg> _deleteDocumentTypeGroupsForQuery = Meldanix.Data.Delete<customdtg>
                                                                           .Where.Column(customdtg.Columns.CQNUM).Equals.Value
                                                                         .EndQuery;

    /// <summary>
    /// Removes the parent row only; DeletedUserDefinedQuery runs this after the child deletes.
    /// </summary>
    private IModifierQuery<customquery> _deleteUserDefinedCustomQuery = Meldanix.Data.Delete<customquery>
                                                                         .Where.Column(customquery.Columns.CQNUM).Equals.Value
                                                                       .EndQuery;
    #endregion

    #region Constructor
    /// <summary>
    /// The data source name is handed to the base class and later copied onto each CustomQuery
    /// built from a row.
    /// </summary>
    public CustomQueryDataAccess(string dataSourceName) : base(dataSourceName)
    {
    }
    #endregion

    #region Keyword Types

    /// <summary>
    /// returns all existing keyword types
    /// </summary>
    /// <returns>list of all keyword types</returns>
    public CustomQueryXKeywordTypeList GetCQKeywordTypes()
    {
      // No filter, and ordering is by SEQNUM alone, so keyword types of different queries
      // interleave in the result.
      OrderClause order = new OrderClause();
      order.Add(customkeytype.Columns.SEQNUM);
      return NewDataOperation().SelectList<CustomQueryXKeywordTypeList>(null, order);
    }

    #endregion

    #region Document Types
    /// <summary>
    /// returns all existing document types
    /// </summary>
    /// <returns>list of all document types</returns>
    public CustomQueryXDocumentTypeList GetCQXDocumentTypes()
    {
      // Ordering by CQNUM and then SEQNUM groups the rows by query, each group in its stored
      // sequence.
      OrderClause order = new OrderClause();
      order.Add(customit.Columns.CQNUM);
      order.Add(customit.Columns.SEQNUM);
      return NewDataOperation().SelectList<CustomQueryXDocumentTypeList>(null, order);
    }

    /// <summary>
    /// returns document types for a specified cqnum
    /// </summary>
    public CustomQueryXDocumentTypeList GetCQXDocumentTypesByID(long cqNum)
    {
      // Same ordering as GetCQXDocumentTypes, limited to a single query.
      WhereClause where = new WhereClause();
      where.Add(customit.Columns.CQNUM, cqNum);
      OrderClause order = new OrderClause();
      order.Add(customit.Columns.CQNUM);
      order.Add(customit.Columns.SEQNUM);
      return NewDataOperation().SelectList<CustomQueryXDocumentTypeList>(where, order);
    }
    #endregion

    #region Folder Types
    /// <summary>
    /// returns all existing folder types
    /// </summary>
    /// <returns>list of all folder types</returns>
    public CustomQueryXFolderTypeList GetCQXFolderTypes()
    {
      OrderClause order = new OrderClause();
      order.Add(customft.Columns.CQNUM);
      order.Add(customft.Columns.SEQNUM);
      return NewDataOperation().SelectList<CustomQueryXFolderTypeList>(null, order);
    }
    #endregion

    #region Document Type Groups
    /// <summary>
    /// returns all existing document type groups
    /// </summary>
    /// <returns>list of all document type groups</returns>
    public CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroups()
    {
      OrderClause order = new OrderClause();
      order.Add(customdtg.Columns.CQNUM);
      order.Add(customdtg.Columns.SEQNUM);
      return NewDataOperation().SelectList<CustomQueryXDocumentTypeGroupList>(null, order);
    }

    /// <summary>
    /// returns document type groups for a specified cqnum
    /// </summary>
    public CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroupsByID(long cqNum)
    {
      // Filters to one query; the ordering matches GetCQXDocumentTypeGroups.
      WhereClause where = new WhereClause();
      where.Add(customdtg.Columns.CQNUM, cqNum);
      OrderClause order = new OrderClause();
      order.Add(customdtg.Columns.CQNUM);
      order.Add(customdtg.Columns.SEQNUM);
      return NewDataOperation().SelectList<CustomQueryXDocumentTypeGroupList>(where, order);
    }

    #endregion

    #region general queries
    /// <summary>
    /// Gets the keyword types assigned to a custom query
    /// </summary>
    /// <param name="cqNum">the query being looked for</param>
    /// <returns>a keyword types list</returns>
    public DataObjectList<customkeytype> GetCQKeywordTypes(long cqNum)
    {
      // Returns raw customkeytype rows for one query in stored sequence, not the
      // CustomQueryXKeywordTypeList wrapper that the parameterless overload returns.
      WhereClause where = new WhereClause();
      where.Add(customkeytype.Columns.CQNUM, cqNum);

      OrderClause sort = new OrderClause();
      sort.Add(customkeytype.Columns.SEQNUM);

      return NewDataOperation().SelectList<DataObjectList<customkeytype>>(where, sort);
    }

    /// <summary>
    /// Gets the custom queries (not also user defined custom queries)
    /// </summary>
    /// <returns>custom query list</returns>
    public CustomQueryList GetAllCustomQueries()
    {
      // The conversion callback stamps this instance's data source name on each CustomQuery.
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = _getAllCustomQueries.ExecuteList(NewDataOperation());
      CustomQueryList customQueryList = new CustomQueryList();
      customQueryList.AddRange(aggregateDataObjects.As<customquery, CustomQuery>((x) => x.DataSourceName = DataSourceName));
      return customQueryList;
    }

    /// <summary>
    /// Gets the user defined custom queries
    /// </summary>
    /// <returns>custom query list</returns>
    public CustomQueryList GetUserDefinedCustomQueries()
    {
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = _getUserDefinedCustomQueries.ExecuteList(NewDataOperation());
      CustomQueryList customQueryList = new CustomQueryList();
      customQueryList.AddRange(aggregateDataObjects.As<customquery, CustomQuery>((x) => x.DataSourceName = DataSourceName));
      return customQueryList;
    }

    /// <summary>
    /// Gets the user defined custom queries for a specific user
    /// </summary>
    /// <returns>custom query list</returns>
    public CustomQueryList GetUserDefinedCustomQueries(Session session)
    {
      // Filters by the session user's ID and takes the data source name from the session, not from
      // this instance.
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = _getUserDefinedCustomQueriesForUser.ExecuteList(NewDataOperation(), session.User.ID);
      CustomQueryList customQueryList = new CustomQueryList();
      customQueryList.AddRange(aggregateDataObjects.As<customquery, CustomQuery>((x) => x.DataSourceName = session.DataSourceName));
      return customQueryList;
    }

    /// <summary>
    /// Gets a user defined custom query of a specific user by its id
    /// </summary>
    /// <returns>the custom query, or null if none was found</returns>
    public CustomQuery GetUserDefinedCustomQueryByID(long userID, long cqNum)
    {
      // Argument order is cqNum and then userID, matching the placeholders; a query that exists
      // but belongs to another user, or lacks the UserDefined flag, gives null.
      Meldanix.Data.StaticQuery.AggregateDataObject dataObject = _getUserDefinedCustomQueryByID.Execute(NewDataOperation(), cqNum, userID);
      if (dataObject != null)
      {
        return dataObject.As<customquery, CustomQuery>((x) => x.DataSourceName = DataSourceName);
      }

      return null;
    }

    /// <summary>
    /// Gets the keywords associated with a user defined custom query
    /// </summary>
    /// <param name="cqNum">the user defined query id</param>
    /// <returns>the list of keywords</returns>
    public UserDefinedQueryKeywordList GetUserDefinedKeywords(long cqNum)
    {
      // Unlike the custom query reads, no data source name is set on the converted keywords.
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = _getUserDefinedQueryKeywordsForQuery.ExecuteList(NewDataOperation(), cqNum);
      UserDefinedQueryKeywordList keywordList = new UserDefinedQueryKeywordList();
      keywordList.AddRange(aggregateDataObjects.As<udqkeyword, UserDefinedQueryKeyword>());
      return keywordList;
    }

    /// <summary>
    /// Updates the data for a user defined query
    /// </summary>
    /// <param name="query">the user defined query</param>
    /// <param name="props">the props to save for the user defined query</param>
    public void UpdateUserDefinedQueryData(CustomQuery query, CustomQuery.CustomQueryProperties props)
    {
      // Every write below belongs to this scope; Commit is reached only when each step succeeds,
      // so a throw leaves the scope uncommitted.
      using (var scope = ObtainTransactionScope())
      {
        // The parent row is written only when it has changes, but the child rows are always
        // deleted and rewritten.
        if (query.IsDirty)
        {
          if (!Save(query))
            throw new Exception("Failed to update User Defined Custom Query");
        }

        // The delete must run before the save, since the save adds rows and never updates existing
        // ones; reversing the two would wipe out the new data.
        deleteUserDefinedQueryData(query);

        saveUserDefinedQueryData(query, props);

        scope.Commit();
      }
    }

    /// <summary>
    /// Deletes the query from the database along with all of its data
    /// </summary>
    /// <param name="query">the query to delete</param>
    public void DeletedUserDefinedQuery(CustomQuery query)
    {
      // Any other query type makes the call return silently without touching the database.
      if (query.Type != CustomQueryType.UserDefinedQuery)
        return;

      using (var scope = ObtainTransactionScope())
      {
        // Child rows are removed before the parent row in the same scope.
        deleteUserDefinedQueryData(query);

        _deleteUserDefinedCustomQuery.Execute(NewDataOperation(), query.ID);

        scope.Commit();
      }
    }

    /// <summary>
    /// Saves a new user defined query to the database
    /// </summary>
    /// <param name="cq">the user defined query core query object</param>
    /// <param name="props">the user defined query data</param>
    /// <returns>the user defined query</returns>
    public CustomQuery SaveNewUserDefinedQueryData(customquery cq, CustomQuery.CustomQueryProperties props)
    {
      CustomQuery result;
      using (var scope = ObtainTransactionScope())
      {
        // A false result from Save is turned into an exception, so the scope is never committed
        // for a half-created query.
        if (!Save(cq))
          throw new Exception("Failed to create User Defined Custom Query");

        // The child rows are keyed by result.ID, taken from cq after it was saved.
        result = cq.As<customquery, CustomQuery>();
        result.DataSourceName = DataSourceName;

        saveUserDefinedQueryData(result, props);

        scope.Commit();
      }

      return result;
    }

    #endregion

    #region Token queries

    /// <summary>
    /// Gets the list of tokens for a certain type
    /// </summary>
    /// <param name="type">the token type</param>
    public CustomQueryTokenList GetCQTokens(long cqNum, long type)
    {
      // No order clause is applied, so rows come back in whatever order the data source returns;
      // the token sequence is stored as text in idchar3.
      WhereClause where = new WhereClause();
      where.Add(cqquerytokens.Columns.CQNUM, cqNum);
      where.Add(cqquerytokens.Columns.TOKENTYPE, type);

      return NewDataOperation().SelectList<CustomQueryTokenList>(where);
    }

    /// <summary>
    /// Gets all tokens for a type
    /// </summary>
    public CustomQueryTokenList GetAllCQTokens(long type)
    {
      // Spans every query that has tokens of the given type.
      WhereClause where = new WhereClause();
      where.Add(cqquerytokens.Columns.TOKENTYPE, type);

      return NewDataOperation().SelectList<CustomQueryTokenList>(where);
    }
    #endregion

    #region User Columns

    /// <summary>
    /// Per-user columns of one query, ordered by SEQNUM.
    /// </summary>
    public CustomQueryUserColumnList GetCQUserColumns(long cqNum, long userID)
    {
      WhereClause where = new WhereClause();
      where.Add(cqusercolumns.Columns.CQNUM, cqNum);
      where.Add(cqusercolumns.Columns.USERNUM, userID);

      OrderClause order = new OrderClause();
      order.Add(cqusercolumns.Columns.SEQNUM);

      return NewDataOperation().SelectList<CustomQueryUserColumnList>(where, order);
    }

    /// <summary>
    /// All column rows of a user across every query, with no ordering.
    /// </summary>
    public CustomQueryUserColumnList GetCQUserColumns(long userID)
    {
      WhereClause where = new WhereClause();
      where.Add(cqusercolumns.Columns.USERNUM, userID);

      return NewDataOperation().SelectList<CustomQueryUserColumnList>(where);
    }
    #endregion

    #region Query Properties

    /// <summary>
    /// Gets all query properties from the database
    /// </summary>
    /// <returns>a list of query properties</returns>
    public QueryPropertyList GetQueryProperties()
    {
      // Builds and runs an unfiltered select of every queryproperty row on each call instead of
      // keeping a prepared field.
      return Meldanix.Data.StaticQuery.Select.From<queryproperty>()
                                    .EndQuery
                                    .ExecuteListAs<QueryPropertyList>(NewDataOperation());
    }

    #endregion

    #region private helpers
    /// <summary>
    /// Deletes all the user defined query data except the top level query object
    /// </summary>
    /// <param name="query">the query whose access data will be deleted</param>
    private void deleteUserDefinedQueryData(CustomQuery query)
    {
      // One data operation is shared by all six deletes; the customquery row and the cqusercolumns
      // rows are left in place.
      DataOperation dop = NewDataOperation();
      _deleteCQQueryTokensForQuery.Execute(dop, query.ID);
      _deleteDocumentTypeGroupsForQuery.Execute(dop, query.ID);
      _deleteDocumentTypesForQuery.Execute(dop, query.ID);
      _deleteKeysetsForQuery.Execute(dop, query.ID);
      _deleteKeyTypesForQuery.Execute(dop, query.ID);
      _deleteKeywordsForQuery.Execute(dop, query.ID);
    }

    /// <summary>
    /// saves user defined query  data to the database
    /// </summary>
    private void saveUserDefinedQueryData(CustomQuery query, CustomQuery.CustomQueryProperties props)
    {
      // Both arguments are checked before any row is written.
      Guard.VerifyArgumentNotNull(query, nameof(query));
      Guard.VerifyArgumentNotNull(props, nameof(props));

      long seqnum = 0;

      // save display items first
      seqnum = 1; // seqnums are 1-based for tokens
      // Display items become tokens of type 9L, numbered 1, 2, 3 and so on in idchar3 in list
      // order; e.g. a keyword column then an attribute column get "1" and "2".
      foreach (var item in props.GetDisplayItems())
      {
        var token = new cqquerytokens { tokentype = 9L, cqnum = query.ID };

        if (item.UseCustomHeading)
        {
          // A custom heading sets the UseCustomHeading flag and goes into keyvaluechar, which
          // blocks the default heading fallbacks below.
          token.tokenflags = token.tokenflags.SetFlag(CustomQueryToken.TokenFlags.UseCustomHeading, true);
          token.keyvaluechar = item.Heading;
        }

        // The item's width is the default; an attribute item whose column info is found overwrites
        // it below.
        token.columnwidth = item.ColumnWidth;
        token.idchar3 = seqnum.ToString();  // sort order
        token.idchar4 = string.Empty;

        // set the id char either to the keyword type or to the attribute column
        if (item.Type == DisplayItemTokenType.Keyword)
        {
          // Keyword columns are marked with the KeywordColumn flag and store the keyword type ID
          // as text in idchar1.
          token.tokenflags = token.tokenflags.SetFlag(CustomQueryToken.TokenFlags.KeywordColumn, true);
          token.idchar1 = item.KeywordType.ID.ToString();
          token.idchar2 = string.Empty;

          // Without a custom heading, the heading falls back to the localized keyword type name.
          if (token.keyvaluechar.Equals(string.Empty))
            token.keyvaluechar = item.KeywordType.NameLocalized;
        }
        else if (item.Type == DisplayItemTokenType.Attribute)
        {
          // The attribute is turned into a tuple: the first two parts fill idchar1 and idchar2,
          // the third the width, the fourth the default heading; if null, idchar1 and idchar2 stay
          // unset.
          var info = QueryDisplayItem.ColumnInfoFromAttribute(item.TokenValue);
          if (info != null)
          {
            token.idchar1 = info.Item1;
            token.idchar2 = info.Item2;
            token.columnwidth = info.Item3;

            if (token.keyvaluechar.Equals(string.Empty))
              token.keyvaluechar = info.Item4;
          }
        }

        // The Save result is not checked here, unlike the parent row saves.
        Save(token);
        seqnum++;
      }

      // Sort items become tokens of type 8L with their own 1-based count, independent of the
      // display tokens.
      seqnum = 1; // seqnums are 1-based for tokens
      foreach (var item in props.GetSortItems())
      {
        var token = new cqquerytokens
        {
          tokentype = 8L,
          cqnum = query.ID,
          idchar3 = seqnum.ToString(),  // sort order
          idchar4 = string.Empty
        };

        // Attribute sort items carry only AscendingSort when ascending, with no KeywordColumn
        // flag; a descending item gets no sort flag at all.
        if (item is Tuple<DisplayItemAttribute, DisplayItemOrder>)
        {
          var attItem = (Tuple<DisplayItemAttribute, DisplayItemOrder>)item;

          if (attItem.Item2 == DisplayItemOrder.Ascending)
            token.tokenflags = token.tokenflags.SetFlag(CustomQueryToken.TokenFlags.AscendingSort, true);

          var info = QueryDisplayItem.ColumnInfoFromAttribute(attItem.Item1);
          if (info != null)
          {
            token.idchar1 = info.Item1;
            token.idchar2 = info.Item2;
          }
        }
        else
        {
          // Any item that is not an attribute tuple is treated as a keyword sort tuple and flagged
          // KeywordColumn.
          var kwItem = item as Tuple<KeywordType, DisplayItemOrder>;
          token.tokenflags = token.tokenflags.SetFlag(CustomQueryToken.TokenFlags.KeywordColumn, true);
          if (kwItem.Item2 == DisplayItemOrder.Ascending)
            token.tokenflags = token.tokenflags.SetFlag(CustomQueryToken.TokenFlags.AscendingSort, true);

          token.idchar1 = kwItem.Item1.ID.ToString();
          token.idchar2 = string.Empty;
        }

        Save(token);
        seqnum++;
      }

      // save keyword types
      seqnum = 0; // seqnum is 0-based otherwise
      // Keyword types, keysets, keyword values, document types and groups below each restart their
      // sequence at 0.
      foreach (var type in props.GetKeywordTypes())
      {
        var kt = new customkeytype
        {
          cqnum = query.ID,
          keysetnum = type.KeysetID,
          keytypenum = type.ID,
          seqnum = seqnum
        };

        Save(kt);
        seqnum++;
      }

      // save keysets that were configured at the top level
      seqnum = 0; // seqnum is 0-based otherwise
      // One customxkeyset row per keyword record type, holding its ID as keysettablenum.
      foreach (var set in props.GetKeywordRecordTypes())
      {
        var sx = new customxkeyset
        {
          cqnum = query.ID,
          seqnum = seqnum,
          keysettablenum = set.ID
        };

        Save(sx);
        seqnum++;
      }

      // save keyword values
      seqnum = 0;
      // The sequence counts values, not saved keywords: a record with three keywords followed by
      // one single keyword writes three rows with Sequence 0 and one row with Sequence 1.
      foreach (var keywordValue in props.GetKeywordValues())
      {
        // Each keyword of a record is saved as its own row, all sharing the record's sequence
        // number.
        if (keywordValue is QueryRecord)
        {
          foreach (var keyword in (keywordValue as QueryRecord).Keywords)
          {
            var udqKeyword = UserDefinedQueryKeyword.FromQueryKeyword(keyword);
            udqKeyword.QueryID = query.ID;
            udqKeyword.Sequence = seqnum;
            // Only keywords from a record get a KeysetID, taken from the record's keyword group.
            udqKeyword.KeysetID = (keywordValue as QueryRecord).KeywordGroup.ID;

            Save(udqKeyword);
          }
        }
        else if (keywordValue is QueryKeyword)
        {
          // A single keyword is saved without setting KeysetID.
          var udqKeyword = UserDefinedQueryKeyword.FromQueryKeyword(keywordValue as QueryKeyword);
          udqKeyword.QueryID = query.ID;
          udqKeyword.Sequence = seqnum;

          Save(udqKeyword);
        }

        // Values that are neither records nor keywords still use up a sequence number.
        seqnum++;
      }

      // save document types
      seqnum = 0; // seqnum is 0-based otherwise
      // One customit row per document type, holding its ID as itemtypenum.
      foreach (var type in props.GetDocumentTypes())
      {
        var it = new customit
        {
          cqnum = query.ID,
          itemtypenum = type.ID,
          seqnum = seqnum
        };

        Save(it);
        seqnum++;
      }

      // save document type groups
      seqnum = 0; // seqnum is 0-based otherwise
      // One customdtg row per document type group, holding its ID as itemtypegroupnum.
      foreach (var group in props.GetDocumentTypeGroups())
      {
        var dtg = new customdtg
        {
          cqnum = query.ID,
          seqnum = seqnum,
          itemtypegroupnum = group.ID
        };

        Save(dtg);
        seqnum++;
      }
    }
    #endregion
    /// <summary>
    /// Inserts on a fresh data operation outside any transaction scope and passes on the bool
    /// result of Insert.
    /// </summary>
    public bool InsertCqUserColumns(cqusercolumns cqUserColumns)
    {
      return NewDataOperation().Insert(cqUserColumns);
    }

    /// <summary>
    /// Passes on the long result of Update unchanged; like the insert, it runs outside any
    /// transaction scope.
    /// </summary>
    public long UpdateCqUserColumns(cqusercolumns cqUserColumns)
    {
      return NewDataOperation().Update(cqUserColumns);
    }
  }
}
