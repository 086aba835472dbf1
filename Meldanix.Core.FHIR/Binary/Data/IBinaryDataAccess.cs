/*
 * Contract for looking up binary rows and updating their metadata, implemented by
 * BinaryDataAccess.
 */
using System.Collections.Generic;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Core.FHIR.DocumentReference;

namespace Meldanix.Core.FHIR.Binary.Data
{
	internal interface IBinaryDataAccess
	{
		FHIRBinaryData FromResourceId(string resourceId);
		/// <summary>
		/// The string is matched against the binary's resource id. BinaryDataAccess returns null on
		/// a version mismatch.
		/// </summary>
		ITransactionScope UpdateBinaryMetadata(IDocumentReferenceStoreProperties properties, string binaryData, long versionID, IMimeType mimeType);
		IEnumerable<FHIRBinaryData> FromDocumentReferenceResourceId(string documentReferenceResourceId, long? versionID);
	}
}
