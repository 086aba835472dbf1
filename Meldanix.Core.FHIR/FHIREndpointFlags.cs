/*
 * Endpoint bit flags that combine, so 3 means enabled and OAuth2 together.
 */
using System;

namespace Meldanix.Core.FHIR
{
	[Flags]
	public enum FHIREndpointFlags : long
	{
		None = 0,
		Enabled = 1,
		OAuth2 = 2,
	}
}
