/*
 * Task-configuration validation issue whose only constructor fixes the severity at Information,
 * below the Warning and Error levels the other issue types use.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class WorkViewSchemaUpgradeRequiredIssue : ValidationIssueBase
	{
		public WorkViewSchemaUpgradeRequiredIssue(object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_RC_WF_WV_DATABASEUPDATE", ValidationIssueSeverity.Information, context)
		{
		}
	}
}
