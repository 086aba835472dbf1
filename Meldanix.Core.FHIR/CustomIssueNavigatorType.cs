/*
 * Which kind of issue to add: an error, a warning or information.
 */
namespace Meldanix.Core.FHIR
{
	public enum CustomIssueNavigatorType
	{
		AddError,
		AddWarning,
		AddInfo,
	}
}
