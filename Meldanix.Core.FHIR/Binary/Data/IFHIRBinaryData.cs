/*
 * Read-only view of a binary row's columns, implemented by FHIRBinaryData, which also allows
 * setting them.
 */
using System;

namespace Meldanix.Core.FHIR.Binary.Data
{
	public interface IFHIRBinaryData
	{
		long DocumentID { get; }
		long FileTypeID { get; }
		string Hash { get; }
		long ID { get; }
		DateTime LastUpdated { get; }
		long MimeTypeID { get; }
		string ResourceIdentifier { get; }
		long RevisionID { get; }
		long Size { get; }
		long VersionId { get; }
	}
}
