/*
 * Bit flags saying whether a resource type acts as client, server, or both (3).
 */
using System;

namespace Meldanix.Core.FHIR
{
	[Flags]
	public enum ResourceTypeFlags : long
	{
		None = 0,
		Client = 1,
		Server = 2,
	}
}
