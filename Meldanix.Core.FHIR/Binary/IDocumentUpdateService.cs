/*
 * Replaces a document's bytes from store properties, a mime type and existing binary metadata, and
 * returns a transaction scope.
 */
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Core.FHIR.DocumentReference;
using Meldanix.Core.FHIR.Binary.Data;

namespace Meldanix.Core.FHIR.Binary
{
	public interface IDocumentUpdateService
	{
		ITransactionScope UpdateDocumentBytes(IDocumentReferenceStoreProperties props,
			IMimeType fhirMimeType,
			IFHIRBinaryData binaryData,
			bool addToDefaultLifecycle);
	}
}
