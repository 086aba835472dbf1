namespace Meldanix.Unity
{
	/// <summary>
	/// Represents a file type and its related data.
	/// </summary>
	public sealed class FileType : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
        /// <summary>
        /// Gets a value indicating how the file should be displayed within Unity clients.
        /// </summary>
        public DisplayType DisplayType { get; internal set; }

        /// <summary>
        /// A short file extension name (i.e. txt, pdf, doc, etc), if provided; null if not
        /// provided.  Only applicable for displaying very specific formats based on file extension.
        /// </summary>
        public string Extension { get; internal set; }

        /// <summary>
        /// The mime type, if specified, or an empty string if not.  Used for file type
        /// association during display.
        /// </summary>
        public string MimeType { get; internal set; }

        /// <summary>
        /// The unique ID of this file type.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// The name of this file type.
        /// </summary>
        public string Name { get; internal set; }

        internal FileType( Application app ) : base(app) {}
	}
}
