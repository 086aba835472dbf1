/*
 * Task-configuration validation issue with one constructor, so its severity is always Error.
 */
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class NoScriptSelectedIssue : ValidationIssueBase
	{
		public NoScriptSelectedIssue(object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_RC_NO_SCRIPT_SELECTED", Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, context)
		{
		}
	}
}
