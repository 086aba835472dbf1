/*
 * Gives the records module its database access: folder event inserts and deletes, rimlog lookups
 * for a folder, retention plans and statuses, the fiscal year setting, and document locks. Each
 * method opens its own data operation through NewDataOperation, so calls share no open operation.
 * The static query fields are built once per class and take the folder ID as their single bound
 * value when executed.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using SimpleQ = Meldanix.Data.StaticQuery.Select;
using IModifierDelete = Meldanix.Data.IModifierQuery<FenteLor.rimlog>;
using IModifierFolderEventDelete = Meldanix.Data.IModifierQuery<FenteLor.folderevent>;
using Schema = FenteLor;

namespace Meldanix.Core.Records
{
	internal class DataAccess : DataAccessBase, IRecordsDataAccess
	{
		/// <summary>
		/// Prebuilt delete whose one placeholder is filled by the folder ID passed to Execute.
		/// </summary>
		private static IModifierFolderEventDelete _deleteFolderEvents = Meldanix.Data.Delete<folderevent>.Where
			.Column(folderevent.Columns.FOLDERNUM).Equals.Value.EndQuery;

		private static IModifierDelete _deleteFolderEntriesInRIMLog = Meldanix.Data.Delete<rimlog>.Where
			.Column(folderevent.Columns.FOLDERNUM).Equals.Value.EndQuery;

		public DataAccess( string dataSourceName )
			: base( dataSourceName )
		{
		}

		public void InsertFolderEvent( FolderEvent folderEvent )
		{
			// A fresh legacy key is generated before the insert, replacing any FolderEventNum the
			// caller set.
			folderEvent.FolderEventNum = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.FOLDEREVENT );
			NewDataOperation().Insert( folderEvent );
		}

		public RimEventSetList GetEventSets()
		{
			// A null result becomes an empty list, so callers can iterate without a null check.
			return NewDataOperation().SelectList<RimEventSetList>() ?? new RimEventSetList();
		}

		public RimEventList GetEvents()
		{
			return NewDataOperation().SelectList<RimEventList>() ?? new RimEventList();
		}

		public bool DeletePendingEventsForFolder( Folder folder )
		{
			// Execute returns the affected row count, so true means at least one row was deleted.
			return _deleteFolderEvents.Execute( NewDataOperation(), folder.ID ) > 0;
		}

		public bool DeleteRIMEntriesForFolder( Folder folder )
		{
			return _deleteFolderEntriesInRIMLog.Execute( NewDataOperation(), folder.ID ) > 0;
		}

		public long GetIDForUserWhoApprovedDisposition( Folder folder )
		{
			// Matches the folder plus a fixed action and subaction pair; when no row matches, -1
			// is returned instead of a user number.
			rimlog log = _findApprovedDispositionEventForFolder.Execute<rimlog>( NewDataOperation(), folder.ID );

			if ( log != null )
			{
				return log.usernum;
			}

			return -1;
		}

		public DateTime? GetDateFolderEnteredAwaitingApproval( Folder folder )
		{
			// Same folder filter with a different fixed action and subaction pair; no match yields
			// null.
			rimlog log = _findAwaitingApprovalEventForFolder.Execute<rimlog>( NewDataOperation(), folder.ID );

			if ( log != null )
			{
				return log.logdate;
			}

			return null;
		}

		public RetentionPlanList GetAllRetentionPlans()
		{
			// Unlike the other list getters, SelectList's result is returned as is, with no
			// empty-list substitution.
			return NewDataOperation().SelectList<RetentionPlanList>();
		}

		public RIMRetentionPlanSetPlanList GetAllRIMRetentionPlanSetPlans()
		{
			OrderClause orderClause = new OrderClause();

			orderClause.Add( rimretplansetplan.Columns.SEQNUM );

			// No where clause is passed, so every row comes back, sorted by sequence number.
			return NewDataOperation().SelectList<RIMRetentionPlanSetPlanList>( null, orderClause ) ?? new RIMRetentionPlanSetPlanList();
		}

		public RetentionStatus GetStatusByFolderID( long folderID )
		{
			WhereClause where = new WhereClause();
			where.Add( rimretstatus.Columns.FOLDERNUM, folderID );

			RetentionStatus status = NewDataOperation().Select<RetentionStatus>( where );

			if ( status == null )
			{
				return null;
			}

			return status;
		}

		public void InsertRetentionStatus( RetentionStatus retStatus )
		{
			Insert( retStatus );
		}

		public void UpdateRetentionStatus( RetentionStatus retStatus )
		{
			WhereClause where = new WhereClause();
			where.Add( rimretstatus.Columns.FOLDERNUM, retStatus.FolderID );

			// The update is keyed only on folder number, so every status row for that folder gets
			// the new values.
			NewDataOperation().Update( retStatus, where );
		}

		public DateTime GetFiscalYear()
		{
			DateTime result;

			// The setting must be two-digit month, two-digit day and four-digit year joined by
			// dashes, read with invariant culture; any other layout or a null value falls back to
			// the default.
			if ( !DateTime.TryParseExact(
				SystemSettings.GetSystemSettings( DataSourceName )["RIMFiscalYear"],
				"MM-dd-yyyy",
				System.Globalization.CultureInfo.InvariantCulture,
				System.Globalization.DateTimeStyles.None,
				out result ) )
			{
				//Default to 12/31/2005
				result = new DateTime( 2005, 12, 31 );
			}

			return result;
		}

		public void AddDocumentLocksForFolder( Folder folder, long usernum )
		{
			//insert doclocks for all docs with usernum passed in
			using ( DocumentResults documents = folder.GetDocuments() )
			{
				// One doclock row is inserted per document, each through its own data operation,
				// with the data source clock read per row.
				foreach ( Document doc in documents )
				{
					doclock record = new doclock();
					record.usernum = usernum;
					record.foldernum = folder.ID;
					record.datelocked = DataSource.GetDataSourceTime( DataSourceName );
					record.itemnum = doc.ID;
					record.lockreason = (long)Document.DocumentLockReason.DocPlanLock;

					NewDataOperation().Insert( record );
				}
			}
		}

		public void AddDocumentLockForFolder( Document doc, Folder folder, long usernum )
		{
			//insert doclock for individual doc
			doclock record = new doclock();
			record.usernum = usernum;
			record.foldernum = folder.ID;
			record.datelocked = DataSource.GetDataSourceTime( DataSourceName );
			record.itemnum = doc.ID;
			record.lockreason = (long)Document.DocumentLockReason.DocPlanLock;

			NewDataOperation().Insert( record );
		}

		public void RemoveDocumentLockForFolder( Document doc, Folder folder, long usernum )
		{
			//remove document lock for individual doc
			WhereClause where = new WhereClause();
			where.Add( Schema.doclock.Columns.FOLDERNUM, folder.ID );
			where.Add( Schema.doclock.Columns.ITEMNUM, doc.ID );

			// Deletes locks matching both folder and document, whatever user or reason they were
			// added under.
			NewDataOperation().Delete( new doclock(), where );
		}

		public void DropDocumentLocksForFolder( long lOBFolderNum )
		{
			WhereClause where = new WhereClause();
			where.Add( doclock.Columns.FOLDERNUM, lOBFolderNum );

			// Removes every lock row for the folder number.
			NewDataOperation().Delete( new doclock(), where );
		}

		private static Meldanix.Data.StaticQuery.IQuery _findApprovedDispositionEventForFolder = SimpleQ.From<rimlog>()
					.Where.Column( rimlog.Columns.FOLDERNUM ).Equals.Value
					.And.Column( rimlog.Columns.ACTIONNUM ).Equals.ConstantValue( (long)4 )
					.And.Column( rimlog.Columns.SUBACTIONNUM ).Equals.ConstantValue( (long)1 )
					.EndQuery;

		private static Meldanix.Data.StaticQuery.IQuery _findAwaitingApprovalEventForFolder = SimpleQ.From<rimlog>()
					.Where.Column( rimlog.Columns.FOLDERNUM ).Equals.Value
					.And.Column( rimlog.Columns.ACTIONNUM ).Equals.ConstantValue( (long)2 )
					.And.Column( rimlog.Columns.SUBACTIONNUM ).Equals.ConstantValue( (long)5 )
					.EndQuery;
	}
}
