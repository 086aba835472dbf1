/*
 * Stored document metadata; FHIRBinaryData copies all six values into a new row.
 */
namespace Meldanix.Core.FHIR
{
	public interface IDocumentMetadata
	{
		long DocumentID { get; }
		long RevisionID { get; }
		long FileTypeID { get; }
		long Size { get; }
		string Hash { get; }
		long MimeTypeID { get; }
	}
}
