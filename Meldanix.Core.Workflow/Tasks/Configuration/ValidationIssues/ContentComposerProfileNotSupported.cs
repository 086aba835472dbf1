/*
 * Task-configuration validation issue carrying its own description key; severity comes from the
 * caller or defaults.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues
{
	internal class ContentComposerProfileNotSupported : ValidationIssueBase
	{
		/// <summary>
		/// The default severity here is Error, and the optional context becomes the highlight
		/// context.
		/// </summary>
		public ContentComposerProfileNotSupported(object context = null)
			: this(ValidationIssueSeverity.Error, context)
		{
		}

		public ContentComposerProfileNotSupported(ValidationIssueSeverity severity, object context = null)
			: base(ValidationCategories.TaskConfigurationIssue, "STR_OS_CCM_COMPOSER_PROFILE_NOT_SUPPORTED", severity, context)
		{
		}
	}
}
