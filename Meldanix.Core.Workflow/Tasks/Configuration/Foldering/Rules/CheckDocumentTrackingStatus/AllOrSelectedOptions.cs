/*
 * Two long-backed choices: All is zero, Selected is one.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
	public enum AllOrSelectedOptions : long
	{
		All,
		Selected
	}
}
