/*
 * Power-of-two operation flags combined by OR; Enabled with ApplyClinicalDocLock is 1 | 8 = 9.
 */
using System;

namespace Meldanix.Core.FHIR
{
	[Flags]
	public enum FHIRResourceOperationFlags : long
	{
		None = 0,
		Enabled = 1,
		DefaultWorkflowLifCycle = 2,
		SpecificWorkflowLifeCycle = 4,
		ApplyClinicalDocLock = 8,
		RequireUniqueID = 0x10,
		DeleteDocument = 0x20,
		PurgeDocument = 0x40,
		RouteDocument = 0x80
	}
}
