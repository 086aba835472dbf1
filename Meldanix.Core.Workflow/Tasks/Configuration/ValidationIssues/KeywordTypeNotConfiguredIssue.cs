/*
 * Validation issue in the task-configuration category, keyed to a fixed description string with an
 * overridable severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class KeywordTypeNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Chains to the two-argument form with Error when no severity is given.
		/// </summary>
		public KeywordTypeNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public KeywordTypeNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_RC_KEYWORD_TYPE_IS_NOT_CONFIGURED", severity, context)
		{
		}
	}
}
