namespace Meldanix.Unity
{
	/// <summary>
	/// A modifier object that is used to create a new folder in the system.
	/// </summary>
	public sealed class NewFolderProperties : AddOnlyKeywordModifier
	{
		/// <summary>
		/// The folder type of the new folder.
		/// </summary>        
		public FolderType FolderType { get; }

		/// <summary>
		/// The parent of the new folder.
		/// </summary>
		public Folder ParentFolder { get; }

		/// <summary>
		/// The folder type also goes to the base modifier, which uses it for the keywords that may
		/// be added.
		/// </summary>
		internal NewFolderProperties(Application app, FolderType folderType, Folder parentFolder)
			: base(app, folderType)
		{
			FolderType = folderType;
			ParentFolder = parentFolder;
		}
	}
}
