/*
 * Task-configuration validation issue added by the add-approver validation, with "UserID" as
 * context, when a User approver has no user set.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class UserNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Severity defaults to Error.
		/// </summary>
		public UserNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public UserNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_USER_NOT_CONFIGURED", severity, context)
		{
		}
	}
}
