using System;
using Meldanix.Data.Legacy;
using Meldanix.Authentication;
using FenteLor;
using Meldanix.Data;
using Meldanix.Common.Core.Utility;

namespace Meldanix.Applications.Sharepoint.Services
{
	public class DataAccess : DataAccessBase
	{
		#region Fields
		object syncLock;
		#endregion
		#region ctors
		public DataAccess( string datasource ) : base( datasource ) { syncLock = new object(); }
		#endregion
		#region insert

		/// <summary>
		/// Store a new configuration in the table for 
		/// the specified website and content type id.
		/// </summary>
		/// <param name="config"></param>
		public void InsertConfig( SpsConfig config )
		{
			// The key is drawn before the row is written, and the content-type hash row is found
			// or created first so the config's CtHashID always points at an existing hash row.
			config.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSCTCONFIG );
			config.CtHashID = InsertCtHash( config.ContentTypeID );
			Insert<SpsConfig>( config );
		}

		/// <summary>
		/// Insert a new schedule.
		/// This does not update any messagequeue item to fire
		/// at the correct time.  The sharepointsettings
		/// or webservice must do that.
		/// </summary>
		/// <param name="schedule"></param>
		public void InsertSchedule( SpsSchedule schedule )
		{
			Insert<SpsSchedule>( schedule );
		}

