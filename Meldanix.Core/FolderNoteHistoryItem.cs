/*
 * Builds a history row that snapshots a folder note's fields at the moment it is modified, deleted
 * or purged.
 */
using System;

namespace Meldanix.Core
{
	internal class FolderNoteHistoryItem : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.foldernotehist>
	{
		internal enum HistoryReason
		{
			Modified = 1,
			Deleted = 2,
			FolderPurged = 3
		}

		internal FolderNoteHistoryItem(FenteLor.foldernote sourceNote, HistoryReason reason, Session session)
		{
			dataObject.foldernotenum = sourceNote.foldernotenum;
			dataObject.foldernotetitle = sourceNote.foldernotetitle;
			dataObject.foldnotetplnum = sourceNote.foldnotetplnum;
			dataObject.foldernum = sourceNote.foldernum;
			dataObject.creatorusernum = sourceNote.creatorusernum;
			dataObject.itemnum = sourceNote.itemnum;
			dataObject.filetypenum = sourceNote.filetypenum;
			dataObject.itempagenum = sourceNote.itempagenum;
			dataObject.notexposcol = sourceNote.notexposcol;
			dataObject.noteyposrow = sourceNote.noteyposrow;
			// Entry date and user describe who recorded the history and when; they come from the
			// session rather than from the note.
			dataObject.entrydate = Meldanix.Core.DataSource.GetDataSourceTime(session.DataSourceName);
			dataObject.entrytext = sourceNote.entrytext;
			dataObject.notefoldernum = sourceNote.notefoldernum;
			dataObject.usernum = session.User.ID;
			dataObject.createdate = sourceNote.createdate;
			// The reason is stored as its number in flags, so Deleted becomes 2.
			dataObject.flags = Convert.ToInt64(reason);
		}
	}
}
