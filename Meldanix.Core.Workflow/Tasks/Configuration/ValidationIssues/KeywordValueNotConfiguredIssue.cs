/*
 * Task-configuration validation issue whose only constructor fixes the severity at Warning; only
 * the highlight context varies.
 */
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class KeywordValueNotConfiguredIssue : ValidationIssueBase
	{
		public KeywordValueNotConfiguredIssue(object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_WFDOC_KEYWORD_VALUE_NOT_CONFIGURED", Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, context)
		{
		}
	}
}
