/*
 * Action kinds keyed by resource; zero, the default, is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum FHIRAction : long
	{
		Unknown = 0,
		DocumentReference = 1,
		Binary = 2,
	}
}
