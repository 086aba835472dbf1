/*
 * Bit flags on a mime-type and file-extension pairing; bit 1 marks import.
 */
using System;

namespace Meldanix.Core.FHIR
{
	[Flags]
	public enum FHIRMimeTypeXFileExtensionFlag : long
	{
		None = 0,
		Import = 1,
	}
}
