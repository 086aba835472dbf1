using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.Data
{
  /// <summary>
  /// Data access for custom queries on one data source. Reads predefined and user-defined queries
  /// with their detail rows, and writes user-defined queries with their detail rows inside one
  /// transaction.
  /// </summary>
  internal class CustomQueryDataAccess : DataAccessBase, ICustomQueryDataAccess
  {
    /// <summary>
    /// Predefined queries only: rows whose CQFLAGS lack the UserDefined flag, ordered by name.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getAllCustomQueries = Meldanix.Data.StaticQuery.Select.From<FenteLor.customquery>().Where.Column(FenteLor.customquery.Columns.CQFLAGS).FlagNotSet.ConstantValue(CustomQuery.CQFlags.UserDefined).OrderAscendingBy.Column(FenteLor.customquery.Columns.CQNAME).EndQuery;
    /// <summary>
    /// User-defined queries of every user, ordered by name.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getUserDefinedCustomQueries = Meldanix.Data.StaticQuery.Select.From<FenteLor.customquery>().Where.Column(FenteLor.customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(CustomQuery.CQFlags.UserDefined).OrderAscendingBy.Column(FenteLor.customquery.Columns.CQNAME).EndQuery;
    /// <summary>
    /// Takes two values in order: the query number first, then the user number. Both must match, so
    /// another user's query of the same number is not returned.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getUserDefinedCustomQueryByID = Meldanix.Data.StaticQuery.Select.From<FenteLor.customquery>().Where.Column(FenteLor.customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(CustomQuery.CQFlags.UserDefined).And.Column(FenteLor.customquery.Columns.CQNUM).Equals.Value.And.Column(FenteLor.customquery.Columns.USERNUM).Equals.Value.OrderAscendingBy.Column(FenteLor.customquery.Columns.CQNAME).EndQuery;
    /// <summary>
    /// Takes one value, the user number. Returns only that user's user-defined queries, ordered by
    /// name.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getUserDefinedCustomQueriesForUser = Meldanix.Data.StaticQuery.Select.From<FenteLor.customquery>().Where.Column(FenteLor.customquery.Columns.CQFLAGS).HasFlagSet.ConstantValue(CustomQuery.CQFlags.UserDefined).And.Column(FenteLor.customquery.Columns.USERNUM).Equals.Value.OrderAscendingBy.Column(FenteLor.customquery.Columns.CQNAME).EndQuery;
    /// <summary>
    /// Keyword rows of one query, ordered by SEQNUM, so values keep the order in which they were
    /// saved.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getUserDefinedQueryKeywordsForQuery = Meldanix.Data.StaticQuery.Select.From<FenteLor.udqkeyword>().Where.Column(FenteLor.udqkeyword.Columns.CQNUM).Equals.Value.OrderAscendingBy.Column(FenteLor.udqkeyword.Columns.SEQNUM).EndQuery;
    /// <summary>
    /// Each delete below takes one value, the query number, and removes every detail row of that
    /// query in its table.
    /// </summary>
    private IModifierQuery<cqquerytokens> _deleteCQQueryTokensForQuery = Delete<cqquerytokens>.Where.Column(FenteLor.cqquerytokens.Columns.CQNUM).Equals.Value.EndQuery;
    private IModifierQuery<customkeytype> _deleteKeyTypesForQuery = Delete<customkeytype>.Where.Column(FenteLor.customkeytype.Columns.CQNUM).Equals.Value.EndQuery;
    private IModifierQuery<customxkeyset> _deleteKeysetsForQuery = Delete<customxkeyset>.Where.Column(FenteLor.customxkeyset.Columns.CQNUM).Equals.Value.EndQuery;
    private IModifierQuery<udqkeyword> _deleteKeywordsForQuery = Delete<udqkeyword>.Where.Column(FenteLor.udqkeyword.Columns.CQNUM).Equals.Value.EndQuery;
    private IModifierQuery<customit> _deleteDocumentTypesForQuery = Delete<customit>.Where.Column(FenteLor.customit.Columns.CQNUM).Equals.Value.EndQuery;
    private IModifierQuery<customdtg> _deleteDocumentTypeGroupsForQuery = Delete<customdtg>.Where.Column(FenteLor.customdtg.Columns.CQNUM).Equals.Value.EndQuery;
    /// <summary>
    /// Removes only the top-level query row. Callers clear the detail rows first.
    /// </summary>
    private IModifierQuery<customquery> _deleteUserDefinedCustomQuery = Delete<customquery>.Where.Column(FenteLor.customquery.Columns.CQNUM).Equals.Value.EndQuery;

    public CustomQueryDataAccess(string dataSourceName)
      : base(dataSourceName)
    {
    }

    /// <summary>
    /// Keyword type rows of all queries, ordered by SEQNUM only, so rows of different queries come
    /// interleaved.
    /// </summary>
    public CustomQueryXKeywordTypeList GetCQKeywordTypes()
    {
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customkeytype>(FenteLor.customkeytype.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryXKeywordTypeList>((WhereClause) null, orderClause);
    }

    /// <summary>
    /// Rows are ordered by query and then by sequence, so rows of one query are grouped together
    /// and kept in saved order.
    /// </summary>
    public CustomQueryXDocumentTypeList GetCQXDocumentTypes()
    {
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customit>(FenteLor.customit.Columns.CQNUM);
      orderClause.Add<customit>(FenteLor.customit.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryXDocumentTypeList>((WhereClause) null, orderClause);
    }

    /// <summary>
    /// Empty list when the query has no document types.
    /// </summary>
    public CustomQueryXDocumentTypeList GetCQXDocumentTypesByID(long cqNum)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<customit>(FenteLor.customit.Columns.CQNUM, (object) cqNum);
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customit>(FenteLor.customit.Columns.CQNUM);
      orderClause.Add<customit>(FenteLor.customit.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryXDocumentTypeList>(whereClause, orderClause);
    }

    public CustomQueryXFolderTypeList GetCQXFolderTypes()
    {
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customft>(FenteLor.customft.Columns.CQNUM);
      orderClause.Add<customft>(FenteLor.customft.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryXFolderTypeList>((WhereClause) null, orderClause);
    }

    public CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroups()
    {
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customdtg>(FenteLor.customdtg.Columns.CQNUM);
      orderClause.Add<customdtg>(FenteLor.customdtg.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryXDocumentTypeGroupList>((WhereClause) null, orderClause);
    }

    public CustomQueryXDocumentTypeGroupList GetCQXDocumentTypeGroupsByID(long cqNum)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<customdtg>(FenteLor.customdtg.Columns.CQNUM, (object) cqNum);
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customdtg>(FenteLor.customdtg.Columns.CQNUM);
      orderClause.Add<customdtg>(FenteLor.customdtg.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryXDocumentTypeGroupList>(whereClause, orderClause);
    }

    /// <summary>
    /// Keyword type rows of one query in saved order. Empty list when the query has none.
    /// </summary>
    public DataObjectList<customkeytype> GetCQKeywordTypes(long cqNum)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<customkeytype>(FenteLor.customkeytype.Columns.CQNUM, (object) cqNum);
      OrderClause orderClause = new OrderClause();
      orderClause.Add<customkeytype>(FenteLor.customkeytype.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<DataObjectList<customkeytype>>(whereClause, orderClause);
    }

    public CustomQueryList GetAllCustomQueries()
    {
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = this._getAllCustomQueries.ExecuteList(this.NewDataOperation(), Array.Empty<object>());
      CustomQueryList customQueryList = new CustomQueryList();
      // Each result gets this data source's name, so later loads go to the same source.
      customQueryList.AddRange(aggregateDataObjects.As<customquery, CustomQuery>((LoadAction<CustomQuery>) (x => x.DataSourceName = this.DataSourceName)));
      return customQueryList;
    }

    public CustomQueryList GetUserDefinedCustomQueries()
    {
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = this._getUserDefinedCustomQueries.ExecuteList(this.NewDataOperation(), Array.Empty<object>());
      CustomQueryList customQueryList = new CustomQueryList();
      customQueryList.AddRange(aggregateDataObjects.As<customquery, CustomQuery>((LoadAction<CustomQuery>) (x => x.DataSourceName = this.DataSourceName)));
      return customQueryList;
    }

    public CustomQueryList GetUserDefinedCustomQueries(Session session)
    {
      // The session user's ID is the only parameter. A null session or session user fails here.
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = this._getUserDefinedCustomQueriesForUser.ExecuteList(this.NewDataOperation(), (object) session.User.ID);
      CustomQueryList customQueryList = new CustomQueryList();
      // The name comes from the session, not from this instance, so the two can differ.
      customQueryList.AddRange(aggregateDataObjects.As<customquery, CustomQuery>((LoadAction<CustomQuery>) (x => x.DataSourceName = session.DataSourceName)));
      return customQueryList;
    }

    public CustomQuery GetUserDefinedCustomQueryByID(
      long userID,
      long cqNum)
    {
      // Argument order must match the query: cqNum, then userID.
      Meldanix.Data.StaticQuery.AggregateDataObject aggregateDataObject = this._getUserDefinedCustomQueryByID.Execute(this.NewDataOperation(), (object) cqNum, (object) userID);
      if (aggregateDataObject != null)
        return aggregateDataObject.As<customquery, CustomQuery>((LoadAction<CustomQuery>) (x => x.DataSourceName = this.DataSourceName));
      // No match, which includes a query owned by another user, yields null rather than an
      // exception.
      return (CustomQuery) null;
    }

    public UserDefinedQueryKeywordList GetUserDefinedKeywords(long cqNum)
    {
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> aggregateDataObjects = this._getUserDefinedQueryKeywordsForQuery.ExecuteList(this.NewDataOperation(), (object) cqNum);
      UserDefinedQueryKeywordList definedQueryKeywordList = new UserDefinedQueryKeywordList();
      definedQueryKeywordList.AddRange(aggregateDataObjects.As<udqkeyword, UserDefinedQueryKeyword>());
      return definedQueryKeywordList;
    }

    /// <summary>
    /// Replaces all detail rows of a query with those in props. Everything is committed together,
    /// or nothing is when an exception is thrown.
    /// </summary>
    public void UpdateUserDefinedQueryData(
      CustomQuery query,
      CustomQuery.CustomQueryProperties props)
    {
      using (TransactionScope transactionScope = this.ObtainTransactionScope())
      {
        // The query row is saved only when it has changes. A failed save throws and aborts the
        // transaction before any detail row is touched.
        if (query.IsDirty && !this.Save<CustomQuery>(query))
          throw new Exception("Failed to update User Defined Custom Query");
        // Deleting first and then re-inserting avoids merging old and new rows. Sequence numbers
        // restart, so stale rows with higher numbers cannot survive.
        this.deleteUserDefinedQueryData(query);
        this.saveUserDefinedQueryData(query, props);
        transactionScope.Commit();
      }
    }

    /// <summary>
    /// Does nothing for queries that are not user-defined, so predefined queries are never deleted
    /// here.
    /// </summary>
    public void DeletedUserDefinedQuery(CustomQuery query)
    {
      if (query.Type != CustomQueryType.UserDefinedQuery)
        return;
      using (TransactionScope transactionScope = this.ObtainTransactionScope())
      {
        // Detail rows are removed before the query row, inside the same transaction.
        this.deleteUserDefinedQueryData(query);
        this._deleteUserDefinedCustomQuery.Execute(this.NewDataOperation(), (object) query.ID);
        transactionScope.Commit();
      }
    }

    /// <summary>
    /// Inserts the query row and then its detail rows. A failure throws, and the scope is not
    /// committed.
    /// </summary>
    public CustomQuery SaveNewUserDefinedQueryData(
      customquery cq,
      CustomQuery.CustomQueryProperties props)
    {
      CustomQuery customQuery;
      using (TransactionScope transactionScope = this.ObtainTransactionScope())
      {
        if (!this.Save<customquery>(cq))
          throw new Exception("Failed to create User Defined Custom Query");
        // Built after the save so that query.ID, which the detail rows use, comes from the saved
        // row.
        customQuery = cq.As<customquery, CustomQuery>();
        customQuery.DataSourceName = this.DataSourceName;
        this.saveUserDefinedQueryData(customQuery, props);
        transactionScope.Commit();
      }
      return customQuery;
    }

    /// <summary>
    /// Tokens of one query and one token type. No ordering is requested, so callers cannot rely on
    /// row order.
    /// </summary>
    public CustomQueryTokenList GetCQTokens(long cqNum, long type)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<cqquerytokens>(FenteLor.cqquerytokens.Columns.CQNUM, (object) cqNum);
      whereClause.Add<cqquerytokens>(FenteLor.cqquerytokens.Columns.TOKENTYPE, (object) type);
      return this.NewDataOperation().SelectList<CustomQueryTokenList>(whereClause);
    }

    public CustomQueryTokenList GetAllCQTokens(long type)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<cqquerytokens>(FenteLor.cqquerytokens.Columns.TOKENTYPE, (object) type);
      return this.NewDataOperation().SelectList<CustomQueryTokenList>(whereClause);
    }

    /// <summary>
    /// Column layout of one user for one query, in SEQNUM order.
    /// </summary>
    public CustomQueryUserColumnList GetCQUserColumns(long cqNum, long userID)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<cqusercolumns>(FenteLor.cqusercolumns.Columns.CQNUM, (object) cqNum);
      whereClause.Add<cqusercolumns>(FenteLor.cqusercolumns.Columns.USERNUM, (object) userID);
      OrderClause orderClause = new OrderClause();
      orderClause.Add<cqusercolumns>(FenteLor.cqusercolumns.Columns.SEQNUM);
      return this.NewDataOperation().SelectList<CustomQueryUserColumnList>(whereClause, orderClause);
    }

    /// <summary>
    /// All column rows of a user across queries, with no ordering.
    /// </summary>
    public CustomQueryUserColumnList GetCQUserColumns(long userID)
    {
      WhereClause whereClause = new WhereClause();
      whereClause.Add<cqusercolumns>(FenteLor.cqusercolumns.Columns.USERNUM, (object) userID);
      return this.NewDataOperation().SelectList<CustomQueryUserColumnList>(whereClause);
    }

    public QueryPropertyList GetQueryProperties()
    {
      return Meldanix.Data.StaticQuery.Select.From<queryproperty>().EndQuery.ExecuteListAs<QueryPropertyList>(this.NewDataOperation());
    }

    /// <summary>
    /// Clears every detail table of the query except the query row itself. All deletes share one
    /// data operation.
    /// </summary>
    private void deleteUserDefinedQueryData(CustomQuery query)
    {
      DataOperation dataOperation = this.NewDataOperation();
      this._deleteCQQueryTokensForQuery.Execute(dataOperation, (object) query.ID);
      this._deleteDocumentTypeGroupsForQuery.Execute(dataOperation, (object) query.ID);
      this._deleteDocumentTypesForQuery.Execute(dataOperation, (object) query.ID);
      this._deleteKeysetsForQuery.Execute(dataOperation, (object) query.ID);
      this._deleteKeyTypesForQuery.Execute(dataOperation, (object) query.ID);
      this._deleteKeywordsForQuery.Execute(dataOperation, (object) query.ID);
    }

    /// <summary>
    /// Writes the detail rows from props. Expects the old rows to be gone already, otherwise they
    /// are duplicated. Throws when query or props is null.
    /// </summary>
    private void saveUserDefinedQueryData(CustomQuery query, CustomQuery.CustomQueryProperties props)
    {
      Guard.VerifyArgumentNotNull<CustomQuery>(query, nameof (query));
      Guard.VerifyArgumentNotNull<CustomQuery.CustomQueryProperties>(props, nameof (props));
      long num;
      // Display tokens use 1-based positions. The third item is stored with idchar3 "3".
      num = 1L;
      foreach (QueryDisplayItem displayItem in (IEnumerable<QueryDisplayItem>) props.GetDisplayItems())
      {
        // Token type 9 marks a display column.
        cqquerytokens displayToken = new cqquerytokens()
        {
          tokentype = 9L,
          cqnum = query.ID
        };
        if (displayItem.UseCustomHeading)
        {
          displayToken.tokenflags = FlagUtility.SetFlag<CustomQueryToken.TokenFlags>(displayToken.tokenflags, CustomQueryToken.TokenFlags.UseCustomHeading, true);
          // The custom heading is set only here, and the checks below fill it in when it is empty.
          displayToken.keyvaluechar = displayItem.Heading;
        }
        // For attribute items this width can be overwritten by the column info below.
        displayToken.columnwidth = displayItem.ColumnWidth;
        displayToken.idchar3 = num.ToString();
        displayToken.idchar4 = string.Empty;
        if (displayItem.Type == DisplayItemTokenType.Keyword)
        {
          displayToken.tokenflags = FlagUtility.SetFlag<CustomQueryToken.TokenFlags>(displayToken.tokenflags, CustomQueryToken.TokenFlags.KeywordColumn, true);
          cqquerytokens keywordToken = displayToken;
          long id = displayItem.KeywordType.ID;
          string keywordTypeId = id.ToString();
          keywordToken.idchar1 = keywordTypeId;
          displayToken.idchar2 = string.Empty;
          // Falls back to the localized keyword type name when there is no custom heading.
          if (displayToken.keyvaluechar.Equals(string.Empty))
            displayToken.keyvaluechar = displayItem.KeywordType.NameLocalized;
        }
        else if (displayItem.Type == DisplayItemTokenType.Attribute)
        {
          Tuple<string, string, long, string> columnInfo = QueryDisplayItem.ColumnInfoFromAttribute(displayItem.TokenValue);
          // An attribute with no column info is still saved, only without idchar1 and idchar2.
          if (columnInfo != null)
          {
            displayToken.idchar1 = columnInfo.Item1;
            displayToken.idchar2 = columnInfo.Item2;
            displayToken.columnwidth = columnInfo.Item3;
            if (displayToken.keyvaluechar.Equals(string.Empty))
              displayToken.keyvaluechar = columnInfo.Item4;
          }
        }
        this.Save<cqquerytokens>(displayToken);
        ++num;
      }
      // Sort tokens also count from 1. Token type 8 marks a sort entry.
      num = 1L;
      foreach (object sortItem in (IEnumerable<object>) props.GetSortItems())
      {
        cqquerytokens sortToken = new cqquerytokens();
        sortToken.tokentype = 8L;
        sortToken.cqnum = query.ID;
        sortToken.idchar3 = num.ToString();
        sortToken.idchar4 = string.Empty;
        Tuple<DisplayItemAttribute, DisplayItemOrder> attributeItem;
        // Any item that is not an attribute tuple is taken to be a keyword tuple.
        if ((attributeItem = sortItem as Tuple<DisplayItemAttribute, DisplayItemOrder>) != null)
        {
          // A token without the AscendingSort flag stands for a descending sort.
          if (attributeItem.Item2 == DisplayItemOrder.Ascending)
            sortToken.tokenflags = FlagUtility.SetFlag<CustomQueryToken.TokenFlags>(sortToken.tokenflags, CustomQueryToken.TokenFlags.AscendingSort, true);
          Tuple<string, string, long, string> columnInfo = QueryDisplayItem.ColumnInfoFromAttribute(attributeItem.Item1);
          if (columnInfo != null)
          {
            sortToken.idchar1 = columnInfo.Item1;
            sortToken.idchar2 = columnInfo.Item2;
          }
        }
        else
        {
          Tuple<KeywordType, DisplayItemOrder> keywordItem = sortItem as Tuple<KeywordType, DisplayItemOrder>;
          sortToken.tokenflags = FlagUtility.SetFlag<CustomQueryToken.TokenFlags>(sortToken.tokenflags, CustomQueryToken.TokenFlags.KeywordColumn, true);
          if (keywordItem.Item2 == DisplayItemOrder.Ascending)
            sortToken.tokenflags = FlagUtility.SetFlag<CustomQueryToken.TokenFlags>(sortToken.tokenflags, CustomQueryToken.TokenFlags.AscendingSort, true);
          cqquerytokens keywordSortToken = sortToken;
          long id = keywordItem.Item1.ID;
          string keywordTypeId = id.ToString();
          keywordSortToken.idchar1 = keywordTypeId;
          sortToken.idchar2 = string.Empty;
        }
        this.Save<cqquerytokens>(sortToken);
        ++num;
      }
      // The tables below use 0-based seqnum.
      num = 0L;
      foreach (KeywordType keywordType in (IEnumerable<KeywordType>) props.GetKeywordTypes())
      {
        FenteLor.customkeytype customkeytype = new FenteLor.customkeytype()
        {
          cqnum = query.ID,
          keysetnum = keywordType.KeysetID,
          keytypenum = keywordType.ID,
          seqnum = num
        };
        this.Save<FenteLor.customkeytype>(customkeytype);
        ++num;
      }
      num = 0L;
      foreach (KeywordRecordType keywordRecordType in (IEnumerable<KeywordRecordType>) props.GetKeywordRecordTypes())
      {
        customxkeyset customxkeyset = new customxkeyset()
        {
          cqnum = query.ID,
          seqnum = num,
          keysettablenum = keywordRecordType.ID
        };
        this.Save<customxkeyset>(customxkeyset);
        ++num;
      }
      num = 0L;
      // One sequence number per entry. Every keyword of a record shares that number and carries
      // the record's keyset ID. Entries of another kind are skipped, but they still use up a
      // number.
      foreach (object keywordValue in (IEnumerable<object>) props.GetKeywordValues())
      {
        QueryRecord queryRecord;
        QueryKeyword queryKeyword;
        if ((queryRecord = keywordValue as QueryRecord) != null)
        {
          foreach (QueryKeyword keyword in queryRecord.Keywords)
          {
            UserDefinedQueryKeyword definedQueryKeyword = UserDefinedQueryKeyword.FromQueryKeyword(keyword);
            definedQueryKeyword.QueryID = query.ID;
            definedQueryKeyword.Sequence = num;
            definedQueryKeyword.KeysetID = queryRecord.KeywordGroup.ID;
            this.Save<UserDefinedQueryKeyword>(definedQueryKeyword);
          }
        }
        else if ((queryKeyword = keywordValue as QueryKeyword) != null)
        {
          UserDefinedQueryKeyword udqKeyword = UserDefinedQueryKeyword.FromQueryKeyword(queryKeyword);
          udqKeyword.QueryID = query.ID;
          udqKeyword.Sequence = num;
          this.Save<UserDefinedQueryKeyword>(udqKeyword);
        }
        ++num;
      }
      num = 0L;
      foreach (DocumentType documentType in (IEnumerable<DocumentType>) props.GetDocumentTypes())
      {
        FenteLor.customit customit = new FenteLor.customit()
        {
          cqnum = query.ID,
          itemtypenum = documentType.ID,
          seqnum = num
        };
        this.Save<FenteLor.customit>(customit);
        ++num;
      }
      num = 0L;
      foreach (DocumentTypeGroup documentTypeGroup in (IEnumerable<DocumentTypeGroup>) props.GetDocumentTypeGroups())
      {
        FenteLor.customdtg customdtg = new FenteLor.customdtg()
        {
          cqnum = query.ID,
          seqnum = num,
          itemtypegroupnum = documentTypeGroup.ID
        };
        this.Save<FenteLor.customdtg>(customdtg);
        ++num;
      }
    }

    /// <summary>
    /// Returns whether the insert succeeded.
    /// </summary>
    public bool InsertCqUserColumns(cqusercolumns cqUserColumns)
    {
      return this.NewDataOperation().Insert<cqusercolumns>(cqUserColumns);
    }

    /// <summary>
    /// Returns the result of the update.
    /// </summary>
    public long UpdateCqUserColumns(cqusercolumns cqUserColumns)
    {
      return this.NewDataOperation().Update<cqusercolumns>(cqUserColumns);
    }
  }
}
