/*
 * Operation kinds: read, create, delete and update; zero, the default, is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum FHIROperationType : long
	{
		Unknown = 0,
		Read = 1,
		Create = 2,
		Delete = 3,
		Update = 4
	}
}
