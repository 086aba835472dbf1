/*
 * Finer-grained action codes; zero, the default, is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum FHIRSubaction : long
	{
		Unknown = 0,
		RecordPurged = 1,
		Create = 2,
		ErrorIssue = 3,
		CriticalIssue = 4,
	}
}
