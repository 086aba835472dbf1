using System;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Meldanix.Foldering;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// A configured kind of folder note, carrying flags, a colour and per-user create, modify and
	/// delete privileges.
	/// </summary>
	public class FolderNoteType : CoreDataObjectContainerDataSourceBased<foldnotetempl>, IDataIndexedById,
		ICoreObjectIndexedById,
		IDataIndexedByName, ICoreObjectIndexedByName, INameLocalized
	{
		[Flags]
		public enum TypeFlags : long
		{
			HasBookmark = 1
		}

		#region Static Members

		private static DatasourceLoader<FolderNoteTypeList> folderNoteTypeLoader =
			new DatasourceLoader<FolderNoteTypeList>(loadFolderNoteTypes);

		/// <summary>
		/// The full list is cached per data source.
		/// </summary>
		public static FolderNoteTypeList GetFolderNoteTypes(string datasourceName)
		{
			return CoreUtility.GetDatasourceCollection(datasourceName, folderNoteTypeLoader, CacheKey.FolderNoteTypeList);
		}

		private static FolderNoteTypeList loadFolderNoteTypes(string datasourceName)
		{
			var dataAccess = FolderNoteTypeDataAccessRegistry.Instance.GetService().Create(datasourceName);
			return dataAccess.GetFolderNoteTypes();
		}

		private static SessionLoader<FolderNoteTypeList> _sessionLoader =
			new SessionLoader<FolderNoteTypeList>(sessionLoader);

		/// <summary>
		/// The per-session list is the data source list narrowed to the types this user is granted,
		/// and it is cached per session.
		/// </summary>
		public static FolderNoteTypeList GetFolderNoteTypes(Session session)
		{
			return CoreUtility.GetSessionCollection(session, _sessionLoader, CacheKey.FolderNoteTypeList);
		}

		private static FolderNoteTypeList sessionLoader(Session session)
		{
			return User.LoadAndGetUserFolderNoteTypes(session, GetFolderNoteTypes(session.DataSourceName));
		}

		#endregion

		#region Instance Members

		public FolderNoteType()
		{
		}

		public long ID
		{
			get { return dataObject.foldnotetplnum; }
		}

		public string Name
		{
			get { return dataObject.foldnotetplname; }
		}

		public string NameLocalized
		{
			get
			{
				// See if there is a localized name to display.
				LocalizedConfigItem localizedConfigItem =
					LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.FolderNoteType, ID);
				if (localizedConfigItem == null)
				{
					return Name;
				}
				return localizedConfigItem.TranslatedValue;
			}
		}

		public bool HasBookmark
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, TypeFlags.HasBookmark); }
		}

		public long NoteColor
		{
			get { return dataObject.notecolor; }
			set { dataObject.notecolor = value; }
		}

		/// <summary>
		/// Builds an unsaved note after a create-privilege check. The caller must set its note
		/// folder and save it.
		/// </summary>
		public FolderNote CreateFolderNote(Session session)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			if (!User.GetFolderNoteTypePrivilege(session, this, FolderNoteTypePrivilege.Create))
			{
				throw new InvalidOperationException("No permissions to create a note of this type.");
			}

			return new FolderNote(session, this);
		}

		/// <summary>
		/// Creates a Folder Note and commits it to the supplied Folder.
		/// </summary>
		/// <param name="session">The <see cref="Session" /> to use toCreate the <see cref="FolderNote " /></param>
		/// <param name="text">The String that represents the text of the Folder Note.</param>
		/// <param name="folder">The <see cref="Folder" /> to have this note</param>
		/// <param name="docID">The committed ID of the document to bookmark.</param>
		/// <param name="fileTypeID">The id of the file type in the FileTypes table</param>
		/// <param name="pageNum">The page this note points to</param>
		/// <returns>The <see cref="FolderNote">Note</see> that was committed to the Folder.</returns>
		public FolderNote CreateFolderNoteForFolder(Session session,
			string text,
			Folder folder,
			long docID,
			long fileTypeID,
			long pageNum)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			// The note is saved on the eligible ancestor, while a bookmark keeps the folder that
			// was asked for in FolderID. Note that the privilege check runs again inside
			// CreateFolderNote.
			Folder notesFolder = FolderNote.FindFirstEligibleFolderForNotes(folder);
			if (notesFolder == null)
			{
				throw new InvalidOperationException("Specified folder doesn't have an ancestor that can contain notes");
			}

			if (!User.GetFolderNoteTypePrivilege(session, this, FolderNoteTypePrivilege.Create))
			{
				throw new InvalidOperationException("No permissions to create a note of this type.");
			}

			if (notesFolder.IsManaged && notesFolder.FolderManagedStatus != FolderManagedStatus.Open)
			{
				throw new InvalidOperationException("Notes may not be added to Managed Folders unless they are Open.");
			}

			FolderNote newNote = CreateFolderNote(session);
			newNote.NoteFolder = notesFolder;
			newNote.NoteFolderID = notesFolder.ID;
			newNote.Text = text;
			// Bookmark fields are copied only for bookmark types. Otherwise docID, fileTypeID and
			// pageNum are ignored.
			if (HasBookmark)
			{
				newNote.FolderID = folder.ID;
				newNote.DocumentID = docID;
				newNote.FileTypeID = fileTypeID;
				newNote.Page = pageNum;
			}

			FolderNoteDataAccess fnda = new FolderNoteDataAccess(session);
			fnda.SaveNote(newNote);

			return newNote;
		}

		/// <summary>
		/// Gets the FolderNoteTypes that are creatable by the current user
		/// </summary>
		/// <param name="session">
		/// The session under which to validate user privileges and determine
		/// which FolderNoteTypes are creatable.
		/// </param>
		/// <returns>The FolderNoteTypes the user is allowed to create.</returns>
		/// <remarks>
		/// Convenience method for enabling/disabling the create folder note button.
		/// This essentially performs a GetFolderNoteTypes, runs the PrivilegeCheck on each item, and returns
		/// a FolderNoteTypeList containing everything that passes the privilege check.
		/// </remarks>
		public static FolderNoteTypeList GetCreatableFolderNoteTypes(Session session)
		{
			FolderNoteTypeList safeTypes = new FolderNoteTypeList();
			foreach (FolderNoteType folderNoteType in GetFolderNoteTypes(session))
			{
				if (User.GetFolderNoteTypePrivilege(session, folderNoteType, FolderNoteTypePrivilege.Create))
				{
					safeTypes.Add(folderNoteType);
				}
			}

			return safeTypes;
		}

		/// <summary>
		/// Reports only the first reason that applies, in this order: no eligible folder, then
		/// missing privilege, then a managed folder that is not open.
		/// </summary>
		public FolderLockTypeForNotes GetLockType(Session session, Folder folder)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			FolderLockTypeForNotes lockType = FolderLockTypeForNotes.NotLocked;
			Folder notesFolder = FolderNote.FindFirstEligibleFolderForNotes(folder);
			if (notesFolder == null)
			{
				lockType = FolderLockTypeForNotes.NotesNotSupported;
			}
			else if (!User.GetFolderNoteTypePrivilege(session, this, FolderNoteTypePrivilege.Create))
			{
				lockType = FolderLockTypeForNotes.LockedByUserPrivilege;
			}
			else if (notesFolder.IsManaged && notesFolder.FolderManagedStatus != FolderManagedStatus.Open)
			{
				lockType = FolderLockTypeForNotes.LockedByFolderManagedState;
			}

			return lockType;
		}

		public FolderNoteTypePrivilege GetPrivileges(Session session)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			// Starts from no flags and ORs in each granted privilege. For example, modify and
			// delete only gives Modify | Delete.
			FolderNoteTypePrivilege privileges = 0;
			if (User.GetFolderNoteTypePrivilege(session, this, FolderNoteTypePrivilege.Modify))
			{
				privileges |= FolderNoteTypePrivilege.Modify;
			}

			if (User.GetFolderNoteTypePrivilege(session, this, FolderNoteTypePrivilege.Create))
			{
				privileges |= FolderNoteTypePrivilege.Create;
			}

			if (User.GetFolderNoteTypePrivilege(session, this, FolderNoteTypePrivilege.Delete))
			{
				privileges |= FolderNoteTypePrivilege.Delete;
			}

			return privileges;
		}

		#endregion
	}
}
