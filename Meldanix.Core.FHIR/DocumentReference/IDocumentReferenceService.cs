/*
 * Stores, updates, reads and deletes document references. It also resolves a reference by unique
 * identifier and checks that a reference has a binary, optionally at a given version.
 */
using System.Threading.Tasks;
using Meldanix.Core.FHIR.Binary.Data;

namespace Meldanix.Core.FHIR.DocumentReference
{
	public interface IDocumentReferenceService
	{
		/// <summary>
		/// Try pattern: the bool reports success, and the new resource id comes back through the
		/// out parameter.
		/// </summary>
		bool TryStoreDocumentReference(IDocumentReferenceStoreProperties properties,
			bool canApplyClinicalDocLock,
			bool addToDefaultLifecycle,
			out string resourceId);
		bool TryUpdateDocumentReference(IDocumentReferenceStoreProperties properties, 
			string documentReferenceResourceId,
			IFHIRBinaryData binaryData, 
			bool addToDefaultLifecycle);
		Task<IFHIRDocumentReference> FromResourceIdAsync(string resourceId);
		Task<bool> DeleteAsync(string resourceId);
		string GetDocumentReferenceResourceIdFromUniqueIdentifier(IIdentifier identifier);
		IFHIRBinaryData ValidateBinaryExistsForDocumentReference(string documentReferenceId, long? versionID);
	}
}
