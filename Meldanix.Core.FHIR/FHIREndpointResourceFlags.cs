/*
 * Endpoint resource bit flags; only bit 1, Enabled, is defined.
 */
using System;

namespace Meldanix.Core.FHIR
{
	[Flags]
	public enum FHIREndpointResourceFlags : long
	{
		None = 0,
		Enabled = 1,
	}
}
