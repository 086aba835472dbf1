/*
 * Read view of a document reference: id, status, indexed and last-updated times, version,
 * attachments and identifiers.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.FHIR.DocumentReference;

namespace Meldanix.Core.FHIR
{
	public interface IFHIRDocumentReference
	{
		string ResourceIdentifier { get; }
		FHIRDocumentStatus DocumentStatus { get; }
		DateTime IndexedDate { get; }
		DateTime LastUpdated { get; }
		long VersionId { get; }
		IEnumerable<IAttachment> Attachments { get; }
		IEnumerable<IIdentifier> Identifiers { get; }
	}
}