		/// <summary>
		/// Store a new sharepoint document info object in the db
		/// </summary>
		public void InsertDocument( SpsDocumentData document )
		{
			document.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSDOCUMENT );
			Insert<SpsDocumentData>( document );
		}

		/// <summary>
		/// Store a column mapping.
		/// </summary>
		/// <param name="map"></param>
		public void InsertMapping( SpsMapping map )
		{
			// A caller-supplied nonzero ID is kept as is, and a new key is drawn only when ID is
			// 0.
			if( map.ID == 0 ) { map.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSMAPPINGS ); }
			Insert<SpsMapping>( map );
		}
		/// <summary>
		/// Add a new blaqprocess action
		/// </summary>
		/// <param name="action"></param>
		public void InsertBlaqAction( SpsBlaqAction action )
		{
			action.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSBLAQACTION );
			// The action is tied to the content type through its hash row, which is created on
			// first use, so later lookups by content type id can find this action.
			action.CtHashID = this.InsertCtHash( action.ContentTypeID );
			Insert<SpsBlaqAction>( action );
		}
		/// <summary>
		/// Insert a column search object 
		/// </summary>
		/// <param name="col"></param>
		public void InsertBlaqCol( SpsColumnSearch col )
		{
			col.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSCOLUMNSEARCH );
			Insert<SpsColumnSearch>( col );
		}

		/// <summary>
		/// Insert a blaqprocess rule
		/// </summary>
		/// <param name="rule"></param>
		public void InsertBlaqRule( SpsBlaqRule rule )
		{
			rule.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSBLAQRULE );
			Insert<SpsBlaqRule>( rule );
		}

		/// <summary>
		/// Save the given list of rules
		/// </summary>
		/// <param name="rules"></param>
		public void InsertRules( SpsRuleList rules )
		{
			this.NewDataOperation().Insert<SpsRule>( rules );
		}

		/// <summary>
		/// Store a new webserver in the table 
		/// if it doesn't already exist. Return
		/// the webid.
		/// </summary>
		/// <returns></returns>
		public long InsertWeb( string url )
		{
			// If a row for this url already exists, its ID is returned and nothing is written.
			SpsWeb web = GetWeb( url );
			if( web == null )
			{
				web = new SpsWeb();
				web.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSWEB );
				web.Url = url;
				web.UrlHash = hash( url );
				Insert<SpsWeb>( web );
			}
			return web.ID;
		}

		/// <summary>
		/// Store a new webserver in the table 
		/// if it doesn't already exist. Return
		/// the webid.
		/// </summary>
		/// <returns></returns>
		public long InsertWeb( string url, bool managedSite )
		{
			// If a row for this url already exists, its ID is returned unchanged, so managedSite
			// has no effect on a site that is already stored.
			SpsWeb web = GetWeb( url );
			if( web == null )
			{
				web = new SpsWeb();
				web.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSWEB );
				web.Url = url;
				web.UrlHash = hash( url );
				// Flags value 1 marks a managed site, and GetManagedSites selects on exactly this
				// value.
				if( managedSite )
					web.Flags = 1;
				Insert<SpsWeb>( web );
			}
			return web.ID;
		}

		/// <summary>
		/// Store a new content type in the table 
		/// if it doesn't already exist. Return
		/// the id of the table entry that matches
		/// the given content type id.
		/// </summary>
		/// <param name="contentTypeID"></param>
		/// <returns></returns>
		private long InsertCtHash( string contentTypeID )
		{
			// This find-or-create keeps one hash row per distinct content type id, so configs and
			// actions for the same type share a CtHashID.
			SpsCtHash cth = GetSpsCtHash( contentTypeID );
			if( cth == null )
			{
				cth = new SpsCtHash();
				cth.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSCTHASH );
				cth.ContentTypeID = contentTypeID;
				// Stored as the Base64 SHA-512 of the id; lookups search this column and then
				// compare the full id.
				cth.Hash = hash( contentTypeID );
				Insert<SpsCtHash>( cth );
			}
			return cth.ID;
		}

		/// <summary>
		/// Inserts when the action has no folder search yet and otherwise updates the existing row.
		/// In the update path only Flags, FolderNameMatchKeywordID and FolderUrl are copied, and
		/// the passed object gets no ID.
		/// </summary>
		public void UpdateFolderInfo( SpsFolderInfo folderInfo, long actionid )
		{
			SpsFolderInfo info = GetFolderInfo( actionid );
			if( info == null )
			{
				// A new key is drawn and the action id is set here, so any ID or ActionID already
				// on the passed object is overwritten.
				folderInfo.ID = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.SPSFOLDERSEARCH );
				folderInfo.ActionID = actionid;
				Insert( folderInfo );
			}
			else
			{
				info.Flags = folderInfo.Flags;
				info.FolderNameMatchKeywordID = folderInfo.FolderNameMatchKeywordID;
				info.FolderUrl = folderInfo.FolderUrl;
				Update( info );
			}
		}
		#endregion

		#region update

		/// <summary>
		/// Rows are matched by config ID only.
		/// </summary>
		public void UpdateConfig( SpsConfig config )
		{
			WhereClause cfgWhere = new WhereClause();
			cfgWhere.Add( spsctconfig.Columns.SPSCTCONFIGNUM, config.ID );
			NewDataOperation().Update<SpsConfig>( config, cfgWhere );
		}

		/// <summary>
		/// Update the sharepoint revision
		/// for the document associated with 'itemnum.'
		/// If a row for the 'itemnum' doesn't already
		/// exist, then return without doing any work
		/// </summary>
		/// <param name="itemnum"></param>
		/// <param name="versionNbr"></param>
		public void UpdateDocumentVersion( long itemnum, long versionNbr )
		{
			WhereClause idClause = new WhereClause();
			idClause.Add( spsdocument.Columns.ITEMNUM, itemnum );
			DataOperation dataOp = NewDataOperation();
			// A missing row is not an error; the call just returns without writing.
			SpsDocumentData doc = dataOp.Select<SpsDocumentData>( idClause );
			if( doc != null )
			{
				doc.SharepointRevision = versionNbr;
				dataOp.Update<SpsDocumentData>( doc );
			}
		}

		/// <summary>
		/// Update the last scheduled run date for 
		/// the schedule with the matching sitegiud
		/// and content type Id 
		/// </summary>
		/// <param name="siteid"></param>
		/// <param name="contenttypeid"></param>
		/// <param name="lastRunDate"></param>
		public void UpdateLastScheduledRunDate( string siteid,
			string contenttypeid,

			DateTime lastRunDate )
		{
			// The config is found by site guid plus content type hash, so an unknown content type
			// id means no config can match. That case is logged; a known type with no config for
			// the site is skipped silently.
			SpsCtHash cth = GetSpsCtHash( contenttypeid );
			if( cth != null )
			{
				WhereClause where = new WhereClause();
				where.Add( spsctconfig.Columns.SPSSITEGUID, siteid, Connector.And );
				where.Add( spsctconfig.Columns.SPSCTHASHNUM, cth.ID, Connector.And );
				DataOperation dataOp = NewDataOperation();
				SpsConfig cfg = dataOp.Select<SpsConfig>( where );
				if( cfg != null )
				{
					WhereClause schedWhere = new WhereClause();
					schedWhere.Add( spsschedule.Columns.SPSCONFIGNUM, cfg.ID );
					// A fresh schedule object is used, and only the LASTRUNDATE column is named in
					// the update, so the schedule's other columns are left as they are.
					SpsSchedule sched = new SpsSchedule();
					sched.LastRunDate = lastRunDate;
					dataOp.Update<SpsSchedule>( sched, schedWhere, spsschedule.Columns.LASTRUNDATE );
				}
			}
			else
			{
				Meldanix.Logging.ErrorViewerWriter.Write( 0, "Content Type ID: " + contenttypeid + " was not found (Datasource: " + DataSourceName + ")",Microsoft.Extensions.Logging.LogLevel.Error );
			}
		}

		/// <summary>
		/// Perform an update to the given blaq action
		/// </summary>
		/// <param name="action"></param>
		public void UpdateBlaqAction( SpsBlaqAction action )
		{
			// The row is matched on site guid, content type hash and process number rather than on
			// action ID, so these three fields must still hold their stored values when this is
			// called.
			WhereClause where = new WhereClause();
			where.Add( spsblaqaction.Columns.SPSSITEGUID, action.SiteGuid );
			where.Add( spsblaqaction.Columns.SPSCTHASHNUM, action.CtHashID );
			where.Add( spsblaqaction.Columns.BLAQPROCESSNUM, action.BlaqProcessID );
			NewDataOperation().Update<SpsBlaqAction>( action, where );
		}

		#endregion

		#region delete
		/// <summary>
		/// Delete the configuration with the
		/// specified value for the config 'key'
		/// </summary>
		/// <param name="config"></param>
		public void DeleteConfig( SpsConfig config )
		{
			WhereClause where = new WhereClause();
			where.Add( spsctconfig.Columns.SPSCTCONFIGNUM, config.ID );
			delete<SpsConfig>( where );
		}

		/// <summary>
		/// This removes only the child rows of the config. The config row itself is removed
		/// separately by DeleteConfig.
		/// </summary>
		public void DeleteRulesMappingsSchedule( long cfgId )
		{
			DeleteMappings( cfgId );
			DeleteRules( cfgId );
			DeleteSchedule( cfgId );
		}

		/// <summary>
		/// Delete the mappings for the 
		/// specified configuration id.
		/// </summary>
		/// <param name="cfgId"></param>
		public void DeleteMappings( long cfgId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsmappings.Columns.SPSCONFIGNUM, cfgId );
			delete<SpsMapping>( where );
		}

		/// <summary>
		/// Delete mappings specified by an SpsMappingList
		/// </summary>
		/// <param name="list"></param>
		public void DeleteMappings( SpsMappingList list )
		{
			// One delete is issued per mapping, matched by mapping ID. An empty list issues no
			// deletes.
			foreach( SpsMapping map in list )
			{
				WhereClause where = new WhereClause();
				where.Add( spsmappings.Columns.SPSMAPPINGNUM, map.ID );
				delete<SpsMapping>( where );
			}
		}

		/// <summary>
		/// Delete the rules for the specified
		/// config id
		/// </summary>
		/// <param name="cfgId"></param>
		public void DeleteRules( long cfgId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsrules.Columns.SPSCONFIGNUM, cfgId );
			delete<SpsRule>( where );
		}

		public void DeleteSchedule( long cfgId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsschedule.Columns.SPSCONFIGNUM, cfgId );
			delete<SpsSchedule>( where );
		}

		/// <summary>
		/// Delete a document entry matching the itemNum
		/// </summary>
		/// <param name="itemId"></param>
		public void DeletePreviousSpsDocument( long itemId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsdocument.Columns.ITEMNUM, itemId );
			delete<SpsDocumentData>( where );
		}

		/// <summary>
		/// Delete the column searches 
		/// for a given blaq action
		/// </summary>
		/// <param name="actionID"></param>
		public void DeleteBlaqCols( long actionID )
		{
			WhereClause where = new WhereClause();
			where.Add( spscolumnsearch.Columns.SPSBLAQACTIONNUM, actionID );
			delete<SpsColumnSearch>( where );
		}

		/// <summary>
		/// Delete the folder searches
		/// for a given blaq action
		/// </summary>
		/// <param name="actionID"></param>
		public void DeleteBlaqFolders( long actionID )
		{
			WhereClause where = new WhereClause();
			where.Add( spsfoldersearch.Columns.SPSBLAQACTIONNUM, actionID );
			delete<SpsFolderInfo>( where );
		}

		/// <summary>
		/// Delete the blaq rules assigned 
		/// to the action matching the given id
		/// </summary>
		/// <param name="actionID"></param>
		public void DeleteBlaqRules( long actionID )
		{
			WhereClause where = new WhereClause();
			where.Add( spsblaqrule.Columns.SPSBLAQACTIONNUM, actionID );
			delete<SpsBlaqRule>( where );
		}

		/// <summary>
		/// Delete a blaqprocess action
		/// </summary>
		/// <param name="action"></param>
		public void DeleteBlaqAction( SpsBlaqAction action )
		{
			WhereClause where = new WhereClause();
			where.Add( spsblaqaction.Columns.SPSBLAQACTIONNUM, action.ID );
			delete<SpsBlaqAction>( where );
		}

		/// <summary>
		/// Delete a blaqprocess action by id
		/// </summary>
		/// <param name="blaqActionId"></param>
		public void DeleteBlaqAction( long blaqActionId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsblaqaction.Columns.SPSBLAQACTIONNUM, blaqActionId );
			delete<SpsBlaqAction>( where );
		}

		#endregion

		#region get 
		/// <summary>
		/// Return the ID of the configuration for the contenttypeid if 
		/// it has already been configured
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		public long LibraryHasBeenConfigured( SpsConfig config )
		{
			// Returns 0 when the content type id has never been hashed or the site has no config
			// for it, so callers treat 0 as "not configured".
			SpsCtHash cth = GetSpsCtHash( config.ContentTypeID );
			if( cth != null )
			{
				WhereClause where = new WhereClause();
				where.Add( spsctconfig.Columns.SPSSITEGUID, config.SiteGuid );
				where.Add( spsctconfig.Columns.SPSCTHASHNUM, cth.ID );
				SpsConfig cfg = NewDataOperation().Select<SpsConfig>( where );
				if( cfg != null )
				{
					return cfg.ID;
				}
			}
			return 0;
		}

		/// <summary>
		/// Assumes at most one folder search per action; UpdateFolderInfo keeps it that way by
		/// updating instead of inserting when a row exists.
		/// </summary>
		private SpsFolderInfo GetFolderInfo( long blaqActionNum )
		{
			WhereClause where = new WhereClause();
			where.Add( spsfoldersearch.Columns.SPSBLAQACTIONNUM, blaqActionNum );
			return NewDataOperation().Select<SpsFolderInfo>( where );
		}

		public SpsFolderInfo GetBlaqFolderInfo( long blaqActionID )
		{
			return GetFolderInfo( blaqActionID );
		}

		/// <summary>
		/// Fetch rules for a configuration
		/// </summary>
		/// <param name="cfgId"></param>
		/// <returns></returns>
		public SpsRuleList GetRules( long cfgId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsrules.Columns.SPSCONFIGNUM, cfgId );
			return NewDataOperation().SelectList<SpsRuleList>( where );
		}

		/// <summary>
		/// Fetch any previous document information for the
		/// given list item id
		/// </summary>
		/// <param name="listitemid"></param>
		/// <returns></returns>
		public SpsDocumentData GetSpsDocumentData( Guid listitemid )
		{
			// The guid is compared as its string form. If several rows share the list item id, the
			// one with the lowest ITEMNUM is returned; with no rows the result is null.
			WhereClause where = new WhereClause();
			where.Add( spsdocument.Columns.LISTITEMUNIQUEID, listitemid.ToString() );
			OrderClause order = new OrderClause();
			order.Add( spsdocument.Columns.ITEMNUM, Meldanix.Data.Legacy.OrderType.Ascending );
			SpsDocumentDataList docList = NewDataOperation().SelectList<SpsDocumentDataList>( where, order );
			if( docList != null && docList.Count > 0 ) { return docList[0]; }
			return null;
		}

		/// <summary>
		/// Get a schedule for the 
		/// for the specified configuration id
		/// </summary>
		/// <param name="cfgId"></param>
		/// <returns></returns>
		public SpsSchedule GetSchedule( long cfgId )
		{
			WhereClause where = new WhereClause();
			where.Add( spsschedule.Columns.SPSCONFIGNUM, cfgId );
			return NewDataOperation().Select<SpsSchedule>( where );
		}

		/// <summary>
		/// Return the column configurations for the specified site id.
		/// </summary>
		/// <returns></returns>
		public SpsMappingList GetMappings( SpsContentTypeId contenttype, SpsConfig config )
		{
			// Includes mappings set on ancestor content types.
			return GetMappings( contenttype, config, true );
		}

		/// <summary>
		/// Return the column configurations for the specified site id.
		/// </summary>
		/// <returns></returns>
		public SpsMappingList GetMappings( SpsContentTypeId contenttype, SpsConfig config, bool includeInherited )
		{
			// We need to grab the ctt hashes with the specific content type first
			SpsCtHash cth = GetSpsCtHash( contenttype.ID );
			// If the exact content type id has no hash row, this returns null even when an
			// ancestor is configured, because the ancestor walk is never reached.
			if( cth == null ) { return null; }
			JoinTable mappingTable = new JoinTable( typeof( SpsMapping ) );
			JoinTable configTable = new JoinTable( typeof( SpsConfig ) );
			JoinTable keytypeTable = new JoinTable( typeof( keytypetable ) );
			JoinTable cthTable = new JoinTable( typeof( SpsCtHash ) );
			// The mapping table is joined to its config so the site guid and content type hash on
			// the config can filter the mappings.
			Join mjoin = new Join( mappingTable, configTable );
			// We need to join ON the mapping config and conTYPEhash
			mjoin.Condition.Add(
				mappingTable[spsmappings.Columns.SPSCONFIGNUM],
				configTable[spsctconfig.Columns.SPSCTCONFIGNUM] );
			mjoin.AddSelectColumns( mappingTable.Columns );
			// WHERE clause
			JoinWhereClause configWHERE = new JoinWhereClause();
			// Find out site's content types
			configWHERE.Add( configTable[spsctconfig.Columns.SPSSITEGUID], config.SiteGuid );
			// The ctt either matches what is in the database exactly or partially *
			// The way content type id inheritance works in Sharepoint, any
			// item that has a ctt inherited from a type for which we have a 
			// mapping set we want to catch as well.
			JoinWhereClause cttWhere = new JoinWhereClause();
			// Hash gives us a quick exact match...
			cttWhere.Add( configTable[spsctconfig.Columns.SPSCTHASHNUM], cth.ID, Connector.Or );
			// Walks up the Parent chain and adds each ancestor that has a hash row as another OR
			// match. For example, a child of 0x0101 also picks up mappings configured for 0x0101.
			// Ancestors without a hash row are skipped.
			if( includeInherited )
			{
				SpsContentTypeId ctid = contenttype.Parent;
				while( ctid != null )
				{
					cth = GetSpsCtHash( ctid.ID );
					if( cth != null ) { cttWhere.Add( configTable[spsctconfig.Columns.SPSCTHASHNUM], cth.ID, Connector.Or ); }
					ctid = ctid.Parent;
				}
			}
			// The OR'd hash conditions are added as one nested group, so they are ANDed with the
			// site guid instead of widening it.
			configWHERE.Add( cttWhere );
			// The key type join fills KEYTYPE on each mapping, and the hash join fills the content
			// type id the mapping was actually configured for, which can be an ancestor's.
			Join keyJoin = new Join( mjoin, keytypeTable );
			keyJoin.Condition.Add(
				mappingTable[spsmappings.Columns.KEYTYPENUM],
				keytypeTable[keytypetable.Columns.KEYTYPENUM] );
			keyJoin.AddSelectColumn( keytypeTable[keytypetable.Columns.KEYTYPE] );
			Join cthJoin = new Join( keyJoin, cthTable );
			cthJoin.Condition.Add(
				configTable[spsctconfig.Columns.SPSCTHASHNUM],
				cthTable[spscthash.Columns.SPSCTHASHNUM] );
			cthJoin.AddSelectColumn( cthTable[spscthash.Columns.SPSCONTENTTYPEID] );
			return NewDataOperation().SelectList<SpsMappingList>( cthJoin, configWHERE );
		}

		/// <summary>
		/// Get a single mapping 
		/// </summary>
		/// <param name="mapID"></param>
		/// <returns></returns>
		internal SpsMapping GetMapping( long mapID )
		{
			// The join fills KEYTYPE alongside the mapping columns.
			JoinTable mappingTable = new JoinTable( typeof( SpsMapping ) );
			JoinTable keyTable = new JoinTable( typeof( keytypetable ) );
			Join join = new Join( mappingTable, keyTable );
			join.Condition.Add(
				mappingTable[spsmappings.Columns.KEYTYPENUM],
				keyTable[keytypetable.Columns.KEYTYPENUM] );
			join.AddSelectColumns( mappingTable.Columns );
			join.AddSelectColumn( keyTable[keytypetable.Columns.KEYTYPE] );
			DataOperation dataOp = NewDataOperation();
			JoinWhereClause where = new JoinWhereClause();
			where.Add( mappingTable[spsmappings.Columns.SPSMAPPINGNUM], mapID );
			return dataOp.Select<SpsMapping>( join, where );
		}

		/// <summary>
		/// Return all of the content types that have been
		/// configured in the spsconfig library for
		/// the specified site.
		/// </summary>
		/// <param name="sitedId"></param>
		/// <returns></returns>
		public SpsConfigList GetConfigured( string sitedId )
		{
			DataOperation dataOp = this.NewDataOperation();
			JoinTable configTable = new JoinTable( typeof( spsctconfig ) );
			JoinTable cthTable = new JoinTable( typeof( spscthash ) );
			Join join = new Join( configTable, cthTable );
			join.Condition.Add(
				configTable[spsctconfig.Columns.SPSCTHASHNUM],
				cthTable[spscthash.Columns.SPSCTHASHNUM] );
			// The hash table is joined only to fill each config's content type id.
			join.AddSelectColumns( configTable.Columns );
			join.AddSelectColumn( cthTable[spscthash.Columns.SPSCONTENTTYPEID] );
			JoinWhereClause where = new JoinWhereClause();
			where.Add( configTable[spsctconfig.Columns.SPSSITEGUID], sitedId );
			return dataOp.SelectList<SpsConfigList>( join, where );
		}

		public SpsCtHashList GetContentTypes( string siteId, long itemTypeId )
		{
			DataOperation dataOp = NewDataOperation();
			JoinTable configTable = new JoinTable( typeof( spsctconfig ) );
			JoinTable cthTable = new JoinTable( typeof( spscthash ) );
			Join join = new Join( configTable, cthTable );
			join.Condition.Add(
				configTable[spsctconfig.Columns.SPSCTHASHNUM],
				cthTable[spscthash.Columns.SPSCTHASHNUM] );
			// Only ITEMTYPENUM comes from the config side; the rows returned are hash rows for the
			// content types configured for this item type on the site.
			join.AddSelectColumn( configTable[spsctconfig.Columns.ITEMTYPENUM] );
			join.AddSelectColumns( cthTable.Columns );
			JoinWhereClause where = new JoinWhereClause();
			where.Add( configTable[spsctconfig.Columns.SPSSITEGUID], siteId );
			where.Add( configTable[spsctconfig.Columns.ITEMTYPENUM], itemTypeId );
			return dataOp.SelectList<SpsCtHashList>( join, where );

		}

		public SpsConfig GetConfiguration( string sitedId, string contenttypeid )
		{
			SpsCtHash cth = GetSpsCtHash( contenttypeid );
			if( cth == null ) { return null; }
			WhereClause where = new WhereClause();
			where.Add( spsctconfig.Columns.SPSCTHASHNUM, cth.ID );
			where.Add( spsctconfig.Columns.SPSSITEGUID, sitedId );
			SpsConfig cfg = NewDataOperation().Select<SpsConfig>( where );
			// The content type id is not a config column, so it is copied from the hash row here.
			if( cfg != null ) { cfg.ContentTypeID = cth.ContentTypeID; }
			return cfg;
		}

		/// <summary>
		/// This method identifies content types that are no longer
		/// being used in schedules or configurations because they
		/// are the children of a configured content type.  For
		/// instance, if this user has configured 0x0101 (Document) 
		/// and 0x010100112233445566778899 (Document.ChildNumberFromGuid)
		/// has no other configuration or schedule and a mapped document
		/// stores the 'child' content type id, then the parent content
		/// type configuration could be used.
		/// </summary>
		/// <param name="sitedId"></param>
		/// <param name="contenttypeid"></param>
		/// <returns></returns>
		public bool GetDeleteConfiguration( string sitedId, string contenttypeid )
		{
			// The content type id followed by "*" is used with Like to find ids that begin with
			// this one. The NotLike on the exact id leaves out the type itself, so only
			// descendants are counted.
			string childlike = contenttypeid + "*";
			DataOperation dataOp = NewDataOperation();
			JoinTable configTable = new JoinTable( typeof( spsctconfig ) );
			JoinTable cthTable = new JoinTable( typeof( spscthash ) );
			Join join = new Join( configTable, cthTable );
			join.Condition.Add(
				configTable[spsctconfig.Columns.SPSCTHASHNUM],
				cthTable[spscthash.Columns.SPSCTHASHNUM] );
			join.AddSelectColumns( configTable.Columns );
			join.AddSelectColumn( cthTable[spscthash.Columns.SPSCONTENTTYPEID] );
			JoinWhereClause where = new JoinWhereClause();
			where.Add( configTable[spsctconfig.Columns.SPSSITEGUID], sitedId );
			where.Add( configTable[spsctconfig.Columns.ITEMTYPENUM], 0 );
			where.Add( cthTable[spscthash.Columns.SPSCONTENTTYPEID], childlike, Operator.Like );
			where.Add( cthTable[spscthash.Columns.SPSCONTENTTYPEID], contenttypeid, Operator.NotLike );
			// Returns true when the site has no such descendant configuration.
			return dataOp.SelectCount( join, where ) == 0;
		}

		/// <summary>
		/// Get all configured content types
		/// </summary>
		/// <returns></returns>
		public SpsConfigList GetAllConfigurations()
		{
			return this.selectList<SpsConfigList>();
		}

		/// <summary>
		/// Find any configurations that have a configured schedule
		/// </summary>
		/// <returns></returns>
		public SpsConfigList GetScheduledConfigurations( string[] siteGuids )
		{
			JoinTable config = new JoinTable( typeof( SpsConfig ) );
			JoinTable schedule = new JoinTable( typeof( SpsSchedule ) );
			JoinTable cthTable = new JoinTable( typeof( SpsCtHash ) );
			// Joining config to schedule returns only configs that have a schedule row, along with
			// the schedule's timing columns.
			Join joinoP = new Join( config, schedule );
			joinoP.AddSelectColumns( config.Columns );
			joinoP.AddSelectColumn( schedule[spsschedule.Columns.DAYS] );
			joinoP.AddSelectColumn( schedule[spsschedule.Columns.MONTHS] );
			joinoP.AddSelectColumn( schedule[spsschedule.Columns.YEARS] );
			joinoP.AddSelectColumn( schedule[spsschedule.Columns.LASTRUNDATE] );
			// Aliased because the config columns already include a flags column.
			joinoP.AddSelectColumn( schedule[spsschedule.Columns.FLAGS], "scheduleflags" );
			joinoP.Condition.Add(
				config[spsctconfig.Columns.SPSCTCONFIGNUM],
				schedule[spsschedule.Columns.SPSCONFIGNUM] );
			Join cthJoin = new Join( joinoP, cthTable );
			cthJoin.Condition.Add(
				cthTable[spscthash.Columns.SPSCTHASHNUM],
				config[spsctconfig.Columns.SPSCTHASHNUM] );
			cthJoin.AddSelectColumn( cthTable[spscthash.Columns.SPSCONTENTTYPEID] );
			JoinWhereClause where = new JoinWhereClause();
			// With a null array no site filter is added. Each guid is added as an OR alternative.
			if( siteGuids != null )
			{
				foreach( string guid in siteGuids )
				{
					where.Add( config[spsctconfig.Columns.SPSSITEGUID], guid, Connector.Or );
				}
			}
			return NewDataOperation().SelectList<SpsConfigList>( cthJoin, where );
		}

		public itemdata GetDocumentByID( long id )
		{
			WhereClause where = new WhereClause();
			where.Add( itemdata.Columns.ITEMNUM, id );
			return NewDataOperation().Select<itemdata>( where );
		}

		internal SpsBlaqAction GetBlaqAction( SpsBlaqAction action )
		{
			return GetBlaqAction( action.SiteGuid, action.ContentTypeID, action.BlaqProcessID );
		}
		internal SpsBlaqAction GetBlaqAction( string siteID, string contentTypeID, long processID )
		{
			// Returns null when the content type id has no hash row. Otherwise the action's
			// ContentTypeID is filled from the hash row, since it is not stored on the action.
			SpsCtHash cth = GetSpsCtHash( contentTypeID );
			if( cth == null ) { return null; }
			WhereClause where = new WhereClause();
			where.Add( spsblaqaction.Columns.SPSSITEGUID, siteID );
			where.Add( spsblaqaction.Columns.SPSCTHASHNUM, cth.ID );
			where.Add( spsblaqaction.Columns.BLAQPROCESSNUM, processID );
			SpsBlaqAction act = NewDataOperation().Select<SpsBlaqAction>( where );
			if( act != null ) { act.ContentTypeID = cth.ContentTypeID; }
			return act;
		}


		private SpsCtHash GetSpsCtHash( string contentTypeID )
		{
			// A hash match alone is not trusted. The stored id is compared exactly,
			// case-sensitive, so rows whose hash matches but whose id differs are rejected.
			SpsCtHashList hashList = selectHash<SpsCtHashList>( contentTypeID,
				spscthash.Columns.SPSCTHASHVALUE );
			if( hashList != null && hashList.Count > 0 )
			{
				foreach( SpsCtHash cth in hashList )
				{
					if( cth.ContentTypeID == contentTypeID ) { return cth; }
				}
			}
			return null;
		}

		/// <summary>
		/// Return a listing of all Blaq actions registered for the
		/// website and content type. 
		/// </summary>
		/// <param name="siteID"></param>
		/// <param name="contentType"></param>
		/// <returns></returns>
		public SpsBlaqActionList GetBlaqActionList( string siteID, SpsContentTypeId contentType )
		{
			JoinTable action = new JoinTable( typeof( SpsBlaqAction ) );
			JoinTable hash = new JoinTable( typeof( SpsCtHash ) );
			JoinTable proc = new JoinTable( typeof( blaqprocess ) );

			Join actionHashJoin = new Join( action, hash );
			// Joins the process table so each action carries its process name, and the hash table
			// so it carries its content type id.
			Join actionProcJoin = new Join( actionHashJoin, proc );
			actionHashJoin.Condition.Add(
					action[spsblaqaction.Columns.SPSCTHASHNUM], hash[spscthash.Columns.SPSCTHASHNUM] );
			actionProcJoin.Condition.Add(
				action[spsblaqaction.Columns.BLAQPROCESSNUM],
				proc[blaqprocess.Columns.BLAQPROCESSNUM] );
			actionHashJoin.AddSelectColumns( action.Columns );
			actionHashJoin.AddSelectColumn( hash[spscthash.Columns.SPSCONTENTTYPEID] );
			actionProcJoin.AddSelectColumn( proc[blaqprocess.Columns.BLAQPROCESSNAME] );

			JoinWhereClause where = new JoinWhereClause();
			// When either argument is null no filter is applied and every action is returned. An
			// unknown content type returns an empty list rather than null.
			if( siteID != null && contentType != null )
			{
				SpsCtHash cth = GetSpsCtHash( contentType.ID );
				if( cth == null ) { return new SpsBlaqActionList(); }
				where.Add( action[spsblaqaction.Columns.SPSSITEGUID], siteID );
				where.Add( hash[spsblaqaction.Columns.SPSCTHASHNUM], cth.ID );
			}
			return NewDataOperation().SelectList<SpsBlaqActionList>( actionProcJoin, where );
		}

		public SpsBlaqActionList GetBlaqActionsByMapping( long mapID )
		{
			JoinTable map = new JoinTable( typeof( spsmappings ) );
			JoinTable col = new JoinTable( typeof( spscolumnsearch ) );
			JoinTable act = new JoinTable( typeof( spsblaqaction ) );
			JoinTable cth = new JoinTable( typeof( spscthash ) );

			// Follows mapping to column search to action, so an action appears once for each
			// column search that links it to this mapping.
			Join mapcolJoin = new Join( map, col );
			Join colactJoin = new Join( mapcolJoin, act );
			Join actCthJoin = new Join( colactJoin, cth );

			mapcolJoin.Condition.Add( map[spsmappings.Columns.SPSMAPPINGNUM],
				col[spscolumnsearch.Columns.SPSMAPPINGNUM] );
			colactJoin.Condition.Add( col[spscolumnsearch.Columns.SPSBLAQACTIONNUM],
				act[spsblaqaction.Columns.SPSBLAQACTIONNUM] );
			actCthJoin.Condition.Add( act[spsblaqaction.Columns.SPSCTHASHNUM],
				cth[spscthash.Columns.SPSCTHASHNUM] );

			colactJoin.AddSelectColumns( act.Columns );
			actCthJoin.AddSelectColumn( cth[spscthash.Columns.SPSCONTENTTYPEID] );

			JoinWhereClause where = new JoinWhereClause();
			where.Add( map[spsmappings.Columns.SPSMAPPINGNUM], mapID );
			return this.NewDataOperation().SelectList<SpsBlaqActionList>( actCthJoin, where );
		}

		/// <summary>
		/// return a list of rules that match for teh specified blaq action
		/// </summary>
		/// <param name="blaqActionNum"></param>
		/// <returns></returns>
		public SpsBlaqRuleList GetBlaqRuleList( long blaqActionNum )
		{
			WhereClause where = new WhereClause();
			where.Add( spsblaqrule.Columns.SPSBLAQACTIONNUM, blaqActionNum );
			return this.NewDataOperation().SelectList<SpsBlaqRuleList>( where );
		}

		/// <summary>
		/// Return the column search list that match
		/// the blaq act num
		/// </summary>
		/// <param name="blaqActionNum"></param>
		/// <returns></returns>
		public SpsColumnSearchList GetColumnSearchList( long blaqActionNum )
		{
			WhereClause where = new WhereClause();
			where.Add( spscolumnsearch.Columns.SPSBLAQACTIONNUM, blaqActionNum );
			return this.NewDataOperation().SelectList<SpsColumnSearchList>( where );
		}

		/// <summary>
		/// Return the column search list that matches
		/// the specifed mapping
		/// </summary>
		/// <param name="map"></param>
		/// <returns></returns>
		public SpsColumnSearchList GetColumnSearchList( SpsMapping map )
		{
			WhereClause where = new WhereClause();
			where.Add( spscolumnsearch.Columns.SPSMAPPINGNUM, map.ID );
			return this.NewDataOperation().SelectList<SpsColumnSearchList>( where );
		}

		/// <summary>
		/// Fetch a sharepointweb entry for the 
		/// given webId
		/// </summary>
		/// <param name="webID"></param>
		/// <returns></returns>
		public SpsWeb GetWeb( long webID )
		{
			WhereClause where = new WhereClause();
			where.Add( spsweb.Columns.SPSWEBNUM, webID );
			return this.NewDataOperation().Select<SpsWeb>( where );
		}

		/// <summary>
		/// Fetch a sharepointweb entry for the 
		/// given web URL
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public SpsWeb GetWeb( string url )
		{
			// Candidates are fetched by url hash and then compared in full, ignoring case.
			SpsWebList webs = this.selectHash<SpsWebList>( url, spsweb.Columns.URLHASH );
			if( webs != null && webs.Count > 0 )
			{
				foreach( SpsWeb w in webs )
				{
					if( w.Url.ToUpper() == url.ToUpper() ) { return w; }
				}
			}
			return null;
		}

		/// <summary>
		/// Return all the sharepoint web sites
		/// that have been configured as managed sites
		/// </summary>
		/// <returns></returns>
		public SpsWebList GetManagedSites()
		{
			WhereClause where = new WhereClause();
			where.Add( spsweb.Columns.FLAGS, 1 );
			return this.NewDataOperation().SelectList<SpsWebList>( where );
		}

		#region select
		public SpsLogList GetSpsLogList( long SpsWebID )
		{
			WhereClause where = new WhereClause();
			where.Add( spslog.Columns.ITEMNUM, SpsWebID );
			return this.NewDataOperation().SelectList<SpsLogList>( where );
		}

		/// <summary>
		/// A generic way to retrieve a datalist given
		/// an identifier and the name of a column
		/// to key on
		/// </summary>
		/// <typeparam name="TList"></typeparam>
		/// <param name="text"></param>
		/// <param name="hashColName"></param>
		/// <returns></returns>
		private TList selectHash<TList>( string text, string hashColName )
		where TList : class, IDataLoadable, new()
		{
			DataOperation op = NewDataOperation();
			WhereClause where = new WhereClause();
			where.Add( hashColName, hash( text ) );
			return op.SelectList<TList>( where );
		}

		/// <summary>
		/// Return a hashcode out of a given string id
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private string hash( string text )
		{
			// A null hash result gives an empty string, which is then used as the key.
			byte[] crypt = Meldanix.Common.Core.Utility.HashingUtility.HashToSHA512( text );
			return crypt != null ? Convert.ToBase64String( crypt ) : string.Empty;
		}

		/// <summary>
		/// Generic wrapper to select a list from the 
		/// current data source
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		private T selectList<T>() where T : class, IDataLoadable, new()
		{
			return NewDataOperation().SelectList<T>();
		}

		/// <summary>
		/// Generic wrapper to delete an item from the current 
		/// data source
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="where"></param>
		private void delete<T>( WhereClause where ) where T : class, IDataState, IDataLoadable, new()
		{
			NewDataOperation().Delete<T>( @where );
		}
		#endregion

		/// <summary>
		/// query the db to see how many mappings exist
		/// </summary>
		/// <param name="processnum"></param>
		/// <returns></returns>
		internal long GetProcessMappingCount( long processnum )
		{
			WhereClause where = new WhereClause();
			where.Add( spsblaqaction.Columns.BLAQPROCESSNUM, processnum );
			// Counts the actions that reference this process.
			return NewDataOperation().SelectCount<SpsBlaqAction>( where );
		}
		#endregion
	}
}
