namespace Meldanix.Unity
{
	/// <summary>
	/// Parameter object to hold additional
	/// arguments about how to store a Revision
	/// for a Document
	/// </summary>
	public sealed class StoreRevisionProperties : UnityObject
	{
		#region Constructors

		/// <summary>
		/// Unlike the rendition properties, Document and FileType can be reassigned after
		/// construction.
		/// </summary>
		internal StoreRevisionProperties(Application app, Document document, FileType fileType) : base(app)
		{
			this.Document = document;
			this.FileType = fileType;
		}

		#endregion Constructors

		#region Properties
		/// <summary>
		/// The Comment to set on the new revision
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// The document associated with this revision
		/// </summary>
		public Document Document { get; set; }

		/// <summary>
		/// The file type associated with the new revision
		/// </summary>
		public FileType FileType { get; set; }
		#endregion
	}
}
