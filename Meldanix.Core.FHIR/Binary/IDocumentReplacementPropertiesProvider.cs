/*
 * Builds storage properties for replacing an existing document's content, given a session, file
 * type and document id.
 */
namespace Meldanix.Core.FHIR.Binary
{
	internal interface IDocumentReplacementPropertiesProvider
	{
		DocumentStorageProperties BuildDocumentReplacementProperties(Session session, long fileTypeID, long docID,
			bool addToDefaultLifecycle);
	}
}
