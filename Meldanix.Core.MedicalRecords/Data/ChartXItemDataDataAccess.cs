/*
 * Reads and writes rows of the chartxitemdata table, which link documents to charts, and joins
 * them to itemdata, doctype and mruserxitemdata to build MedicalRecordsDocument lists. Most
 * queries are built once in static fields; the three tree-view queries are built on each call
 * because their final ordering comes from the data source's medical system settings. Each call
 * passes its arguments in the same order as the Value placeholders appear in the query, and opens
 * a new data operation. Methods that take many IDs run the IN query once per group from
 * Slice().AsInClauseList() and merge the results. Only the Session constructor sets the session
 * that tree-view and document-building methods read.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Healthcare;
using Meldanix.Data.DynamicQuery;
using static Meldanix.EnumerableUtils;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data access for chart-to-document link rows; built either from a data source name or from a
    /// Session, which also supplies the data source name.
    /// </summary>
    internal class ChartXItemDataDataAccess : DataAccessBase
    {
        #region Private members
        /// <summary>
        /// Loaded once in the constructor for the data source; its DocumentListSortOrder feeds
        /// every tree-view query.
        /// </summary>
        private MedicalSystemSettings _medicalSystemSettings;
        /// <summary>
        /// Set only by the Session constructor and stays null with the string constructor, so
        /// GetChartDocumentsForTreeView, which reads _session.User, needs the Session constructor.
        /// </summary>
        private Session _session;

  #region Static Queries

  /// <summary>
  /// This returns a complete set of md table and doctype data.
  /// Give it a chartid and it should be all you need for a document tree list item.     
  /// </summary>
  /// <param name="documentListSortType"></param>
  /// <returns></returns>
  private IQuery getChartDocumentsForTreeView( DocumentListSortType documentListSortType )
        {
          var query = new DynamicQuery();
          query.Add( Meldanix.Data.DynamicQuery.Select.Columns( chartxitemdata.Columns.All, itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME, 
                                    itemdata.Columns.ITEMTYPENUM, doctype.Columns.ITEMTYPENAME, mruserxitemdata.Columns.All ).From( new chartxitemdata() ).End );
          query.Add( InnerJoin.With( new itemdata() ).On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( chartxitemdata.Columns.ITEMNUM ).End );
          query.Add( InnerJoin.With( new doctype() ).On.Column( doctype.Columns.ITEMTYPENUM ).Equals.Column( chartxitemdata.Columns.ITEMTYPENUM ).End );
          // The left outer join keeps documents the given user has no mruserxitemdata row for;
          // those rows carry no user view data. The user number is the first parameter and the
          // chart number the second, so callers pass user ID then chart ID.
          query.Add( LeftOuterJoin.With( new mruserxitemdata() ).On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( mruserxitemdata.Columns.ITEMNUM ).And.Column( mruserxitemdata.Columns.USERNUM ).Equals.Value.End );
          query.Add( Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value.End );

          // Fixed order is document type name, then sequence number; the settings-based order from
          // AddDocumentSortOrder is added after these keys.
          query.Add( Order.AscendingBy.Column( doctype.Columns.ITEMTYPENAME ).End );

          query.Add( Order.AscendingBy.Column( chartxitemdata.Columns.SEQNUM ).End );

          query.AddDocumentSortOrder( documentListSortType );

          return query.Compile();
        }

        /// <summary>
        /// Same rows as the full tree-view query but limited by the current user's view status;
        /// parameters are user ID, chart ID, then the view status to exclude.
        /// </summary>
        private IQuery getMyNonCompleteChartDocumentsForTreeView( DocumentListSortType documentListSortType )
        {
          var query = new DynamicQuery();
          query.Add( Meldanix.Data.DynamicQuery.Select
                           .Columns( chartxitemdata.Columns.All, itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME, itemdata.Columns.ITEMTYPENUM, doctype.Columns.ITEMTYPENAME, mruserxitemdata.Columns.All )
                           .From( new chartxitemdata() )
                           .End );
          query.Add( InnerJoin.With( new itemdata() ).On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( chartxitemdata.Columns.ITEMNUM ).End );
          query.Add( InnerJoin.With( new doctype() ).On.Column( doctype.Columns.ITEMTYPENUM ).Equals.Column( chartxitemdata.Columns.ITEMTYPENUM ).End );
          query.Add( LeftOuterJoin.With( new mruserxitemdata() ).On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( mruserxitemdata.Columns.ITEMNUM ).And.Column( mruserxitemdata.Columns.USERNUM ).Equals.Value.End );
          query.Add( Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value.End );
          // The scope reads as chart match AND (view status differs from the value OR view status
          // is null). The null branch keeps documents with no row for this user; a plain
          // inequality against null would drop them. Example: a row with status Opened is excluded
          // when Opened is passed, a document with no user row is kept.
          query.Add( Where.BeginScope.Column( mruserxitemdata.Columns.VIEWSTATUS ).NotEquals.Value.End, Connector.And );
          query.Add( Where.Column( mruserxitemdata.Columns.VIEWSTATUS ).Is.Null.EndScope.End, Connector.Or );
          query.Add( Order.AscendingBy.Column( doctype.Columns.ITEMTYPENAME ).End );
          query.Add( Order.AscendingBy.Column( chartxitemdata.Columns.SEQNUM ).End );


          query.AddDocumentSortOrder( documentListSortType );

          return query.Compile();
        }

        /// <summary>
        /// Like the per-user filter, but across all users; parameters are chart ID then the view
        /// status to exclude.
        /// </summary>
        private IQuery getNonCompleteChartDocumentsForTreeView( DocumentListSortType documentListSortType )
        {
          var query = new DynamicQuery();
          query.Add( Meldanix.Data.DynamicQuery.Select
                           .Columns( chartxitemdata.Columns.All, itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME, itemdata.Columns.ITEMTYPENUM, doctype.Columns.ITEMTYPENAME, mruserxitemdata.Columns.All )
                           .From( new chartxitemdata() )
                           .End );
          query.Add( InnerJoin.With( new itemdata() ).On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( chartxitemdata.Columns.ITEMNUM ).End );
          query.Add( InnerJoin.With( new doctype() ).On.Column( doctype.Columns.ITEMTYPENUM ).Equals.Column( chartxitemdata.Columns.ITEMTYPENUM ).End );
          // No user condition on this join, so a document joins once per user row it has. It is
          // returned once for each user row whose status differs from the value, and once with
          // nulls if it has no user rows at all.
          query.Add( LeftOuterJoin.With( new mruserxitemdata() ).On.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Column( mruserxitemdata.Columns.ITEMNUM ).End );
          query.Add( Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value.End );
          query.Add( Where.BeginScope.Column( mruserxitemdata.Columns.VIEWSTATUS ).NotEquals.Value.End, Connector.And );
          query.Add( Where.Column( mruserxitemdata.Columns.VIEWSTATUS ).Is.Null.EndScope.End, Connector.Or );
          query.Add( Order.AscendingBy.Column( doctype.Columns.ITEMTYPENAME ).End );
          query.Add( Order.AscendingBy.Column( chartxitemdata.Columns.SEQNUM ).End );


          query.AddDocumentSortOrder( documentListSortType );

          return query.Compile();
        }
        #endregion

        #region Constructors
        public ChartXItemDataDataAccess(string datasourceName) : base(datasourceName)
        {
            // Settings are fetched per data source name, so both constructors end up here.
            _medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(datasourceName);
        }

        public ChartXItemDataDataAccess(Session session) : this(session.DataSourceName)
        {
            // Runs after the chained constructor, so the settings are already loaded from the
            // session's data source.
            _session = session;
        }
        protected Session Session => _session;
        #endregion
        #endregion



    /// <summary>
    /// Deletes the FenteLor.chartxitemdata table and row corresponding to the passed in instance
    /// </summary>
    /// <param name="data">An instance of FenteLor.chartxitemdata</param>
    internal void Delete(ChartXItemData data)
    {
      this.NewDataOperation().Delete<ChartXItemData>(data);
    }

    /// <summary>
    /// Inserts the FenteLor.chartxitemdata table and row corresponding to the passed in instance
    /// </summary>
    /// <param name="data">An instance of FenteLor.chartxitemdata</param>
    internal void Insert(ChartXItemData data)
    {
      this.NewDataOperation().Insert<ChartXItemData>(data);
    }

    /// <summary>
    /// Saves the FenteLor.chartxitemdata table and row corresponding to the passed in instance
    /// </summary>
    /// <param name="data">An instance of FenteLor.chartxitemdata</param>
    internal void Save(ChartXItemData data)
    {
      base.Save<ChartXItemData>(data);
    }

    /// <summary>
    /// Updates the FenteLor.chartxitemdata table and row corresponding to the passed in instance
    /// </summary>
    /// <param name="data">An instance of FenteLor.chartxitemdata</param>
    internal void Update(ChartXItemData data)
    {
      this.NewDataOperation().Update<ChartXItemData>(data);
    }

    /// <summary>
    /// Only rows still in the Initial analysis status are changed, so rows already moved to another
    /// status keep it.
    /// </summary>
    private static IModifierQuery<chartxitemdata> _updateAnalysisStatusForChartQuery = Meldanix.Data.Update<chartxitemdata>.
      Set.Column( chartxitemdata.Columns.ANALYSISSTATUS ).Equals.Value.
      Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value.
        And.Column( chartxitemdata.Columns.ANALYSISSTATUS ).Equals.ConstantValue( (int)ChartXItemDataAnalysisStatus.Initial ).
      EndQuery;
    internal void UpdateAnalysisStatusForChart( long chartID, ChartXItemDataAnalysisStatus analysisStatus )
    {
      // Argument order matches the query: the new status fills the Set value, the chart ID fills
      // the Where value.
      _updateAnalysisStatusForChartQuery.Execute( NewDataOperation(), (int)analysisStatus, chartID );
    }

    /// <summary>
    /// Clears both the related document and related page on every row that points at the given
    /// document, setting each to 0.
    /// </summary>
    private static IModifierQuery<chartxitemdata> _removeAsRelatedDocumentQuery = Meldanix.Data.Update<chartxitemdata>.
      Set.Column( chartxitemdata.Columns.RELATEDITEMNUM ).Equals.ConstantValue( 0 ).
        Column( chartxitemdata.Columns.RELATEDPAGENUM ).Equals.ConstantValue( 0 ).
      Where.Column( chartxitemdata.Columns.RELATEDITEMNUM ).Equals.Value.
      EndQuery;
    internal void RemoveAsRelatedDocument( long documentID )
    {
      _removeAsRelatedDocumentQuery.Execute( NewDataOperation(), documentID );
    }

    private static IQuery _getChartXItemDataForChartQuery = Select.From<chartxitemdata>().
      Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value.
      EndQuery;
    internal ChartXItemDataList GetChartXItemDataForChart( long chartID )
    {
      return _getChartXItemDataForChartQuery.ExecuteListAs<ChartXItemDataList>( NewDataOperation(), chartID );
    }

    private static IQuery _getChartXItemDataForDocIDsQuery = Select.From<chartxitemdata>().
      Where.Column( chartxitemdata.Columns.ITEMNUM ).In.Values.
      EndQuery;
    /// <summary>
    /// The result starts empty and grows only by rows fetched for each group of document IDs.
    /// </summary>
    internal ChartXItemDataList GetChartXItemDataForDocIDs( IEnumerable<long> docIDs )
    {
      ChartXItemDataList list = new ChartXItemDataList();

      foreach( var docIdList in docIDs.Slice().AsInClauseList() )
      {
        // Each group uses its own data operation and its rows are appended in group order.
        ChartXItemDataList fetchedList = _getChartXItemDataForDocIDsQuery.ExecuteListAs<ChartXItemDataList>( NewDataOperation(), docIdList );
        list.AddRange( fetchedList );
      }

      return list;
    }

    /// <summary>
    /// Builds tree-view documents for one chart, picking the query by filter type and passing
    /// arguments in that query's placeholder order.
    /// </summary>
    public MedicalRecordsDocumentList GetChartDocumentsForTreeView( long chartID, CodingFilterType codingFiltertype )
    {
      IEnumerable<AggregateDataObject> aggregates = null;
      switch( codingFiltertype )
      {
        case CodingFilterType.Default:
          {
            // Default: every document on the chart, with the current user's view data where
            // present.
            aggregates = getChartDocumentsForTreeView( _medicalSystemSettings.DocumentListSortOrder ).ExecuteList( NewDataOperation(), _session.User.ID, chartID );
            break;
          }
        case CodingFilterType.NotCodingComplete:
          {
            // Documents the current user has not Opened, or has no view row for.
            aggregates = getMyNonCompleteChartDocumentsForTreeView( _medicalSystemSettings.DocumentListSortOrder ).ExecuteList( NewDataOperation(), _session.User.ID, chartID, Meldanix.Common.MedicalRecords.DocumentViewStatus.Opened );
            break;
          }
        case CodingFilterType.AnyoneNotCodingComplete:
          {
            // Documents with any user view row not Opened, or with no user rows; no user ID is
            // passed.
            aggregates = getNonCompleteChartDocumentsForTreeView( _medicalSystemSettings.DocumentListSortOrder ).ExecuteList( NewDataOperation(), chartID, Meldanix.Common.MedicalRecords.DocumentViewStatus.Opened );
            break;
          }
        default:
          {
            // Any filter value other than the three handled ones ends here, before any query runs.
            throw new InvalidOperationException( "Unrecognized CodingFilterType" );
          }
      }

      MedicalRecordsDocumentList mrds = new MedicalRecordsDocumentList();
      mrds.AddRange(
        aggregates.As<itemdata, MedicalRecordsDocument>( ( ado, document ) =>
        {
          document.Session = _session;
          // The joined user row may belong to another user (with the all-users query) or be
          // absent, so view status and last page are copied only when the row's user number equals
          // the current user; otherwise they are left as the document sets them.
          if( ado.GetDataObject<mruserxitemdata>().usernum == _session.User.ID )
          {
            document.ViewStatus = (Meldanix.Common.MedicalRecords.DocumentViewStatus)ado.GetDataObject<mruserxitemdata>().viewstatus;
            document.LastPageViewed = ado.GetDataObject<mruserxitemdata>().lastpageviewed;
          }
          // Analysis and coding status come from the link row as integers and are cast to their
          // enums.
          document.AnalysisStatus = (ChartXItemDataAnalysisStatus)ado.GetDataObject<chartxitemdata>().analysisstatus;
          document.CodingStatus = (ChartXItemDataCodingStatus)ado.GetDataObject<chartxitemdata>().codingstatus;
        } ) );
      return mrds;
    }

    private static IQuery _getChartXItemDataForDocumentQuery = Select.From<chartxitemdata>().
      Where.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Value.
      EndQuery;
    public ChartXItemData GetChartXItemDataForDocument( long documentID )
    {
      // Looks up the link row by document number alone, without a chart number.
      return _getChartXItemDataForDocumentQuery.ExecuteAs<ChartXItemData>( NewDataOperation(), documentID );
    }

    /// <summary>
    /// Finds documents whose link row names the given document as related; the related page number
    /// is selected so it can be returned as the page.
    /// </summary>
    private static IQuery _getPrimaryDocumentsForRelatedDocumentIDQuery = Select.Columns( 
      itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME, itemdata.Columns.ITEMTYPENUM, chartxitemdata.Columns.RELATEDPAGENUM )
      .From( new itemdata() ).InnerJoin( new chartxitemdata() ).On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( chartxitemdata.Columns.ITEMNUM )
      .Where.Column( chartxitemdata.Columns.RELATEDITEMNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Retrieves all primary documents related to the supplied document.
    /// </summary>
    /// <param name="relatedDocumentID">The document ID for the document we are retrieving the related documents for</param>
    /// <returns>A list of medical records documents who are primary to the relatedDocumentID</returns>
    public MedicalRecordsDocumentList GetPrimaryDocuments( long relatedDocumentID )
    {
      IEnumerable<AggregateDataObject> aggregates = _getPrimaryDocumentsForRelatedDocumentIDQuery.ExecuteList( NewDataOperation(), relatedDocumentID );
      MedicalRecordsDocumentList mrds = new MedicalRecordsDocumentList();
      mrds.AddRange( 
        aggregates.As<itemdata, MedicalRecordsDocument>( (a, doc) => 
        { 
          chartxitemdata x = a.GetDataObject<chartxitemdata>();
          // The page on each returned document is the related page stored on its link row, not a
          // page of the document itself.
          doc.PageID = x.relatedpagenum;
        })
      );
      return mrds;
    }

    #region GetDistinctDocumentTypeIDsForCharts
    /// <summary>
    /// The inner join to doctype drops type numbers with no doctype row; DISTINCT removes repeats
    /// within one group only.
    /// </summary>
    private static IQuery _getDistinctDocumentTypeIDsForCharts = Select.Distinct.Columns( chartxitemdata.Columns.ITEMTYPENUM )
        .From( new chartxitemdata() ).InnerJoin( new doctype() ).On.Column( chartxitemdata.Columns.ITEMTYPENUM ).Equals.Column( doctype.Columns.ITEMTYPENUM )
        .Where.Column( chartxitemdata.Columns.CHTNUM ).In.Values.
      EndQuery;
    internal IEnumerable<Int64> GetDistinctDocumentTypeIDsForCharts( IEnumerable<Int64> chartIDs )
    {
      // A HashSet removes type numbers repeated across groups, since the same type can appear for
      // charts in different groups.
      HashSet<Int64> distinctDocumentTypeIDs = new HashSet<Int64>();

      foreach ( var batchedChartIDs in chartIDs.Slice().AsInClauseList() )
      {
        IEnumerable<AggregateDataObject> aggregates = _getDistinctDocumentTypeIDsForCharts.ExecuteList(
          NewDataOperation(), batchedChartIDs );

        aggregates.Action( ( ado ) =>
        {
          chartxitemdata cx = ado.GetDataObject<chartxitemdata>();
          distinctDocumentTypeIDs.Add( cx.itemtypenum );
        } );
      }

      return distinctDocumentTypeIDs;
    }
    #endregion

    #region UpdateSeqnumForChartDocument
    /// <summary>
    /// Sets the sequence number for one document on one chart; the sequence number is also the
    /// second fixed sort key in the tree-view queries.
    /// </summary>
    private static IModifierQuery<chartxitemdata> _updateChartXItemDataSeqnumQuery = Meldanix.Data.Update<chartxitemdata>.
      Set.Column( chartxitemdata.Columns.SEQNUM ).Equals.Value.
      Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value.
        And.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Value.
      EndQuery;
    internal void UpdateSeqnumForChartDocument( Int64 seqnum, Int64 chartID, Int64 documentID )
    {
      // Argument order matches the query: sequence number for Set, then chart ID and document ID
      // for the Where.
      _updateChartXItemDataSeqnumQuery.Execute( NewDataOperation(), seqnum, chartID, documentID );
    }
    #endregion



    #region GetAllDocumentsForUser

    /// <summary>
    /// Returns every document linked to any of the given charts, with its full itemdata and link
    /// columns.
    /// </summary>
    private static IQuery _getAllChartDocumentsForCharts = Select.Columns(
        itemdata.Columns.All,
        chartxitemdata.Columns.All )
      .From( new chartxitemdata() ).InnerJoin( new itemdata() ).On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( chartxitemdata.Columns.ITEMNUM )
      .Where.Column( chartxitemdata.Columns.CHTNUM ).In.Values
      .EndQuery;
    internal MedicalRecordsDocumentList GetAllDocumentsForCharts( IEnumerable<Int64> chartIDs )
    {
      MedicalRecordsDocumentList mrds = new MedicalRecordsDocumentList();

      foreach ( var inClause in chartIDs.Slice().AsInClauseList() )
      {
        IEnumerable<AggregateDataObject> aggregates = _getAllChartDocumentsForCharts.ExecuteList( NewDataOperation(), inClause );
        mrds.AddRange(
          aggregates.As<itemdata, MedicalRecordsDocument>( ( ado, document ) =>
          {
            itemdata it = ado.GetDataObject<itemdata>();
            chartxitemdata cx = ado.GetDataObject<chartxitemdata>();
            // Chart ID comes from the link row, so a document linked to two of the requested
            // charts appears twice, once per chart.
            document.ChartID = cx.chtnum;
            // Session is null here when this object was built from a data source name.
            document.Session = this.Session;

            document.DocumentTypeID = it.itemtypenum;
          } ) );
      }

      return mrds;
    }
    #endregion

    #region GetMedRecDocInfoForDocIDList
    private static IQuery _getMedRecDocInfoForDocIDList = Select
        .Columns( itemdata.Columns.All, chartxitemdata.Columns.All )
        .From( new chartxitemdata() ).InnerJoin( new itemdata() ).On.Column( itemdata.Columns.ITEMNUM ).Equals.Column( chartxitemdata.Columns.ITEMNUM )
        .Where.Column( itemdata.Columns.ITEMNUM ).In.Values
      .EndQuery;
    /// <summary>
    /// Same mapping as GetAllDocumentsForCharts but filtered by document number; a document linked
    /// to several charts yields one entry per link.
    /// </summary>
    internal MedicalRecordsDocumentList GetChartXItemDataForDocIDList( IEnumerable<Int64> documentIDs )
    {
      MedicalRecordsDocumentList mrds = new MedicalRecordsDocumentList();

      foreach ( var batchedDocumentIDs in documentIDs.Slice().AsInClauseList() )
      {
        IEnumerable<AggregateDataObject> aggregates = _getMedRecDocInfoForDocIDList.ExecuteList( NewDataOperation(), batchedDocumentIDs );
        mrds.AddRange(
          aggregates.As<itemdata, MedicalRecordsDocument>( ( ado, document ) =>
          {
            itemdata it = ado.GetDataObject<itemdata>();
            chartxitemdata cx = ado.GetDataObject<chartxitemdata>();
            document.ChartID = cx.chtnum;
            document.Session = this.Session;

            document.DocumentTypeID = it.itemtypenum;
          } ) );
      }

      return mrds;
    }
    #endregion

    private static IQuery _getChartXItemDataForChartIDAndDocIDQuery = Select.From<chartxitemdata>()
      .Where.Column( chartxitemdata.Columns.CHTNUM ).Equals.Value
        .And.Column( chartxitemdata.Columns.ITEMNUM ).Equals.Value.
      EndQuery;
    internal bool Exists( Int64 chartID, Int64 documentID )
    {
      // Counts through a new DatabaseContext for the data source rather than a data operation;
      // arguments are chart ID then document ID.
      DatabaseContext ctx = new DatabaseContext( DataSourceName );
      Int64 count = ctx.ExecuteCount( _getChartXItemDataForChartIDAndDocIDQuery, chartID, documentID);

      // True when at least one link row exists for the pair, so duplicates still give true.
      return count > 0;
    }


        /// <summary>
        /// Passes the held session to the state object only when one was supplied; with the string
        /// constructor the state's SessionObject is left as it was.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
