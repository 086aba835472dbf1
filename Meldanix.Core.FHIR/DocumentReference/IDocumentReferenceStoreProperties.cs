/*
 * Inputs for storing or updating a document: content stream, document type, mime type, hash, size,
 * keywords, optional extras, and whether a unique identifier is required.
 */
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Core.FHIR.DocumentReference
{
	public interface IDocumentReferenceStoreProperties
	{
		bool IsUpdate { get; }
		Stream Stream { get; }
		string DocumentType { get; }
		string MimeType { get; }
		string Hash { get; }
		long Size { get; }
		IEnumerable<IKeywordValueMapping> Keywords { get; }
		IOptionalProperties Optional { get; }
		bool RequiresUniqueIdentifier { get; }
	}
}
