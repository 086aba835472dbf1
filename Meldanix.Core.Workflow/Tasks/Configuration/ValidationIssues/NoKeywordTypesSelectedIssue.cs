/*
 * Task-configuration validation issue with one constructor that fixes the severity at Warning.
 */
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class NoKeywordTypesSelectedIssue : ValidationIssueBase
	{
		public NoKeywordTypesSelectedIssue(object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_RC_WF_NO_KEYWORD_TYPES_SELECTED", Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, context)
		{
		}
	}
}
