/*
 * Task-configuration validation issue added by the add-approver validation, with "RoleID" as
 * context, when a Role approver has no role set.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class RoleNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Severity defaults to Error.
		/// </summary>
		public RoleNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public RoleNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_ROLE_NOT_CONFIGURED", severity, context)
		{
		}
	}
}
