namespace Meldanix.Unity
{
	/// <summary>
	/// This is the parent object used to access folder management functions.
	/// <para>Accessed via Application.Core.FolderManagement.</para>
	/// </summary>
	public sealed class FolderManagement : UnityObject
	{
		private FolderTypeList _folderTypeList;

		/// <summary>
		/// The folder types available in the system.
		/// </summary>
		public FolderTypeList FolderTypes
		{
			// Created on first access and then reused for the life of this object.
			get { return this._folderTypeList ?? (this._folderTypeList = new FolderTypeListImplementation(Application)); }
		}

		internal FolderManagement(Application app)
			: base(app) { }

		/// <summary>
		/// Creates a new folder in the server with the given properties.
		/// </summary>
		/// <param name="newFolderProperties">the new folder keyword modifier.</param>
		/// <returns>the new <see cref="Folder"/> object.</returns>
		public Folder CreateFolder(NewFolderProperties newFolderProperties)
		{
			if (newFolderProperties == null) throw ArgumentExceptions.ObjectNull("newFolderProperties");
			return this.Application.CoreContext.FolderServiceAccess.CreateFolder(newFolderProperties);
		}

		/// <summary>
		/// Creates a new foler query.
		/// </summary>
		/// <returns>the new <see cref="FolderQuery"/> object.</returns>
		public FolderQuery CreateFolderQuery()
		{
			return new FolderQuery(Application);
		}

		/// <summary>
		/// Creates a new <see cref="NewFolderProperties"/> object based off of the given folder type and parent folder
		/// </summary>
		/// <param name="folderType">The FolderType of the new folder</param>
		/// <param name="parentFolder">The parent folder</param>
		/// <returns>A new <see cref="NewFolderProperties"/> object</returns>
		public NewFolderProperties CreateNewFolderProperties(FolderType folderType, Folder parentFolder)
		{
			if (folderType == null) throw ArgumentExceptions.ObjectNull("folderType");
			// Both arguments are required; a folder cannot be described without a parent here.
			if (parentFolder == null) throw ArgumentExceptions.ObjectNull("parentFolder");

			return new NewFolderProperties(Application, folderType, parentFolder);
		}

		/// <summary>
		/// Deletes the given folder from the server.
		/// </summary>
		/// <param name="target">the folder to delete.</param>
		public void DeleteFolder(Folder target)
		{
			if (target == null) throw ArgumentExceptions.ObjectNull("target");
			this.Application.CoreContext.FolderServiceAccess.DeleteFolder(target.ID);
		}

		/// <summary>
		/// Gets the file cabinets for the current user.
		/// </summary>
		/// <returns>the list of file cabinets</returns>
		public FolderList GetFileCabinets()
		{
			return this.Application.CoreContext.FolderServiceAccess.GetFileCabinets();
		}

		/// <summary>
		/// Gets the folder by ID.
		/// </summary>
		/// <param name="id">the folder ID.</param>
		/// <param name="options">the options of which parts of the document to load.</param>
		/// <returns>the folder, or null if the folder does not exist</returns>
		public Folder GetFolderByID(long id, FolderRetrievalOptions options)
		{
			// Only the LoadKeywords flag is read from options; other flags have no effect on this
			// call.
			return this.Application.CoreContext.FolderServiceAccess.ExecuteFolderQuery(id, (options & FolderRetrievalOptions.LoadKeywords) == FolderRetrievalOptions.LoadKeywords);
		}

		/// <summary>
		/// Gets the folder by ID using options None
		/// </summary>
		/// <param name="id">the folder ID.</param>
		/// <returns>the folder, or null if the folder does not exist</returns>
		public Folder GetFolderByID(long id)
		{
			// Keywords are not loaded, so Folder.KeywordRecords will fetch them again on first
			// use.
			return GetFolderByID(id, FolderRetrievalOptions.None);
		}
	}
}
