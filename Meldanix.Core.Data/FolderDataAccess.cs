/*
 * Reads and writes folder-related rows (folders, folder types, templates, holds, auto keys and
 * document-tracking records) and wraps the rows in objects such as Folder, FolderType and Hold.
 * Most queries are built once as static fields and run through StaticQueryExt with positional
 * parameters, whose order must match the order of the Value placeholders in each query. Every
 * method starts from a fresh DataOperation. The two multi-step methods, batch folder lookup and
 * purge, run their steps inside ObtainSustainedConnection. Folders are built with the Session from
 * the internal constructor, which OnSessionAttach also hands to the session state; the
 * datasource-only constructor leaves that Session null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Core.Records;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Main data access object for folder objects
	/// </summary>
	/// <seealso cref="T:Meldanix.Data.Legacy.DataAccessBase" />
	[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "thiskindofException.What<" + "ThisTypeGoesHere" + "> is same pattern.  And both types must be defined for compile anyway :)")]
	public class FolderDataAccess : DataAccessBase
	{
		/// <summary>
		/// Session passed to every Folder built here and to purge events; stays null when the
		/// datasource-only constructor is used, so folders built then carry a null session and
		/// OnSessionAttach throws.
		/// </summary>
		private Session _session = null;

		/// <summary>
		/// The base class gets the session's own data source name, so queries and the attached
		/// session point at the same data source.
		/// </summary>
		internal FolderDataAccess( Session session ) : base( session.DataSourceName )
		{
			_session = session;
		}
		/// <summary>
		/// Only the data source is set here; _session stays null for the life of the object.
		/// </summary>
		public FolderDataAccess(string datasource)
            : base(datasource)
        {
        }

		/// <summary>
		/// Attaches the Session supplied by FolderManager to the session state.
		/// </summary>
		/// <param name="obj"></param>
		protected internal override void OnSessionAttach( ISessionState obj )
        {
			// Refuses to attach rather than handing the session state a null Session, which
			// happens when the object came from the datasource-only constructor.
			if ( _session == null )
				throw new InvalidOperationException( "OnSessionAttach is setting a null Session." );

			obj.SessionObject = _session;
		}

		#region Cross Table Retrieval Methods

		internal DynamicDocumentContentInfoList GetAllDynamicDocumentContentInfo()
		{
			// No where clause (null), so every row is returned, sorted by folder type number
			// ascending.
			var order = new OrderClause();
			order.Add( dynfoldinfo.Columns.FOLDERTYPENUM, OrderType.Ascending );
			return this.NewDataOperation().SelectList<DynamicDocumentContentInfoList>( null, order );
		}

		internal DynamicFolderContentInfoList GetAllDynamicFolderContentInfo()
		{
			// Same pattern as the document variant: all rows, ascending by folder type number.
			var order = new OrderClause();
			order.Add( dynfoldfoldertypexkey.Columns.FOLDERTYPENUM, OrderType.Ascending );
			return this.NewDataOperation().SelectList<DynamicFolderContentInfoList>( null, order );
		}

		internal FolderTypeList GetAllFolderTypes()
		{
			// One DataOperation serves both the folder type query and the RIM extension query
			// below.
			var dataOperation = this.NewDataOperation();
			var order = new OrderClause();
			// Folder types come back sorted by name.
			order.Add( FenteLor.foldertype.Columns.FOLDERTYPENAME );
			var list = dataOperation.SelectList<FolderTypeList>( null, order );

			// if they have RIM loaded we want to populate the extensions
			if ( Meldanix.Core.License.LicenseManager.GetLicenseManager( this.DataSourceName ).IsProductLicensePresent( Meldanix.ServerProductCode.Rim ) == true )
			{
				// Runs only when the RIM product license is present; each extension is matched to
				// its folder type by FolderTypeID, and extensions whose type is not in the list
				// are dropped.
				foreach ( RIMFolderTypeExtension rimExtention in dataOperation.SelectList<RIMFolderTypeExtensionList>() )
				{
					FolderType folderType = list.Find( rimExtention.FolderTypeID );
					if ( folderType != null )
					{
						// The extension list is created lazily, with the data source name set, on
						// the first match, so folder types without extensions keep a null
						// RIMFolderTypeExtensions rather than an empty list.
						if ( folderType.RIMFolderTypeExtensions == null )
						{
							folderType.RIMFolderTypeExtensions = new RIMFolderTypeExtensionList();
							folderType.RIMFolderTypeExtensions.DataSourceName = this.DataSourceName;
							folderType.RIMFolderTypeExtensions.Add( rimExtention );
						}
						else
						{
							folderType.RIMFolderTypeExtensions.Add( rimExtention );
						}
					}
				}
			}

			return list;
		}      
        
		/// <summary>
		/// Loads all the filter IDs for the specified folder type
		/// </summary>
		/// <param name="folderTypeID">The ID of the folder type to load the filters for</param>
		/// <returns>Returns the IDs for each filter</returns>
		internal List<long> LoadFilterIDs( long folderTypeID )
		{
			// Stays empty when the folder type has no filter rows; no ordering is applied, so IDs
			// come back in the order the database returns them.
			var optionIDs = new List<long>();
			object[] parameters = {
									  folderTypeID
								  };

			// The single parameter fills the FOLDERTYPENUM placeholder of _getFilterIDsQuery; only
			// cqnum is read from each row.
			foreach ( FenteLor.foldertypexcq filter in StaticQueryExt.ExecuteList<FenteLor.foldertypexcq>( _getFilterIDsQuery, this.NewDataOperation(), parameters ) )
			{
				optionIDs.Add( filter.cqnum );
			}

			return optionIDs;
		}		

		internal FolderTypeKeywordOrderList GetFolderTypeKeywordOrder( FolderTypeKeywordOrderType orderType )
		{
			var dataOp = this.NewDataOperation();
			var where = new WhereClause();
			where.Add( FenteLor.foldtypekeyorder.Columns.FLAGS, ( int ) orderType );

			// Sorting by folder type then sequence number keeps each type's entries together and
			// in sequence order.
			var order = new OrderClause();
			order.Add( FenteLor.foldtypekeyorder.Columns.FOLDERTYPENUM );
			order.Add( FenteLor.foldtypekeyorder.Columns.SEQNUM );

			return dataOp.SelectList<FolderTypeKeywordOrderList>( null, order );
		}

		internal FolderList GetStaticFoldersForDocument( long documentId )
		{
			// Each joined row is turned into a Folder bound to this object's session.
			var resultOfQuery = new FolderList();

			object [] parameters = { documentId };
			// The document ID fills the ITEMNUM placeholder; Distinct keeps a folder once even if
			// several folderxitem rows link it to the document.
			IEnumerable<AggregateDataObject> list = StaticQueryExt.ExecuteList( _getStaticFoldersForDocumentQuery, this.NewDataOperation(), parameters ) ;
			foreach ( AggregateDataObject item  in list )
				resultOfQuery.Add( new Meldanix.Core.Folder( _session, item.GetDataObject< folder >() ) );                
			return resultOfQuery;
		}

		internal Folder GetFolderByID( long folderId )
		{
			object[] parameters = { folderId };
			// Looks up the single folder row whose FOLDERNUM equals the ID.
			folder f = StaticQueryExt.Execute< folder >( _getFolderByIDQuery, this.NewDataOperation(), parameters );

            // Returns null instead of throwing when no row matches the ID.
            if (f != null)
			    return new Folder(_session, f);

            return null;
		}

		internal FolderList GetFolders( long parentFolderId )
		{
			// Order matches _getFoldersQuery: parent folder number first, then the Active status
			// value, so only active children are returned, sorted by folder name.
			var parameters = new object[] { parentFolderId, ( int ) Folder.FolderStatus.Active };

			DataObjectList< folder > listOfDataObjects = StaticQueryExt.ExecuteList< folder >( _getFoldersQuery, this.NewDataOperation(), parameters );
			var listOfReturn = new FolderList();
			foreach ( folder f in listOfDataObjects )
				listOfReturn.Add( new Folder( _session, f ) );
                    
			return listOfReturn;
		}

		/// <summary>
		/// Deletes a static folder.
		/// </summary>
		/// <param name="f">The folder.</param>
		internal void DeleteFolder( Folder f )
		{
			// Writes the folder object back through Update, limited to the row whose FOLDERNUM
			// equals the folder's ID.
			var where = new WhereClause();
			where.Add( folder.Columns.FOLDERNUM, f.ID );
			this.NewDataOperation().Update( f, where );
		}

        /// <summary>
        /// Distinct folders linked to any item in a list; the In.Values placeholder is filled with
        /// an InClauseList of item numbers.
        /// </summary>
        private static IQuery _getStaticFoldersForBatchQuery = Select.Distinct.From<folder>()
                                                                    .InnerJoin<folderxitem>().On.Column( folderxitem.Columns.FOLDERNUM ).Equals.Column( folder.Columns.FOLDERNUM )
                                                                    .Where.Column( folderxitem.Columns.ITEMNUM ).In.Values
                                                                    .EndQuery;

		/// <summary>
		/// Two steps share one sustained connection: first the item numbers in the batch, then the
		/// distinct folders that hold any of them.
		/// </summary>
		internal FolderList GetStaticFoldersForBatch( long batchID )
		{
            // first find all the docs from the batch
            var dataAccess = NewDataOperation();
            using( ObtainSustainedConnection() )
            {
                // Only ITEMNUM is selected, for rows whose BATCHNUM equals the batch ID.
                var itemList = StaticQueryExt.ExecuteList< itemdata >( _getBatchItemnumsQuery, dataAccess, new object[] { batchID } );
                var resultOfQuery = new FolderList();

                // The folder query runs only when the batch has items; a batch with none returns
                // the empty list without a second query.
                if ( itemList.Count > 0 )
                {
                    // next find all the folders that have those docs in them
                    var itemnums = new List< long >();
                    // For example, items 10, 11 and 12 become the IN list (10, 11, 12) for the
                    // folder query.
                    foreach ( itemdata item in itemList )
                        itemnums.Add( item.itemnum );

                    // build up the list of folders from the results
                    foreach ( AggregateDataObject item in StaticQueryExt.ExecuteList( _getStaticFoldersForBatchQuery, dataAccess, new InClauseList( itemnums ) ) )
                        resultOfQuery.Add( new Folder( _session, item.GetDataObject< folder >() ) );

                }

                return resultOfQuery;
			} // DataAccessSustainer
		}

		/// <summary>
		/// Determines if a folder contains static documents
		/// </summary>
		/// <param name="folder">The folder to check</param>
		/// <returns>True if there are static documents in the folder</returns>
		internal bool DoesFolderContainStaticDocuments( Folder folder )
		{
			// Counts folderxitem rows for the folder ID; the count comes back as one aggregate
			// row.
			AggregateDataObject result = StaticQueryExt.Execute( _getStaticDocumentsForFolderQuery, this.NewDataOperation(), folder.ID );
			// For example, three linked items give a count of 3 and true; no links give 0 and
			// false.
			return ( result.GetSqlCount( folderxitem.Columns.ITEMNUM ).Value > 0L );
		}

        /// <summary>
        /// The first placeholder is the new INSTITUTION value and the second the FOLDERNUM filter,
        /// which is why parameters list institution before folder.
        /// </summary>
        private static IModifierQuery< doctrackdetails > _updateInstitutionForDocTrackDetails = Meldanix.Data.Update< doctrackdetails >.Set.Column( doctrackdetails.Columns.INSTITUTION ).Equals.Value.Where.Column( doctrackdetails.Columns.FOLDERNUM ).Equals.Value.EndQuery;

		internal void UpdateInstitutionForDocTrackDetails( long institutionID, long folderID )
		{
			// Every doctrackdetails row of the folder gets the new institution.
			object[] parameters = { institutionID, folderID };
			StaticQueryExt.Execute( _updateInstitutionForDocTrackDetails, this.NewDataOperation(), parameters );
		}

        /// <summary>
        /// Same placeholder order as the doctrackdetails update: institution value, then folder
        /// filter.
        /// </summary>
        private static IModifierQuery< doctrackstatus > _updateInstitutionForDocTrackStatus = Meldanix.Data.Update< doctrackstatus >.Set.Column( doctrackstatus.Columns.INSTITUTION ).Equals.Value.Where.Column( doctrackstatus.Columns.FOLDERNUM ).Equals.Value.EndQuery;

		internal void UpdateInstitutionForDocTrackStatus( long institutionID, long folderID )
		{
			object[] parameters = { institutionID, folderID };
			StaticQueryExt.Execute( _updateInstitutionForDocTrackStatus, this.NewDataOperation(), parameters );
		}

		internal FolderList GetChildFoldersOfFolderCreatedByBatch( Folder folder, long batchID )
		{
			var resultOfQuery = new FolderList();
			// Order matches _getChildFoldersOfFolderCreatedByBatch: parent folder number first,
			// then batch number.
			object[] parameters = { folder.ID, batchID };

			DataObjectList< FenteLor.folder > list = StaticQueryExt.ExecuteList< FenteLor.folder >( _getChildFoldersOfFolderCreatedByBatch, this.NewDataOperation(), parameters );
			foreach ( FenteLor.folder item in list )
				resultOfQuery.Add( new Meldanix.Core.Folder( _session, item ) );

			return resultOfQuery;
		}

		/// <summary>
		/// Returns distinct folders created by the batch whose folder type has an autokeys row and
		/// a foldertype row; the inner joins drop folders lacking either.
		/// </summary>
		internal FolderList GetAutoFoldersForBatch( long batchID )
		{
			var resultOfQuery = new FolderList();
			object[] parameters = { batchID };
            
			IEnumerable<AggregateDataObject> list = StaticQueryExt.ExecuteList( _getAutoFoldersForBatchQuery, this.NewDataOperation(), parameters );
			foreach ( AggregateDataObject item in list )
				resultOfQuery.Add( new Meldanix.Core.Folder( _session, item.GetDataObject<FenteLor.folder>() ) );

			return resultOfQuery;
		}

		internal FolderResults GetFileCabinents( long userId )
		{
			// Values fill _getFileCabinetsQuery's placeholders in order: folder status 0, the user
			// number, and parent folder number 0.
			object[] parameters = { 0, userId, 0 };// FOLDER, FILE CABINET, ONLINE
			// A folder is returned only when one of the user's groups is linked to its folder type
			// (usergfoldertype) and to the folder itself (usergparentfolder).
			return StaticQueryExt.ExecuteResultsAs< FolderResults >( _getFileCabinetsQuery, NewDataOperation(), parameters );
		}

		public DataObjectList< folder > GetFileCabinetsForFolderType( long folderTypeNum )
		{
			// The parent folder number 0 is built into the query as a constant, so the folder type
			// number is the only parameter.
			return StaticQueryExt.ExecuteList< folder >( _getFileCabinetForFolderTypeQuery, this.NewDataOperation(), folderTypeNum );
		}

		internal DynamicFolderTemplateList GetDynamicFolderTemplates( long templateId )
		{
			object[] parameters = { templateId };
			// Template rows come back sorted by SEQNUM, so the returned list keeps that sequence.
			DataObjectList< FenteLor.dynfoldtmpl > listOfDataObjects = StaticQueryExt.ExecuteList< FenteLor.dynfoldtmpl >( _getDynamicFolderTemplatesQuery, this.NewDataOperation(), parameters );

			var listOfReturn = new DynamicFolderTemplateList();
			foreach ( FenteLor.dynfoldtmpl item in listOfDataObjects )
				listOfReturn.Add( new DynamicFolderTemplate( DataSourceName, item ) );

			return listOfReturn;
		}

		internal DataObjectList < FenteLor.dynfoldtmplxkey > GetDynamicFolderTemplateKeywords( long templateID, long itemTypeNum, long seqnum )
		{
			// The three values fill TEMPLATENUM, ITEMTYPENUM and SEQNUM in that order.
			return StaticQueryExt.ExecuteList < FenteLor.dynfoldtmplxkey >( 
                _getDynamicFolderTemplateKeywordsQuery, 
                this.NewDataOperation(), 
                templateID, itemTypeNum, seqnum );
		}

		internal FolderTemplateList GetAllFolderTemplates()
		{
			var order = new OrderClause();
			// No filter; all templates sorted by template name.
			order.Add( FenteLor.dynfoldtemplate.Columns.TEMPLATENAME );
			return this.NewDataOperation().SelectList<FolderTemplateList>( null, order );
		}

		internal List< long > GetPermittedFolderTemplates( User user )
		{
			var returnList = new List< long >();
			object [] parameters = { user.ID };
			// Joins the user's group memberships to usergxfoldertemplate; there is no Distinct, so
			// a template granted to two of the user's groups appears twice.
			IEnumerable<AggregateDataObject> list = StaticQueryExt.ExecuteList( _getUserGFolderTemplatesQuery, this.NewDataOperation(), parameters );
			foreach( AggregateDataObject aggData in list )
                    returnList.Add( aggData.GetDataObject< FenteLor.usergxfoldertemplate >().templatenum );

            return returnList;
        }

		/// <summary>
		/// Given a folder type with restricted dynamic templates, identifies which templates are 
		/// applicable to that folder type.
		/// </summary>
		/// <param name="folderType">The folder type.</param>
		/// <returns>Template IDs</returns>
		/// <exception cref="System.ArgumentException">if the folder type does not have restricted templates.</exception>
		internal List< long > GetAvailableFolderTemplates( FolderType folderType )
		{
			// Only meaningful for folder types that restrict templates; otherwise an
			// ArgumentException naming the type and its ID is thrown.
			if ( ! folderType.RestrictFolderTemplates )
				throw new System.ArgumentException	
                        (   
                            string.Format
                            ( "Folder templates are not restricted for folder type {0} ({1})", folderType.Name, folderType.ID ) 
                        );
			// Each result is a foldertypextmpl object that looks like:
			//	typenum
			//	templatenum
			var returnList = new List< long >();
			object [] parameters = { folderType.ID };
			// All template links for the folder type ID, in database order.
			DataObjectList< FenteLor.foldertypextmpl > list = StaticQueryExt.ExecuteList< FenteLor.foldertypextmpl >( _getFolderTemplatesForFolderTypeQuery, this.NewDataOperation(), parameters );
            
			foreach ( FenteLor.foldertypextmpl item in list )
                returnList.Add( item.templatenum );

			return returnList;
		}

		/// <summary>
		/// Pattern rows for one folder type; the FOLDERTYPENUM placeholder is the only parameter.
		/// </summary>
		private static readonly IQuery _getTemplatePatternsForFolderTypeQuery = Select.From< foldertypextmplpattern >().Where.Column( foldertypextmplpattern.Columns.FOLDERTYPENUM ).Equals.Value.EndQuery;

		/// <summary>
		/// Identifies the template patterns configured for a folder type.
		/// </summary>
		/// <param name="folderType">Type of the folder.</param>
		/// <returns>Strings representing the templates available with this folder type.</returns>
		internal List< string > GetTemplatePatternsForFolderType
				( FolderType folderType )
		{
			// Each row is reduced to its autonamestring, keeping the query's row order; no match
			// yields an empty list.
			return StaticQueryExt.ExecuteList< foldertypextmplpattern >( _getTemplatePatternsForFolderTypeQuery, NewDataOperation(), folderType.ID ).Select( p => p.autonamestring ).ToList();
		
        }
            
		internal DataObjectList< autokeys > GetAutoKeys()
		{
			// Rows from the aggregate query are unpacked into autokeys objects and collected here.
			var aKeys = new DataObjectList<autokeys>();

                // Value for the PARENTFLAG placeholder of _getAutoKeysQuery, so only autokeys rows
                // with PARENTFLAG 0 are returned.
                object[] parameters = { 0 };

                // Rows are joined to foldertype and sorted by item type number, then folder type
                // number.
                IEnumerable<AggregateDataObject> list = StaticQueryExt.ExecuteList( _getAutoKeysQuery, this.NewDataOperation(), parameters );
                foreach ( AggregateDataObject item in list )
                    aKeys.Add( item.GetDataObject< FenteLor.autokeys >() );

            return aKeys;
		}

		internal DataObjectList<ftparentxkyd> GetParentXKydList()
		{
			// No filter; returns every ftparentxkyd row.
			return this.NewDataOperation().SelectList<DataObjectList<ftparentxkyd>>();
		}

		internal HoldReasonSetList GetAllHoldSets()
		{
			// All hold reason sets, unfiltered and unordered.
			return this.NewDataOperation().SelectList<HoldReasonSetList>();
		}

		internal HoldReasonList GetAllHoldReasons()
		{
			// All hold reasons, unfiltered and unordered.
			return this.NewDataOperation().SelectList<HoldReasonList>();
		}

		internal HoldList GetHolds( long folderId )
		{
			var holdList = new HoldList();
			object[] parameters = { folderId };

            // Holds for the folder come back newest first (HOLDTIME descending); each Hold is
            // built from a joined folder and folderhold row.
            IEnumerable<AggregateDataObject> records = StaticQueryExt.ExecuteList( _getHoldsForFolderQuery, this.NewDataOperation(), parameters );
					
                foreach ( AggregateDataObject rec  in records )
                    holdList.Add( new Hold( DataSourceName, rec ) );

            return holdList;
        }

        /// <summary>
        /// Same join as the folder hold query, filtered by folder and user and not ordered.
        /// </summary>
        private static IQuery _getHoldsForFolderAndUserQuery = Select.Columns( folder.Columns.All, folderhold.Columns.All ).From<folderhold>()
                                                                     .InnerJoin<folder>().On.Column( folder.Columns.FOLDERNUM ).Equals.Column( folderhold.Columns.FOLDERNUM )
                                                                     .Where.Column( folder.Columns.FOLDERNUM ).Equals.Value
                                                                     .And.Column( folderhold.Columns.USERNUM ).Equals.Value
                                                                     .EndQuery;  

		internal HoldList GetHoldsForUser( long folderId, long userId)
		{
			var holdList = new HoldList();
			object[] parameters = { folderId, userId };

            // Parameters fill FOLDERNUM then USERNUM.
            IEnumerable<AggregateDataObject> records = StaticQueryExt.ExecuteList( _getHoldsForFolderAndUserQuery, this.NewDataOperation(), parameters );
            
            foreach ( AggregateDataObject rec in records)
                holdList.Add( new Hold( DataSourceName, rec ) );

            return holdList;
        }

		internal long GetHoldsForUserCount( long folderId, long userId, long holdReasonId )
        {
            // All three conditions must match, so the count is the number of holds this user
            // placed on this folder for this reason.
            var where = new WhereClause();
            where.Add( folderhold.Columns.FOLDERNUM, folderId );
            where.Add( folderhold.Columns.USERNUM, userId );
            where.Add( folderhold.Columns.HOLDREASONNUM, holdReasonId );

            return this.NewDataOperation().SelectCount<Hold>( where );
        }

        /// <summary>
        /// Deletes only the hold row matching folder, reason and user, so other users' holds with
        /// the same reason stay.
        /// </summary>
        private static IModifierQuery< folderhold > _deleteFolderHoldQuery = Meldanix.Data.Delete< folderhold >.Where.Column( folderhold.Columns.FOLDERNUM ).Equals.Value.And.Column( folderhold.Columns.HOLDREASONNUM ).Equals.Value.And.Column( folderhold.Columns.USERNUM ).Equals.Value.EndQuery;

        internal void DeleteHold( Hold hold )
		{
			// Order must follow the placeholders: folder, then hold reason, then user.
			object[] parameters = { hold.FolderID, hold.HoldReasonID, hold.UserID };
			StaticQueryExt.Execute( _deleteFolderHoldQuery, this.NewDataOperation(), parameters );
		}
        
        /// <summary>
		/// Purges a folder from the system
		/// </summary>
		/// <param name="folder">The folder being purged.</param>
		/// <param name="purgeFlags">Indicates additional data to be purged along with the folder.</param>
		internal void PurgeFolder( Folder folder, FolderManager.PurgeFolderFlags purgeFlags )
		{
			// The purge event fires before any row is deleted, so handlers still see the folder's
			// data; if a later delete fails, the event has already been raised.
			var folderEventProps = new EventManager.FolderEventProperties { Folder = folder };
			EventManager.OnFolderEvent( _session, EventManager.FolderEventType.FolderPurged, folderEventProps );

			var dataOperation = this.NewDataOperation();
			// Every delete runs on one DataOperation under a sustained connection: keywords,
			// static contents, notes, note history, retention data, tracking data, the folder row,
			// then its trash can entry.
			using ( this.ObtainSustainedConnection() )
			{
				// first delete any keywords that this folder might of had
				FolderType.DeleteKeywordsOnFolder( folder );
                
				// next remove the static contents from the folder
				StaticQueryExt.Execute( _deleteStaticContentsForFolder, dataOperation, folder.ID );
				// remove all the notes
				StaticQueryExt.Execute( _deleteNotesForFolder, dataOperation, folder.ID );
				// remove all the notes history
				StaticQueryExt.Execute( _deleteNoteHistoryForFolder, dataOperation, folder.ID );

				// remove any RecMgt data if this is a retention managed folder
				if ( folder.IsManaged )
				{
					// if this is a managed folder, remove that info for this folder and all its sub folders
					StaticQueryExt.Execute( _deleteFolderRetentionStatus, dataOperation, folder.ID );
					// Retention status, events and doc lock rows are removed only when the folder
					// is managed.
					StaticQueryExt.Execute( _deleteFolderEvents, dataOperation, folder.ID );
					StaticQueryExt.Execute( _deleteDocLockEntries, dataOperation, folder.ID );
					// remove Transaction Log entries
					if ( FlagUtility.IsFlagSet( purgeFlags, FolderManager.PurgeFolderFlags.PurgeRMLogs ) == true )
					{
						// RIM entries and transaction log history go only when the folder is
						// managed and PurgeRMLogs is set in purgeFlags.
						var recordsDataAccess = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );
						recordsDataAccess.DeleteRIMEntriesForFolder( folder );
						var transHistDataAccess = new TransactionLogHistoryDataAccess( _session );
						transHistDataAccess.DeleteTransactionEntriesForFolder( folder );
					}
				}

				// remove any DocumentTracking if this folder is configured to hold Document Tracking information
				if ( folder.FolderType.DocumentTrackingParent == true )
				{
					// Document tracking details are removed only when the folder type is a
					// document tracking parent; the status, override and exception rows below are
					// removed for every folder.
					StaticQueryExt.Execute( _deleteFolderDocTracking, dataOperation, folder.ID );
				}
				// remove any DocumentTracking for the folder itself
				StaticQueryExt.Execute( _deleteFolderDocTrackStatus, dataOperation, folder.ID );
				// remove any DocumentTracking for the folder itself
				StaticQueryExt.Execute( _deleteFolderDocTrackOverride, dataOperation, folder.ID );
				// remove any DocumentTracking for the folder itself
				StaticQueryExt.Execute( _deleteFolderDocTracDocException, dataOperation, folder.ID );
		        
				// finally delete the folder itself
				StaticQueryExt.Execute( _deleteFolder, dataOperation, folder.ID );
				// remove the folder itself off the trashcan if it exisits
				StaticQueryExt.Execute( _deleteFolderFromTrashCan, dataOperation, folder.ID );
			} // NOTE: if an exception is thrown this auto releases the connection
		}// PurgefOLDER

		#endregion Cross Table Retrieval Methods

		#region Query Methods

		/// <summary>
		/// Turns a compiled query into paged folder results of the caller's result type, attaching
		/// the visible display columns to the DataOperation.
		/// </summary>
		internal TcustomResults GetFolderResults< TcustomResults >( CompiledOperation cop, List< QueryDisplayItem > displayItems ) where TcustomResults : FolderResults, new()
		{
			// if its an empty op just give them back an empty results
			if ( cop.IsEmpty == true )
				return new TcustomResults();

			// create a new dataOperation so that we have the unique pagepertion to work from
			DataOperation dataOp = this.NewDataOperation();
			// build up the new display folder list
			if ( displayItems != null )
			{
				// Only items with Display set are kept; a null list or one with every item hidden
				// leaves Tag unset.
				var list = new List< QueryDisplayItem >();
				foreach ( QueryDisplayItem item in displayItems )
				{
					if ( item.Display == true )
						list.Add( item );
				}
				if ( list.Count > 0 )
					dataOp.Tag = new QueryDisplayItemList( list );
			}

			// Results are created from the same DataOperation that carries the display list in
			// Tag.
			return dataOp.CreateResults< TcustomResults >( cop );
		}

		/// <summary>
		/// Same display filtering as the compiled-operation overload, but runs a static query;
		/// there is no empty-query shortcut here.
		/// </summary>
		private TcustomResults GetFolderResults< TcustomResults >( IQuery query, List< QueryDisplayItem > displayItems )
                where TcustomResults : FolderResults, new()
		{
			// create a new dataOperation so that we have the unique pagepertion to work from
			DataOperation dataOp = this.NewDataOperation();
			// build up the new display folder list
			if ( displayItems != null )
			{
				var list = new List<QueryDisplayItem>();
				foreach ( QueryDisplayItem item in displayItems )
				{
					if ( item.Display == true )
						list.Add( item );
				}
				if ( list.Count > 0 )
					dataOp.Tag = new QueryDisplayItemList( list );
			}

			// Runs the query on the DataOperation carrying the display list, producing the
			// requested results type.
			return StaticQueryExt.ExecuteResultsAs< TcustomResults >( query, dataOp );
		}

		#endregion Query Methods
        
        private static IModifierQuery< folderxitem > _removeDocumentFromFolderQuery = Meldanix.Data.Delete< folderxitem >.Where.Column( folderxitem.Columns.FOLDERNUM ).Equals.Value.And.Column( folderxitem.Columns.ITEMNUM ).Equals.Value.EndQuery;

		/// <summary>
		/// Removes the folderxitem link between one document and one folder; the document itself is
		/// not deleted.
		/// </summary>
		internal bool RemoveDocument( long docID, long folderID )
		{
			// Folder ID comes first because the placeholders are FOLDERNUM then ITEMNUM, although
			// the method takes the document ID first.
			object[] parameters = { folderID, docID };
			// Returns true when at least one link row was deleted and false when the document was
			// not in the folder.
			if ( StaticQueryExt.Execute( _removeDocumentFromFolderQuery, this.NewDataOperation(), parameters ) != 0 )
				return true;

			return false;
		}		

        #region Constants

		/// <summary>
		/// Selects only CQNUM for one folder type, which is all LoadFilterIDs reads.
		/// </summary>
		private static IQuery _getFilterIDsQuery = Select.Columns( foldertypexcq.Columns.CQNUM ).From<foldertypexcq>().Where.Column( foldertypexcq.Columns.FOLDERTYPENUM ).Equals.Value.EndQuery;

		/// <summary>
		/// Single folder by FOLDERNUM, used by GetFolderByID.
		/// </summary>
		private static IQuery _getFolderByIDQuery = Select.From<folder>().Where.Column( folder.Columns.FOLDERNUM ).Equals.Value.EndQuery;

		/// <summary>
		/// Children of a parent with a given status, sorted by folder name; placeholders are parent
		/// number then status.
		/// </summary>
		private static IQuery _getFoldersQuery = Select.From<folder>()
																	.Where.Column( folder.Columns.PARENTFOLDERNUM ).Equals.Value
																	.And.Column( folder.Columns.STATUS ).Equals.Value
																	.OrderAscendingBy.Column( folder.Columns.FOLDERNAME ).EndQuery;

		/// <summary>
		/// Distinct folders linked to one item number through folderxitem.
		/// </summary>
		private static IQuery _getStaticFoldersForDocumentQuery = Select.Distinct.From<folder>()
		    .InnerJoin<folderxitem>().On.Column( folderxitem.Columns.FOLDERNUM ).Equals.Column( folder.Columns.FOLDERNUM )
		    .Where.Column( folderxitem.Columns.ITEMNUM ).Equals.Value
		    .EndQuery;

        /// <summary>
        /// Folder rows visible to a user through group rights; placeholders are status, user number
        /// and parent folder number, and results are sorted by folder name.
        /// </summary>
        private static IQuery _getFileCabinetsQuery =
			Select.Distinct.From< folder >()
				.InnerJoin< usergfoldertype >().On.Column( usergfoldertype.Columns.FOLDERTYPENUM ).Equals.Column( folder.Columns.FOLDERTYPENUM )
				.InnerJoin< userxusergroup >().On.Column( userxusergroup.Columns.USERGROUPNUM ).Equals.Column( usergfoldertype.Columns.USERGROUPNUM )
				.InnerJoin< usergparentfolder >().On.Column( usergparentfolder.Columns.FOLDERNUM ).Equals.Column( folder.Columns.FOLDERNUM ).And.Column( usergparentfolder.Columns.USERGROUPNUM ).Equals.Column( userxusergroup.Columns.USERGROUPNUM )
				.Where.Column( folder.Columns.STATUS ).Equals.Value.And.Column( userxusergroup.Columns.USERNUM ).Equals.Value.And.Column( folder.Columns.PARENTFOLDERNUM ).Equals.Value
				.OrderAscendingBy.Column( folder.Columns.FOLDERNAME )
				.EndQuery;


        /// <summary>
        /// Folders of one type whose parent folder number is 0.
        /// </summary>
        private static IQuery _getFileCabinetForFolderTypeQuery = Select.From< folder >()
                .Where.Column( folder.Columns.FOLDERTYPENUM ).Equals.Value.And.Column( folder.Columns.PARENTFOLDERNUM ).Equals.ConstantValue( 0 )
				.EndQuery;

        /// <summary>
        /// Distinct folders of one batch; the joins require an autokeys row and a foldertype row
        /// for the folder's type.
        /// </summary>
        private static IQuery _getAutoFoldersForBatchQuery = Select.Distinct.From<folder>()
			.InnerJoin< autokeys >().On.Column( autokeys.Columns.FOLDERTYPENUM ).Equals.Column( folder.Columns.FOLDERTYPENUM )
			.InnerJoin< foldertype >().On.Column( foldertype.Columns.FOLDERTYPENUM ).Equals.Column( folder.Columns.FOLDERTYPENUM )
			.Where.Column( folder.Columns.BATCHNUM ).Equals.Value.EndQuery;

        private static IQuery _getAutoFoldersForBatchByFolderTypeNumQuery = Select.From< folder >()
                .Where.Column( folder.Columns.FOLDERTYPENUM ).In.Values.And.Column( folder.Columns.BATCHNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Item numbers of one batch, the first step of GetStaticFoldersForBatch.
        /// </summary>
        private static IQuery _getBatchItemnumsQuery = Select.Columns( itemdata.Columns.ITEMNUM ).From< itemdata >().Where.Column( itemdata.Columns.BATCHNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Folder and hold columns for one folder, newest hold first.
        /// </summary>
        private static IQuery _getHoldsForFolderQuery = Select.Columns( folder.Columns.All, folderhold.Columns.All ).From< folderhold >()
                .InnerJoin< folder >().On.Column( folder.Columns.FOLDERNUM ).Equals.Column( folderhold.Columns.FOLDERNUM )
                .Where.Column( folder.Columns.FOLDERNUM ).Equals.Value.OrderDescendingBy.Column( folderhold.Columns.HOLDTIME ).EndQuery;

        /// <summary>
        /// Auto keys filtered by PARENTFLAG and joined to foldertype, sorted by item type then
        /// folder type.
        /// </summary>
        private static IQuery _getAutoKeysQuery = Select.From< autokeys >()
                    .InnerJoin< foldertype >().On.Column( foldertype.Columns.FOLDERTYPENUM ).Equals.Column( autokeys.Columns.FOLDERTYPENUM )
					.Where.Column( autokeys.Columns.PARENTFLAG ).Equals.Value
                    .OrderAscendingBy.Column( autokeys.Columns.ITEMTYPENUM ).OrderAscendingBy.Column( autokeys.Columns.FOLDERTYPENUM ).EndQuery;


        /// <summary>
        /// Template rows for one template number, in SEQNUM order.
        /// </summary>
        private static IQuery _getDynamicFolderTemplatesQuery = Select.From< dynfoldtmpl >().Where.Column( dynfoldtmpl.Columns.TEMPLATENUM ).Equals.Value.OrderAscendingBy.Column( dynfoldtmpl.Columns.SEQNUM ).EndQuery;

        /// <summary>
        /// Keyword rows for one template, item type and sequence number.
        /// </summary>
        private static IQuery _getDynamicFolderTemplateKeywordsQuery = Select.From< dynfoldtmplxkey >()
					.Where.Column( dynfoldtmplxkey.Columns.TEMPLATENUM ).Equals.Value
					.And.Column( dynfoldtmplxkey.Columns.ITEMTYPENUM ).Equals.Value
					.And.Column( dynfoldtmplxkey.Columns.SEQNUM ).Equals.Value.EndQuery;
        
        /// <summary>
        /// Deletes all static document links of a folder; used by PurgeFolder, as are the
        /// single-placeholder delete queries below.
        /// </summary>
        private static IModifierQuery< folderxitem > _deleteStaticContentsForFolder = Meldanix.Data.Delete<folderxitem>.Where.Column( folderxitem.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< foldernote > _deleteNotesForFolder = Meldanix.Data.Delete<foldernote>.Where.Column( foldernote.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< foldernotehist > _deleteNoteHistoryForFolder = Meldanix.Data.Delete< foldernotehist >.Where.Column( foldernotehist.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< folder > _deleteFolder = Meldanix.Data.Delete< folder >.Where.Column( folder.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< foldertrashcan > _deleteFolderFromTrashCan = Meldanix.Data.Delete< foldertrashcan >.Where.Column( foldertrashcan.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< rimretstatus > _deleteFolderRetentionStatus = Meldanix.Data.Delete< rimretstatus >.Where.Column( folderxitem.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        /// <summary>
        /// Folder events of one folder; PurgeFolder runs it only for managed folders.
        /// </summary>
        private static IModifierQuery< folderevent > _deleteFolderEvents = Meldanix.Data.Delete< folderevent >.Where.Column( folderevent.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< doclock > _deleteDocLockEntries = Meldanix.Data.Delete< doclock >.Where.Column( doclock.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< doctrackdetails > _deleteFolderDocTracking = Meldanix.Data.Delete< doctrackdetails >.Where.Column( doctrackdetails.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< doctrackstatus > _deleteFolderDocTrackStatus = Meldanix.Data.Delete< doctrackstatus >.Where.Column( doctrackstatus.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< doctrackoverride > _deleteFolderDocTrackOverride = Meldanix.Data.Delete< doctrackoverride >.Where.Column( doctrackoverride.Columns.FOLDERNUM ).Equals.Value.EndQuery;
        private static IModifierQuery< doctracdocexception > _deleteFolderDocTracDocException = Meldanix.Data.Delete< doctracdocexception >.Where.Column( doctracdocexception.Columns.FOLDERNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Counts ITEMNUM values in folderxitem for one folder; DoesFolderContainStaticDocuments
        /// reads this count.
        /// </summary>
        private static IQuery _getStaticDocumentsForFolderQuery = Select.Columns( FunctionExtensions.SQLCountOf( folderxitem.Columns.ITEMNUM ) ).From< folderxitem >().Where.Column( folderxitem.Columns.FOLDERNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Children of one parent created by one batch; placeholders are parent number then batch
        /// number.
        /// </summary>
        private static IQuery _getChildFoldersOfFolderCreatedByBatch = Select.From< folder >().Where.Column( folder.Columns.PARENTFOLDERNUM ).Equals.Value.And.Column( folder.Columns.BATCHNUM ).Equals.Value.EndQuery;

		/// <summary>
		/// Template links granted to any group the user belongs to, reached through userxusergroup
		/// and useraccount.
		/// </summary>
		private static IQuery _getUserGFolderTemplatesQuery = Select.From< usergxfoldertemplate >()
				.InnerJoin< userxusergroup >().On.Column( userxusergroup.Columns.USERGROUPNUM ).Equals.Column( usergxfoldertemplate.Columns.USERGROUPNUM )
				.InnerJoin< useraccount >().On.Column( useraccount.Columns.USERNUM ).Equals.Column( userxusergroup.Columns.USERNUM )
				.Where.Column( useraccount.Columns.USERNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Template links for one folder type; returns all rows for that type.
        /// </summary>
        private static IQuery _getFolderTemplatesForFolderTypeQuery = Select.From< foldertypextmpl >().Where.Column( foldertypextmpl.Columns.FOLDERTYPENUM ).Equals.Value.EndQuery;

		private enum LockConstant : long
		{
			Reindex = 128L,
		}
		#endregion Constants
	}
}
