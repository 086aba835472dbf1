/*
 * Document reference status codes; zero, the enum's default, is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum FHIRDocumentStatus : long
	{
		Unknown = 0,
		Current = 1,
		Superseded = 2,
		EnteredInError = 3,
	}
}
