/*
 * Lists, saves and deletes folder note records for one data source, with a fresh data operation
 * for each call. Each list is filtered by folder, and optionally by note template, and is ordered
 * newest created first; the caller's secure flag is then set on the results. A save chooses insert
 * or update from the note's IsNew and IsDirty state. Updates and deletes target the row whose
 * FOLDERNOTENUM equals the note's ID.
 */
using Meldanix.Core.Gateway;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
	internal class FolderNoteDataAccess : DataAccessBase
	{
		/// <summary>
		/// _session stays null when the data source name constructor is used, so in that case
		/// OnSessionAttach passes null to the session state.
		/// </summary>
		private Session _session;

		public FolderNoteDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		public FolderNoteDataAccess(Session session)
			: base(session.DataSourceName)
		{
			_session = session;
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			obj.SessionObject = _session;
		}

		internal FolderNoteResults GetNoteResults(long folderID, bool secure)
		{
			WhereClause wc = new WhereClause();
			wc.Add(foldernote.Columns.NOTEFOLDERNUM, folderID);

			OrderClause oc = new OrderClause();
			oc.Add(foldernote.Columns.CREATEDATE, OrderType.Descending);

			FolderNoteResults notes = NewDataOperation().CreateResults<FolderNoteResults>(wc, oc);
			notes.Secure = secure;
			return notes;
		}

		internal FolderNoteResults GetNoteResultsForNoteType(long folderID, long folderNoteTypeID, bool secure)
		{
			WhereClause wc = new WhereClause();
			wc.Add(foldernote.Columns.NOTEFOLDERNUM, folderID);
			wc.Add(foldernote.Columns.FOLDNOTETPLNUM, folderNoteTypeID);

			OrderClause oc = new OrderClause();
			oc.Add(foldernote.Columns.CREATEDATE, OrderType.Descending);

			FolderNoteResults notes = NewDataOperation().CreateResults<FolderNoteResults>(wc, oc);
			notes.Secure = secure;
			return notes;
		}

		/// <summary>
		/// Returns true after an insert and false after an update. It returns null when the note is
		/// neither new nor dirty, meaning nothing was written.
		/// </summary>
		internal bool? SaveNote(FolderNote folderNote)
		{
			if (folderNote.IsNew)
			{
				Insert(folderNote);
				return true;
			}
			if (folderNote.IsDirty)
			{
				NewDataOperation().Update(folderNote, getPrimaryWhereClause(folderNote));
				return false;
			}

			return null;
		}

		public void RecordFolderNoteHistoryItem(FolderNoteHistoryItem item)
		{
			NewDataOperation().Insert(item);
		}

		internal void DeleteFolderNote(FolderNote folderNote)
		{
			NewDataOperation().Delete(folderNote, getPrimaryWhereClause(folderNote));
		}

		private static WhereClause getPrimaryWhereClause(FolderNote folderNote)
		{
			WhereClause wc = new WhereClause();
			wc.Add(foldernote.Columns.FOLDERNOTENUM, folderNote.ID);
			return wc;
		}
	}
}
