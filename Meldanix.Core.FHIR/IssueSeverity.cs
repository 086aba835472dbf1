/*
 * Issue severities in ascending order, so a larger value is more severe; zero is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum IssueSeverity : long
	{
		Unknown = 0,
		Verbose = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5,
	}
}
