using System.Collections.Generic;
using System.IO;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Contains all of the information needed to archive a document.
	/// </summary>
	public class ArchivableDocument
	{
		/// <summary>
		/// The ObjectId of the document type.
		/// </summary>
		public long DocumentTypeId { get; }
		/// <summary>
		/// The ObjectId of the file format.
		/// </summary>
		public long FileFormatId { get; }
		/// <summary>
		/// The extension of the file format.
		/// </summary>
		public string FileExtension { get; }
		/// <summary>
		/// The stream containing the document data to import.
		/// </summary>
		public Stream DocumentData { get; }
		/// <summary>
		/// The collection of keywords to archive with the document.
		/// </summary>
		public IEnumerable<ArchivableKeyword> Keywords { get; }

		/// <summary>
		/// Create new instance of ArchivableDocument.
		/// </summary>
		public ArchivableDocument(long docTypeId, long fileFormatId, string fileExt,
			Stream docStream, IEnumerable<ArchivableKeyword> keywords)
		{
			// The values are stored as given with no validation, so callers must pass a valid type
			// and format id and a readable stream.
			DocumentTypeId = docTypeId;
			FileFormatId = fileFormatId;
			FileExtension = fileExt;
			// The stream is held by reference and not disposed here; the caller owns its lifetime
			// and must keep it open until the archive has read it.
			DocumentData = docStream;
			Keywords = keywords;
		}
	}
}
