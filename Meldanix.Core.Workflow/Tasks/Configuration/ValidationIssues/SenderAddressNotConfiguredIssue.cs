/*
 * Task-configuration validation issue whose default severity is Warning; callers may pass a
 * stronger one.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class SenderAddressNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Chains with Warning, not Error, when no severity is supplied.
		/// </summary>
		public SenderAddressNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Warning, context)
		{
		}

		public SenderAddressNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_RC_SENDER_ADDRESS_WAS_NOT_SPECIFIED", severity, context)
		{
		}
	}
}
