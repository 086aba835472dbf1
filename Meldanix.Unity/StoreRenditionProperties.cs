namespace Meldanix.Unity
{
	/// <summary>
	/// Optional parameters when storing a rendition file to Unity.
	/// </summary>
	public sealed class StoreRenditionProperties : UnityObject
	{
		#region Constructors
		/// <summary>
		/// The revision and file type are fixed at construction. Only Comment stays settable.
		/// </summary>
		internal StoreRenditionProperties(Application app, Revision revision, FileType fileType)
			: base(app)
		{
			this.Revision = revision;
			this.FileType = fileType;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The comment to set in Unity's .comment column when
		/// storing the rendition file
		/// </summary>
		public string Comment { get; set; } = null;

		/// <summary>
		/// The FileType enum value for the file type of the rendition
		/// file you want to store
		/// </summary>
		public FileType FileType { get; }

		/// <summary>
		/// The revision that this rendition is associated with
		/// </summary>
		public Revision Revision { get; }
		#endregion
	}
}
