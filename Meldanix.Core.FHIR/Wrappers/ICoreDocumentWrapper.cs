/*
 * Read-only view of a stored document's ID, revision and MIME type.
 */
namespace Meldanix.Core.FHIR.Wrappers
{
    public interface ICoreDocumentWrapper
    {
        long ID { get; }
        long RevisionID { get; }
        IMimeType MimeType { get; }
    }
}
