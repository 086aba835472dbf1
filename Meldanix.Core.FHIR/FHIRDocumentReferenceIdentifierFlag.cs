/*
 * Bit flags on a document reference identifier; bit 1 marks the master identifier.
 */
using System;

namespace Meldanix.Core.FHIR
{
	[Flags]
	public enum FHIRDocumentReferenceIdentifierFlag : long
	{
		None = 0,
		MasterIdentifier = 1,
	}
}
