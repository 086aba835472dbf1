/*
 * Represents one folder note and loads, creates, edits and deletes notes. A note lives on the
 * nearest ancestor folder whose type can contain notes, which FindFirstEligibleFolderForNotes
 * finds. GetFolderNotes queries that folder and attaches it as NoteFolder, which Delete and Modify
 * then read to enforce managed-folder rules. Before Modify, Delete or PurgeNote changes or removes
 * a stored note, it records a FolderNoteHistoryItem snapshot of the note.
 */
using System;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Foldering;
using Meldanix.Core.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	public class FolderNote : CoreDataObjectContainerSessionBased<foldernote>, IDataIndexedById,
		ICoreObjectIndexedById,
		ICloneable
	{
		private FolderNoteType _type;
		private Folder _noteFolder;
		private User _user;

		public static FolderNoteList GetFolderNotes(Folder folder)
		{
			return GetFolderNotes(folder, null, true);
		}

		public static FolderNoteList GetFolderNotes(Folder folder, FolderNoteType folderNoteType)
		{
			return GetFolderNotes(folder, folderNoteType, true);
		}

		public static FolderNoteList GetFolderNotes(Folder folder, FolderNoteType folderNoteType, bool secure)
		{
			Guard.VerifyArgumentNotNull(folder, nameof(folder));
			// IDs below 1 are rejected before any folder walking or querying.
			if (folder.ID < 1)
			{
				throw new ArgumentException("Folder ID is invalid", nameof(folder));
			}

			FolderNoteList notes = new FolderNoteList();

			Folder notesFolder = FindFirstEligibleFolderForNotes(folder);
			if (notesFolder == null)
				return notes; //No supported parent folder found

			FolderNoteQuery query = new FolderNoteQuery(folder.Session);
			query.FolderID = notesFolder.ID;
			// A null type maps to 0, which FolderNoteQuery.Execute treats as all note types.
			query.FolderNoteTypeID = folderNoteType == null ? 0 : folderNoteType.ID;
			query.Secure = secure;
			using (FolderNoteResults results = query.Execute())
			{
				foreach (FolderNote note in results)
				{
					// Each note keeps the folder that actually holds it, which may be an ancestor
					// of the requested folder; Delete and Modify dereference NoteFolder.
					note.NoteFolder = notesFolder;
					notes.Add(note);
				}
			}

			return notes;
		}

		public static Folder FindFirstEligibleFolderForNotes(Folder folder)
		{
			return FindFirstEligibleFolderForNotes(folder, (Folder f) => { return f.ParentFolder; });
		}

		/// <summary>
		/// Starts with the given folder itself and climbs through getParentFolder until a folder
		/// type has the CanContainNotes flag. Returns null when the chain runs out first. The
		/// delegate lets callers supply their own parent lookup.
		/// </summary>
		public static Folder FindFirstEligibleFolderForNotes(Folder folder, Func<Folder, Folder> getParentFolder)
		{
			Folder folderToCheck = folder;
			while ((folderToCheck.FolderType.FolderTypeFlags & FolderType.TypeFlags.CanContainNotes) == 0)
			{
				folderToCheck = getParentFolder(folderToCheck);
				if (folderToCheck == null)
				{
					return null;
				}
			}

			return folderToCheck;
		}

		[Obsolete("Do not use", true)]
		public FolderNote()
		{
		}

		internal FolderNote(Session session)
		{
			Session = session;
		}

		/// <summary>
		/// The creation and entry dates get the same data source time, and the session user becomes
		/// both creator and current editor.
		/// </summary>
		public FolderNote(Session session, FolderNoteType noteType)
		{
			DateTime time = DataSource.GetDataSourceTime(session.DataSourceName);
			Session = session;
			dataObject.foldnotetplnum = noteType.ID;
			dataObject.createdate = time;
			_type = noteType;
			_user = Session.User;
			dataObject.creatorusernum = _user.ID;
			dataObject.usernum = _user.ID;
			dataObject.entrydate = time;
		}

		public long ID
		{
			get { return dataObject.foldernotenum; }
		}

		public string Text
		{
			get { return dataObject.entrytext; }
			set { dataObject.entrytext = value; }
		}

		public FolderNoteType FolderNoteType
		{
			get
			{
				// Resolved lazily from the data source's type list rather than the session's
				// per-user list.
				if (_type == null)
				{
					_type = FolderNoteType.GetFolderNoteTypes(Session.DataSourceName).Find(dataObject.foldnotetplnum);
				}
				return _type;
			}
			set
			{
				_type = value;
				dataObject.foldnotetplnum = _type.ID;
			}
		}

		public long FolderNoteTypeID
		{
			get { return dataObject.foldnotetplnum; }
		}

		public long FolderID
		{
			get { return dataObject.foldernum; }
			set
			{
				// DocumentID, FileTypeID and Page silently ignore writes for non-bookmark types,
				// but this setter throws.
				if (FolderNoteType.HasBookmark)
				{
					dataObject.foldernum = value;
				}
				else
				{
					throw new InvalidOperationException("Can't set FolderID of a non-bookmark folder note. Did you mean to set NoteFolderID?");
				}
			}
		}

		public long CreatorUserID
		{
			get { return dataObject.creatorusernum; }
		}

		public long DocumentID
		{
			get { return dataObject.itemnum; }
			set
			{
				if (FolderNoteType.HasBookmark)
				{
					dataObject.itemnum = value;
				}
			}
		}

		public Document BookmarkedDocument
		{
			get
			{
				// Check the Flags first since that's quicker to eliminate all cases
				// where we don't care about the Document ID.
				if (!FolderNoteType.HasBookmark || DocumentID == 0)
				{
					return null;
				}
				return Document.FromID(Session, DocumentID);
			}
		}

		public long FileTypeID
		{
			get { return dataObject.filetypenum; }
			set
			{
				if (FolderNoteType.HasBookmark)
				{
					dataObject.filetypenum = value;
				}
			}
		}

		public long Page
		{
			get { return dataObject.itempagenum; }
			set
			{
				if (FolderNoteType.HasBookmark)
				{
					dataObject.itempagenum = value;
				}
			}
		}

		public long UserID
		{
			get { return dataObject.usernum; }
			internal set { dataObject.usernum = value; }
		}

		public DateTime EntryDate
		{
			get { return dataObject.entrydate; }
		}

		public DateTime CreationDate
		{
			get { return dataObject.createdate; }
		}

		public long NoteFolderID
		{
			get { return dataObject.notefoldernum; }
			set { dataObject.notefoldernum = value; }
		}

		public Folder NoteFolder
		{
			get { return _noteFolder; }
			set { _noteFolder = value; }
		}

		/// <summary>
		/// Deletes the current committed item.
		/// </summary>
		/// <exception cref="InvalidOperationException">Thrown if this note cannot be deleted.</exception>
		public void Delete()
		{
			if (!User.GetFolderNoteTypePrivilege(Session, FolderNoteType, FolderNoteTypePrivilege.Delete))
			{
				throw new InvalidOperationException("No permissions to delete a note of this type.");
			}

			// NoteFolder must be set beforehand; GetFolderNotes and CreateFolderNoteForFolder both
			// set it.
			if (NoteFolder.IsManaged && NoteFolder.FolderManagedStatus != FolderManagedStatus.Open)
			{
				throw new InvalidOperationException("Notes may not be deleted for Managed Folders unless they are Open.");
			}

			// A note that was never saved passes the checks above, but nothing is recorded or
			// deleted. For a stored note, the history snapshot is written before the delete, so
			// the removed text is kept.
			if (!IsNew)
			{
				FolderNoteHistoryItem newHistoryItem = new FolderNoteHistoryItem(dataObject,
					FolderNoteHistoryItem.HistoryReason.Deleted,
					Session);
				FolderNoteDataAccess fnda = new FolderNoteDataAccess(Session);
				fnda.RecordFolderNoteHistoryItem(newHistoryItem);
				fnda.DeleteFolderNote(this);
			}
		}

		/// <summary>
		/// Purging skips the privilege and managed-folder checks that Delete applies and records
		/// the FolderPurged reason instead.
		/// </summary>
		internal void PurgeNote()
		{
			if (!IsNew)
			{
				FolderNoteHistoryItem noteHistoryItem =
					new FolderNoteHistoryItem(dataObject, FolderNoteHistoryItem.HistoryReason.FolderPurged, Session);
				FolderNoteDataAccess fnda = new FolderNoteDataAccess(Session);
				fnda.RecordFolderNoteHistoryItem(noteHistoryItem);
				fnda.DeleteFolderNote(this);
			}
		}

		/// <summary>
		/// Modifies the current committed folder note with the given text.
		/// </summary>
		/// <param name="newText">The text to replace the existing note text with.</param>
		/// <exception cref="InvalidOperationException">Thrown if this note cannot be modified.</exception>
		public void Modify(string newText)
		{
			if (!User.GetFolderNoteTypePrivilege(Session, FolderNoteType, FolderNoteTypePrivilege.Modify))
			{
				throw new InvalidOperationException("No permissions to modify a note of this type.");
			}

			if (NoteFolder.IsManaged && NoteFolder.FolderManagedStatus != FolderManagedStatus.Open)
			{
				throw new InvalidOperationException("Notes may not be edited for Managed Folders unless they are Open.");
			}

			//always record a history item when the Note is modified 
			FolderNoteHistoryItem newHistoryItem = new FolderNoteHistoryItem(dataObject,
				FolderNoteHistoryItem.HistoryReason.Modified, Session);

			// The snapshot above was taken before the new text, date and user are applied, so
			// history holds the previous version. CreatorUserID and CreationDate stay unchanged.
			FolderNoteDataAccess fnda = new FolderNoteDataAccess(Session);
			fnda.RecordFolderNoteHistoryItem(newHistoryItem);
			dataObject.entrydate = DataSource.GetDataSourceTime(Session.DataSourceName);
			dataObject.usernum = Session.User.ID;
			dataObject.entrytext = newText;
			fnda.SaveNote(this);
		}

		/// <summary>
		/// MemberwiseClone shares the cached type, folder and user references. The data object is
		/// cloned, so changes to the copy's fields do not reach this note.
		/// </summary>
		public object Clone()
		{
			var clone = (FolderNote) MemberwiseClone();
			clone.dataObject = (foldernote) dataObject.Clone();
			return clone;
		}
	}
}
