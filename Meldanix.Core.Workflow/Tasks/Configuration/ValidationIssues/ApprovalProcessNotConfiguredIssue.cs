/*
 * Task-configuration validation issue with a fixed description key, added by the add-approver
 * validation when the ProcessID setting cannot be read.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ApprovalProcessNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Severity defaults to Error; the context goes on as the highlight context.
		/// </summary>
		public ApprovalProcessNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ApprovalProcessNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_APPRPROC_NOT_CONFIG", severity, context)
		{
		}
	}
}
