/*
 * Validation issue in the task-configuration category, built on a fixed resource key and a
 * caller-chosen or default severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ContentComposerProfileNotConfiguredIssue : ValidationIssueBase
	{
		/// <summary>
		/// Without a severity argument this chains to the two-argument constructor with Error.
		/// </summary>
		public ContentComposerProfileNotConfiguredIssue(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ContentComposerProfileNotConfiguredIssue(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_CCM_COMPOSER_PROFILE_NOTCFG", severity, context)
		{
		}
	}
}
