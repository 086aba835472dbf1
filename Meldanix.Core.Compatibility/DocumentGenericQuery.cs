/*
 * Translates query definitions, namely category items, named constraints and sort XML, into a
 * DocumentQuery, and holds some values in fields until they can be applied together. Date and
 * note-date bounds are buffered and turned into ranges by addDateInfo, which runs from Execute,
 * ExecuteCount and the DocumentQuery getter. ID bounds are applied as soon as both have arrived.
 * Execute takes one of three paths: a cross-reference lookup once any cross-reference constraint
 * was seen, a folder's documents once a positive folder ID was seen, or the query itself,
 * validated for custom queries and optionally filtered by display type. Results are wrapped in
 * GenericResults whose CreateElement handlers turn each Document into a Telement.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Common.Core;
using Meldanix.Workflow.Providers;
using System.Collections.Generic;

namespace Meldanix.Core.Compatibility
{
	internal class DocumentGenericQuery<Telement, TelementList> : GenericQuery<Telement, TelementList>
		where Telement : class, ICompatibleElement, new()
		where TelementList : class, ICompatibleElementList, new()
	{
		#region Private members

		private DocumentQuery _query;
		private DateTime? _fromDate;
		private DateTime? _toDate;
		private DateTime? _noteFromDate;
		private DateTime? _noteToDate;
		private long? _idFrom;
		private long? _idTo;
		private long _parentFolderID;
		private bool _crossReference = false;
        private List<long> _displayTypes = new List<long>();

        private long _xOffset = 0;
		private long _yOffset = 0;
		private long _pageID = 0;
		private long _docID = 0;
		private bool _overlay = false;
		private long _targetDocTypeID = 0;
		private bool? _canFindByHandle;
		#endregion

		#region Constructors & Intializers

		internal DocumentGenericQuery( Session session )
			: base( session )
		{
			_query = new DocumentQuery( session );
		}

		internal DocumentGenericQuery( DocumentQuery query )
			: base( query.Session )
		{
			// Wraps a query built elsewhere, so constraints added here extend it, and the session
			// is taken from that query.
			_query = query;
		}

		#endregion

		#region Protected Properties

		internal DocumentQuery DocumentQuery
		{
			get
			{
				// Reading the property flushes buffered dates into the query first. Reading it
				// twice adds no duplicate range, because addDateInfo clears the buffers it used.
				addDateInfo( );
				return _query;
			}
		}

		#endregion

		#region Private Properties

		private bool CrossReference
		{
			get { return _crossReference; }
			set { _crossReference = value; }
		}

		private bool CanFindByHandle
		{
			get
			{
				// The privilege is looked up once on first use and cached in the nullable field
				// for the life of this instance.
				if ( !_canFindByHandle.HasValue )
					_canFindByHandle = User.AccessPermissions( this.Session, ClientPrivilege.CanFindByHandle );
				return _canFindByHandle.Value;
			}
		}

		#endregion

		#region Protected Overrides

		public override void AddCategoryItem( string category, long? id, string name )
		{
			// Categories match case-insensitively and unknown ones are ignored. Each known
			// category accepts either a name or, when present, an id, and the id wins.
			string lowername = category.ToLowerInvariant( );

			switch ( lowername )
			{
				case ( "documenttype" ):
					if ( !id.HasValue )
						_query.AddDocumentType( name );
					else
						_query.AddDocumentType( id.Value );
					break;

				case ( "documenttypegroup" ):
					if ( !id.HasValue )
						_query.AddDocumentTypeGroup( name );
					else
						_query.AddDocumentTypeGroup( id.Value );
					break;

				case ( "customquery" ):
					if ( !id.HasValue )
						_query.AddCustomQuery( name );
					else
						_query.AddCustomQuery( id.Value );
					break;

				case ( "notetype" ):
					if ( !id.HasValue )
					{
						_query.AddNoteType( name );
					}
					else
					{
						_query.AddNoteType( id.Value );
					}
					break;
			}
		}

		public override void LoadConstraint( string constraintName, string nodeValue )
		{
			// Constraint names match case-insensitively and unknown names are ignored. For most
			// cases a value that fails to parse is dropped without error.
			switch ( constraintName.ToLowerInvariant( ) )
			{
				case ( "fromdate" ):
					// Both fromdate and fromdatel write _fromDate, so whichever arrives last wins.
					// Nothing reaches the query until addDateInfo runs.
					if ( DateTime.TryParse( nodeValue, out DateTime value ) )
					{
						_fromDate = value;
					}
					break;

				case ( "todate" ):
					if ( DateTime.TryParse( nodeValue, out DateTime result ) )
					{
						_toDate = result;
					}
					break;

				case ( "fromdatel" ):
					// The "l" variants parse through DateTimeFormatUtility with a date-only format
					// instead of DateTime.TryParse, but feed the same buffers.
					if ( DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture( nodeValue, DateTimeFormat.DateOnly, out DateTime from ) )
					{
						_fromDate = from;
					}
					break;

				case ( "todatel" ):
					if ( DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture( nodeValue, DateTimeFormat.DateOnly, out DateTime to ) )
					{
						_toDate = to;
					}
					break;

				case ( "displaytype" ):
					// Each occurrence appends, duplicates included, and a non-numeric value throws
					// FormatException. The list drives the per-document filter built in Execute.
					_displayTypes.Add( Convert.ToInt64( nodeValue ) );
					break;

				case ( "notetext" ):
					_query.AddNoteText( nodeValue );
					break;

				case ( "idfrom" ):
					// The two ID bounds are only buffered here; the check after the switch turns
					// them into a range.
					if ( long.TryParse( nodeValue, out long ifrom ) )
					{
						_idFrom = ifrom;
					}
					break;

				case ( "idto" ):
					if ( long.TryParse( nodeValue, out long ito ) )
					{
						_idTo = ito;
					}
					break;

				case ( "status" ):
					{
						// Status is applied only when the user holds CanFindByHandle and is
						// otherwise dropped silently. When applied, Enum.Parse is case-insensitive
						// and throws on an unknown name.
						if ( CanFindByHandle )
						{
							_query.DocumentStatus = ( DocumentQuery.DocumentStatusOption )Enum.Parse( typeof( DocumentQuery.DocumentStatusOption ), nodeValue, true );
						}
					}
					break;

				case ( "folderid" ):
					long folderID = 0;
					// Only positive IDs are used. Each one is added to the query, but only the
					// last is kept in _parentFolderID, which makes Execute list that folder's
					// documents instead of running the query.
					if ( long.TryParse( nodeValue, out folderID ) )
					{
						if ( folderID > 0 )
						{
							_query.AddFolder( folderID );
							_parentFolderID = folderID;
						}
					}
					break;

				case ( "elementid" ):
					{
						long elementID = 0;
						if ( long.TryParse( nodeValue, out elementID ) )
						{
							if ( elementID > 0 )
							{
								// A positive element ID is added to the query as an
								// EnvelopeQueryElement sub-query.
								EnvelopeQueryElement subQuery = new EnvelopeQueryElement( elementID );
								_query.AddQueryElement( subQuery );
							}
						}
					}
					break;

				case ( "distinct" ):
					// Any value other than a case-insensitive "True", including an empty string,
					// turns Distinct off.
					if ( string.Compare( nodeValue, "True", true, CultureInfo.InvariantCulture ) == 0 )
					{
						_query.Distinct = true;
					}
					else
					{
						_query.Distinct = false;
					}
					break;

				case ( "batchid" ):
					long batchid = 0;
					if ( long.TryParse( nodeValue, out batchid ) )
					{
						if ( batchid > 0 )
						{
							// Only positive batch IDs are added, so zero or an unparsable value
							// leaves the query as it was.
							_query.AddBatch( batchid );
						}
					}
					break;

				case ( "countdisplaytokens" ):
					if ( string.Compare( nodeValue, "True", true, CultureInfo.InvariantCulture ) == 0 )
					{
						_query.CountDisplayColumns = true;
					}
					else
					{
						_query.CountDisplayColumns = false;
					}
					break;

				case ( "notefromdate" ):
					if ( DateTime.TryParse( nodeValue, out DateTime noteFromDate ) )
					{
						_noteFromDate = noteFromDate;
					}
					break;

				case ( "notetodate" ):
					if ( DateTime.TryParse( nodeValue, out DateTime noteToDate ) )
					{
						_noteToDate = noteToDate;
					}
					break;

				case ( "userid" ):
				// Both names feed the same note-owner filter, and the parsed value is added
				// without a positivity check.
				case ( "noteowner" ):
					long noteOwner = 0;
					if ( long.TryParse( nodeValue, out noteOwner ) )
					{
						_query.AddNoteOwner( noteOwner );
					}
					break;

				case ( "queueid" ):
					long queueID = 0;
					if ( long.TryParse( nodeValue, out queueID ) )
					{
						// The queue must resolve to an ILegacyQueue, otherwise this throws. _query
						// is then replaced by the query the queue returns from the current one, so
						// later constraints go to that returned query.
						if ( ServiceProvider.GetRequiredService<IQueueProvider>( ).GetQueue( this.Session.DataSourceName, queueID ) is not ILegacyQueue queue )
						{
							throw new InvalidOperationException( $"Legacy Queue {queueID} not found" );
						}
						_query = ( DocumentQuery )queue.GetDocumentQuery( Session, _query );
					}
					break;

				case ( "xoffset" ):
					long xOffsetValue = 0;
					// Any parsable value, even zero or negative, switches Execute into
					// cross-reference mode, but only positive values are stored. For example, "-5"
					// sets CrossReference while _xOffset stays 0.
					if ( long.TryParse( nodeValue, out xOffsetValue ) )
					{
						CrossReference = true;
						if ( xOffsetValue > 0 )
						{
							_xOffset = xOffsetValue;
						}
					}
					break;

				case ( "yoffset" ):
					long yOffsetValue = 0;
					if ( long.TryParse( nodeValue, out yOffsetValue ) )
					{
						CrossReference = true;
						if ( yOffsetValue > 0 )
						{
							_yOffset = yOffsetValue;
						}
					}
					break;

				case ( "pageid" ):
					long pageIdValue = 0;
					// Unlike the offsets, pageid and docid do not enable cross-reference mode;
					// they only supply its inputs.
					if ( long.TryParse( nodeValue, out pageIdValue ) )
					{
						if ( pageIdValue > 0 )
						{
							_pageID = pageIdValue;
						}
					}
					break;

				case ( "docid" ):
					long docIdValue = 0;
					if ( long.TryParse( nodeValue, out docIdValue ) )
					{
						if ( docIdValue > 0 )
						{
							_docID = docIdValue;
						}
					}
					break;

				case ( "overlay" ):
					if ( string.Compare( nodeValue, "True", true, CultureInfo.InvariantCulture ) == 0 )
					{
						_overlay = true;
					}
					else
					{
						_overlay = false;
					}
					break;

				case ( "targetdoctypeid" ):
					long targetDoctypeIdValue = 0;
					// A parsable value enables cross-reference mode. A positive one also makes
					// Execute use the document-type overload instead of page, offsets and overlay.
					if ( long.TryParse( nodeValue, out targetDoctypeIdValue ) )
					{
						CrossReference = true;
						if ( targetDoctypeIdValue > 0 )
						{
							_targetDocTypeID = targetDoctypeIdValue;
						}
					}
					break;
			}

			// This runs after every constraint, so the range is added as soon as both bounds are
			// known, in either order. For example, idto 200 followed by idfrom 100 yields
			// AddIDRange(100, 200) on the second call. Clearing both lets a later pair form a new
			// range, while a lone bound never reaches the query.
			if ( _idFrom.HasValue && _idTo.HasValue )
			{
				_query.AddIDRange( _idFrom.Value, _idTo.Value );
				_idFrom = null;
				_idTo = null;
			}
		}

		public override void AddKeyword( QueryKeyword keyword )
		{
			_query.AddKeyword( keyword );
		}

		public override void AddKeywordRecord( QueryRecord record )
		{
			_query.AddKeywordRecord( record );
		}

		public override void LoadSortItemFromXML( XmlReader reader )
		{
			// Elements without a QuerySortType attribute are skipped entirely.
			string sortType = reader.GetAttribute( "QuerySortType" );
			if ( !string.IsNullOrEmpty( sortType ) )
			{
				string ID = reader.GetAttribute( "ID" );
				string name = reader.GetAttribute( "NAME" );
				string ascending = reader.GetAttribute( "Ascending" );
				// A missing Ascending attribute keeps ascending order, while any present value
				// other than "TRUE", such as "yes", makes the sort descending.
				DisplayItemOrder order = DisplayItemOrder.Ascending;
				if ( !string.IsNullOrEmpty( ascending ) )
				{
					if ( string.Compare( ascending, "TRUE", true, CultureInfo.InvariantCulture ) != 0 )
						order = DisplayItemOrder.Descending;
				}
				string displayOnly = reader.GetAttribute( "DisplayOnly" );
				bool isDisplayOnly = false;
				if ( !string.IsNullOrEmpty( displayOnly ) )
				{
					isDisplayOnly = string.Compare( displayOnly, "TRUE", true, CultureInfo.InvariantCulture ) == 0;
				}

				if ( string.Compare( sortType, "KEYWORD", true, CultureInfo.InvariantCulture ) == 0 )
				{
					// A keyword ID takes precedence over NAME. A non-numeric ID is ignored and
					// does not fall back to the name.
					if ( !string.IsNullOrEmpty( ID ) )
					{
						long ikeywordid;
						if ( long.TryParse( ID, out ikeywordid ) )
						{
							if ( isDisplayOnly )
								(( SortableQuery )_query).AddDisplayKeywordType( ikeywordid );
							else
								(( SortableQuery )_query).AddSortKeywordType( ikeywordid, order );
						}
					}
					else if ( !string.IsNullOrEmpty( name ) )
					{
						if ( isDisplayOnly )
							(( SortableQuery )_query).AddDisplayKeywordType( name );
						else
							(( SortableQuery )_query).AddSortKeywordType( name, order );
					}
				}
				else if ( string.Compare( sortType, "Attribute", true, CultureInfo.InvariantCulture ) == 0 )
				{
					// Attribute items are resolved from NAME only, and the ID attribute is not
					// consulted.
					if ( isDisplayOnly )
						(( SortableQuery )_query).AddDisplayAttribute( QueryDisplayItem.AttributeFromName( name ) );
					else
						(( SortableQuery )_query).AddSortAttribute( QueryDisplayItem.AttributeFromName( name ), order );
				}
			}
		}

		private bool validateCustomQueryTypeConstraints( )
		{
			// Returns true only when the custom query offers something this user can search: at
			// least one document type, at least one document type inside one of its groups, or at
			// least one folder type, depending on its kind. Other kinds pass unchecked. A null
			// CustomQuery is logged and throws before the try, so it propagates. Exceptions inside
			// the try are logged and yield false.
			CustomQuery cq = _query.CustomQuery;

			if ( cq == null )
			{
				ErrorViewerWriter.Write( 0, "A CustomQuery was attempted but the CustomQuery object is null.", Microsoft.Extensions.Logging.LogLevel.Error );
				throw new DocumentQueryException( );
			}

			bool checksPassed = false;

			try
			{
				switch ( cq.Type )
				{
					case ( CustomQueryType.SingleDocType ):
						if ( cq.GetDocumentTypes( this.Session ).Count > 0 )
						{
							checksPassed = true;
						}
						else
						{
							StringBuilder sb = new StringBuilder( );
							sb.Append( $"'{cq.Name}' (ID: {cq.ID}) Custom Query did not execute because either: \r\n" );
							sb.Append( "a) No Document Types were configured on the Custom Query \r\n" );
							sb.Append( "b) The User does not have rights to any of the configured Document Types" );
							ErrorViewerWriter.Write( 0, sb.ToString( ), Microsoft.Extensions.Logging.LogLevel.Error );
						}
						break;

					case ( CustomQueryType.SingleDocTypeGroup ):
						// One group with at least one reachable document type is enough to pass.
						foreach ( DocumentTypeGroup docTypeGroup in cq.GetDocumentTypeGroups( ) )
						{
							if ( docTypeGroup.GetDocumentTypes( this.Session ).Count > 0 )
							{
								checksPassed = true;
								break;
							}
						}
						if ( checksPassed == false )
						{
							StringBuilder sb = new StringBuilder( );
							sb.Append( $"'{cq.Name}' (ID: {cq.ID}) Custom Query did not execute because either: \r\n" );
							sb.Append( "a) No Document Type Groups were configured on the Custom Query \r\n" );
							sb.Append( "b) The User does not have rights to any of the configured Document Type Groups' Document Types" );
							ErrorViewerWriter.Write( 0, sb.ToString( ), Microsoft.Extensions.Logging.LogLevel.Error );
						}
						break;

					case ( CustomQueryType.SingleFolderType ):
						if ( cq.GetFolderTypes( this.Session ).Count > 0 )
						{
							checksPassed = true;
						}
						else
						{
							StringBuilder sb = new StringBuilder( );
							sb.Append( $"'{cq.Name}' (ID: {cq.ID}) Custom Query did not execute because either: \r\n" );
							sb.Append( "a) No Folder Types were configured on the Custom Query \r\n" );
							sb.Append( "b) The User does not have rights to any of the configured Folder Types" );
							ErrorViewerWriter.Write( 0, sb.ToString( ), Microsoft.Extensions.Logging.LogLevel.Error );
						}
						break;

					default:
						checksPassed = true;
						break;
				}
			}
			catch ( Exception e )
			{
				ErrorViewerWriter.Write( e, ( string )null, Microsoft.Extensions.Logging.LogLevel.Error );
				return false;
			}

			return checksPassed;
		}

		private void addDateInfo( )
		{
			// A missing bound becomes DateTime.MinValue or MaxValue, so the range is open-ended; a
			// lone fromdate gives the range from that date to MaxValue. Clearing the buffers keeps
			// repeated calls from adding the same range again.
			if ( _fromDate.HasValue || _toDate.HasValue )
			{
				DateTime from = _fromDate ?? DateTime.MinValue;
				DateTime to = _toDate ?? DateTime.MaxValue;
				_query.AddDateRange( from, to );
				_fromDate = null;
				_toDate = null;
			}
			// Note creation dates follow the same open-ended rule and are also cleared after use.
			if ( _noteToDate != null || _noteFromDate != null )
			{
				DateTime endDate = _noteToDate ?? DateTime.MaxValue;
				DateTime fromDate = _noteFromDate ?? DateTime.MinValue;
				_query.AddNoteCreationDateRange( fromDate, endDate );
				_noteFromDate = null;
				_noteToDate = null;
			}
		}

		public override IGenericResults<Telement, TelementList> Execute( )
		{
			// Cross-reference mode takes priority over the folder and query paths, and none of the
			// query's filters are used in it.
			if ( CrossReference )
			{
				// A docid constraint must have supplied a positive value, since _docID stays 0
				// otherwise.
				Guard.VerifyArgumentNotZero( _docID, "Document Handle" );
				Document doc = Document.FromID( this.Session, _docID );

				DocumentDataProvider provider = new DocumentDataProvider( this.Session );
				CrossReferenceResults crossRefResults;

				// With no target document type, the lookup uses the page, the offsets and the
				// overlay flag.
				if ( _targetDocTypeID == 0 )
				{
					crossRefResults = provider.CrossReference( doc, _pageID, _xOffset, _yOffset, _overlay );
				}
				else
				{
					crossRefResults = provider.CrossReference( doc, _targetDocTypeID );
				}

				return CreateCrossReferenceResults( this.Session, crossRefResults );
			}

			if ( _parentFolderID == 0 )
			{
				addDateInfo( );

				// Only this query path sets AddToHistory.
				_query.AddToHistory = true;

				if ( _query.IsCQ )
				{
					// When validation fails, an empty DocumentResults is wrapped and returned
					// instead of executing the query.
					if ( !validateCustomQueryTypeConstraints( ) )
						return CreateResults( this.Session, new DocumentResults( ) );
				}

                Predicate<Document> displayTypeFilter = null;
                if( _displayTypes.Count > 0 )
                {
                    // user cannot determine per document specific display types.
                    // must filter manually.
                    // The lambda runs later, when results are read, so it takes the override itself.
                    displayTypeFilter = ( Document doc ) =>
                    {
                        using( this.Session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> { DocumentPrivilege.CanView, DocumentPrivilege.CanViewAnnotation } ) )
                        {
                            // A document passes when the display type of its latest revision's
                            // default rendition file type is in the list.
                            return _displayTypes.Contains( ( long )doc.DefaultRenditionOfLatestRevision.FileType.DisplayType );
                        }
                    };
                }

                // When no display types were given, the predicate stays null and no filtering is
                // applied.
                return CreateResults( this.Session, _query.Execute( ), displayTypeFilter ); 
			}
			else
			{
				Folder parentFolder = Folder.FromID( this.Session, _parentFolderID );
				// This path lists the folder's documents directly, so dates, keywords and display
				// types collected above have no effect.
				return CreateResults( this.Session, parentFolder.GetDocuments( ) );
			}
		}

		public override long ExecuteCount()
		{
			// Counting flushes dates and validates custom queries like Execute, returning 0 on
			// failure. The display-type filter is not applied to the count.
			addDateInfo();

			if (_query.IsCQ)
			{
				if (!validateCustomQueryTypeConstraints())
					return 0;
			}

			return _query.ExecuteCount();
		 }
		#endregion

		#region Private Methods

		private static Telement results_CreateElement( Session session, Document obj )
		{
			// Each Document is handed to ElementProviderUtility together with the session supplied
			// by the results.
			return ElementProviderUtility<Telement, TelementList>.CreateElementForResults( session, obj );
		}

		private static Telement results_CreateCrossReferenceElement( Session session, CrossReferenceResult obj )
		{
			// Each cross-reference result is converted through the Document it holds.
			return ElementProviderUtility<Telement, TelementList>.CreateElementForResults( session, obj.Document );
		}

		#endregion

		#region Internal Methods

		internal static IGenericResults<Telement, TelementList> CreateResults<TResults>( Session session, TResults results, Predicate<Document> filterPredicate = null )
			where TResults : DataObjectResultsBase<Document>
		{
			// The optional predicate is passed to GenericResults, which receives the
			// Document-level filter built in Execute.
			var genResults = new GenericResults<TResults, Document, Telement, TelementList>( session, results, filterPredicate );
			genResults.CreateElement += new CreateElementEvent<Document, Telement>( results_CreateElement );
			return genResults;
		}

		internal static IGenericResults<Telement, TelementList> CreateCrossReferenceResults<TResults>( Session session, TResults results )
			where TResults : CrossReferenceResults
		{
			// Cross-reference results always get a null filter, so every result is turned into an
			// element.
			var genResults = new GenericResults<TResults, CrossReferenceResult, Telement, TelementList>( session, results, null );
			genResults.CreateElement += new CreateElementEvent<CrossReferenceResult, Telement>( results_CreateCrossReferenceElement );
			return genResults;
		}

		#endregion
	}
}
