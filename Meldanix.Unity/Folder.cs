using System;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a folder.
	/// </summary>
	public sealed class Folder : UnityObject, IIndexed, IIndexedByID, IIndexedByName, IKeywordContainer
	{
		/// <summary>
		/// Set either from the load in KeywordRecords or through the internal setter.
		/// </summary>
		private KeywordRecordList _keywordRecords;
		/// <summary>
		/// Records are bound to the folder type only once per assigned list; the setter clears this
		/// flag.
		/// </summary>
		private bool _recordsInitialized;

		internal long CreatedByUserID { get; set; }
		internal long FolderTypeID { get; set; }
		internal long ParentFolderID { get; set; }

		/// <summary>
		/// The date this folder was created in the system.
		/// </summary>
		public DateTime CreateDate { get; internal set; }

		/// <summary>
		/// The user that created this folder.
		/// </summary>        
		public User CreatedBy
		{
			// The user lookup is made on each access; nothing is stored on the folder.
			get { return this.Application.Core.GetUser(this.CreatedByUserID, true); }
		}

		/// <summary>
		/// The folder type that this folder is from.
		/// </summary>
		public FolderType FolderType
		{
			// Resolved on each access through the folder type list, which has its own cache.
			get { return this.Application.Core.FolderManagement.FolderTypes.Find(this.FolderTypeID); }
		}

		/// <summary>
		/// The date this folders data was last modified.
		/// </summary>
		public DateTime ModifiedDate { get; internal set; }

		/// <summary>
		/// The unique ID of this folder.
		/// </summary>
		public long ID { get; internal set; }

		/// <summary>
		/// The name of this folder.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// The keywords associated with this folder.
		/// </summary>
		public KeywordRecordList KeywordRecords
		{
			// On first access the folder is loaded again with keywords, because a folder fetched
			// without LoadKeywords has none.
			get
			{
				if (this._keywordRecords == null)
				{
					var folder = this.Application.Core.FolderManagement.GetFolderByID(this.ID, FolderRetrievalOptions.LoadKeywords);
					// A null result is read here as the user lacking rights, not as a missing
					// folder.
					if (folder == null)
					{
						var message = String.Format("User does not have rights to load or update keywords " + "for folder: {0}.", this.ID);
						throw new InvalidOperationException(message);
					}
					_keywordRecords = folder.KeywordRecords;
				}

				// Runs after any load and after any assignment through the setter, so records are
				// always initialized before they are returned.
				if (!_recordsInitialized)
				{
					foreach (KeywordRecord kwRecord in _keywordRecords)
					{
						kwRecord.Initialize(FolderType);
					}
					_recordsInitialized = true;
				}

				return this._keywordRecords;
			}
			// Assigning a new list forces its records to be initialized again on the next read.
			internal set
			{
				this._keywordRecords = value;
				_recordsInitialized = false;
			}
		}

		internal Folder(Application application)
			: base(application) { }

		/// <summary>
		/// Adds a document to this folder
		/// </summary>
		/// <param name="doc">The document to add.</param>
		public void AddDocument(Document doc)
		{
			// Checked here so the service is never called with a null document.
			if (doc == null) throw ArgumentExceptions.ObjectNull("doc");
			this.Application.CoreContext.FolderServiceAccess.AddDocument(this.ID, doc.ID);
		}

		public KeywordModifier CreateKeywordModifier()
		{
			return new KeywordModifier(Application, this);
		}

		/// <summary>
		/// Retrieves the child folders for this folder.
		/// </summary>
		/// <returns>the child folders</returns>
		public FolderList GetChildFolders()
		{
			return this.Application.CoreContext.FolderServiceAccess.GetChildFolders(ID);
		}

		/// <summary>
		/// Retrieves the documents for this folder.
		/// </summary>
		/// <returns>the documents</returns>
		public DocumentList GetDocuments()
		{
			return this.Application.CoreContext.FolderServiceAccess.GetDocuments(ID);
		}

		/// <summary>
		/// Retrieves the parent folder for this folder.
		/// </summary>
		/// <returns>the parent folder</returns>
		public Folder GetParentFolder()
		{
			// A ParentFolderID of 0 means no parent, and null is returned without a server call.
			if (this.ParentFolderID != 0)
			{
				return this.Application.Core.FolderManagement.GetFolderByID(ParentFolderID);
			}

			return null;
		}

		/// <summary>
		/// Removes a document from this folder.
		/// <para>
		/// If the document is not contained in this folder, no action is taken.
		/// </para>
		/// </summary>
		/// <param name="doc">the document to remove from this folder</param>
		public void RemoveDocument(Document doc)
		{
			if (doc == null) throw ArgumentExceptions.ObjectNull("doc");
			this.Application.CoreContext.FolderServiceAccess.RemoveDocument(this.ID, doc.ID);
		}
	}
}
